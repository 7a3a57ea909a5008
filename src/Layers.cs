/*
 * Layer names as string constants; TERRAIN has the same text as the Terrain tag.
 */
using UnityEngine;

public class Layers : MonoBehaviour 
{
	public const string SHEEP = "Sheep";
	public const string FOLIAGE = "Foliage";
	public const string TERRAIN = "Terrain";
}
