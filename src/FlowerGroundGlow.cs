using UnityEngine;

/// <summary>
/// Marks the glow under a flower.
/// </summary>
public class FlowerGroundGlow : MonoBehaviour
{
}
