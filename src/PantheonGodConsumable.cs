/*
 * Shop icon for a consumable. A click raises OnActivateConsumable with its localized description
 * and price, and the icon color and count label follow the player's stock.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PantheonGodConsumable : PantheonGodBuyable {

	public ConsumableTypes consumable;

	public Text amountLabel;

	public void BuyConsumable(){				
		PantheonEvents.FireOnActivateConsumable(GetProperLocalizationGodConsumableDescription(), consumable, woolCost);
	}

	public string GetProperLocalizationGodConsumableDescription(){
		// The key is the enum name plus "Description"; a missing key yields a readable placeholder
		// instead of an error.
		string consumableDescription = consumable.ToString() + "Description";

		if (LanguageManager.Instance.HasKey(consumableDescription)){
			return LanguageManager.Instance.GetTextValue(consumableDescription);
		}

		return "Localization not set for: " + consumableDescription;
	}

	public void OnEnable(){
		UpdateDetails();
	}

	public void UpdateDetails(){
		// The enum value indexes the player's consumable counts; any stock above zero shows the
		// bought color.
		if (IOManager.PlayerStatistics.Consumables[(int)consumable] > 0){
			gameObject.GetComponent<Image>().color = iconBackgroundColorBought;			
		}
		else{
			gameObject.GetComponent<Image>().color = iconBackgroundColor;
		}
		amountLabel.text = IOManager.PlayerStatistics.Consumables[(int)consumable].ToString();
	}
}
