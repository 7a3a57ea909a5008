using UnityEngine;

/// <summary>
/// Detail popup for a god level, which opens its comic.
/// </summary>
public class ComicDetailsOverlay : MonoBehaviour {
	public WorldMapLevel selectedLevel;
}
