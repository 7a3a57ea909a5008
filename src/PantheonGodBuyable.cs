/*
 * Holds a wool price and icon background colors for pantheon shop items, set in the inspector.
 */
using UnityEngine;

public class PantheonGodBuyable : MonoBehaviour {

	public int woolCost;
	
	public Color iconBackgroundColor = Color.black;
	
	public Color iconBackgroundColorBought = Color.yellow;
	
	public Color iconBackgroundColorClicked = Color.cyan;
}
