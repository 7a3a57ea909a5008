/*
 * Shows the buy-wool panel with one of two headline and description text sets, plus gain and cost
 * labels for three wool packs. Open records which text set to use and then enables the object.
 * Unity calls OnEnable during SetActive(true), so the flag is already set when UpdateLabels reads
 * it. If the panel is already active, OnEnable does not run and the labels are not refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfWool : MonoBehaviour {
	
	public Text headlineText;
	public Text descriptionText;
	public Text woolPack1GainText;
	public Text woolPack2GainText;
	public Text woolPack3GainText;
	public Text woolPack1CostText;
	public Text woolPack2CostText;
	public Text woolPack3CostText;
	
	private bool isOutOfWool;

	/// <summary>
	/// Localization keys built once in Awake from WoolPackType names plus a "Gain" or "Cost"
	/// suffix; Awake runs before the first OnEnable.
	/// </summary>
	private string woolPack1GainKey;
	private string woolPack2GainKey;
	private string woolPack3GainKey;
	private string woolPack1CostKey;
	private string woolPack2CostKey;
	private string woolPack3CostKey;

	/// <summary>
	/// Fires resume whether or not Open paused the game.
	/// </summary>
	public void Close(){
		EventManager.FireOnResume();
	}
	
	public void Open(bool isOutOfWool){		
		Open(isOutOfWool, false);
	}
	
	public void Open(bool isOutOfWool, bool pauseGame){
		this.isOutOfWool = isOutOfWool;
		gameObject.SetActive(true);
		
		if (pauseGame){
			EventManager.FireOnPause();	
		}
	}

	void Awake(){
		woolPack1GainKey = WoolPackType.WoolPack1.ToString() + "Gain";
		woolPack2GainKey = WoolPackType.WoolPack2.ToString() + "Gain";
		woolPack3GainKey = WoolPackType.WoolPack3.ToString() + "Gain";
		woolPack1CostKey = WoolPackType.WoolPack1.ToString() + "Cost";
		woolPack2CostKey = WoolPackType.WoolPack2.ToString() + "Cost";
		woolPack3CostKey = WoolPackType.WoolPack3.ToString() + "Cost";
	}

	void OnEnable() {
		UpdateLabels();
	}

	void UpdateLabels(){
		if (isOutOfWool){
			WoolPack.UpdateText(headlineText, "PantheonBuyWoolHeadline");
			WoolPack.UpdateText(descriptionText, "PantheonBuyWoolDescription");
		}
		else{
			WoolPack.UpdateText(headlineText, "PantheonBuyWool2Headline");
			WoolPack.UpdateText(descriptionText, "PantheonBuyWool2Description");
		}	
		
		WoolPack.UpdateText(woolPack1GainText, woolPack1GainKey, "+", true, false);				
		WoolPack.UpdateText(woolPack2GainText, woolPack2GainKey, "+", true, false);				
		WoolPack.UpdateText(woolPack3GainText, woolPack3GainKey, "+", true, false);				
		WoolPack.UpdateText(woolPack1CostText, woolPack1CostKey);				
		WoolPack.UpdateText(woolPack2CostText, woolPack2CostKey);				
		WoolPack.UpdateText(woolPack3CostText, woolPack3CostKey);
	}
}
