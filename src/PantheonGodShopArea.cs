using UnityEngine;

/// <summary>
/// Names the deity whose shop panel this is.
/// </summary>
public class PantheonGodShopArea : MonoBehaviour {
	public God god;
}
