using UnityEngine;

/// <summary>
/// Marks the level's boundary; its x scale is the playable width.
/// </summary>
public class LevelBoundary : MonoBehaviour
{
}
