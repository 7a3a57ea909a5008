using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PantheonGodTier : PantheonGodBuyable {

	public God god;
	public int tier;

	/// <summary>
	/// Only opens the description panel; a tier is buyable when the player holds the tier below it.
	/// </summary>
	public void BuyTier(){
		GodPower godPower = IOManager.PlayerStatistics.GetGodPower(god);

		TierDetails tierDetails = new TierDetails();
		tierDetails.tier = tier;
		tierDetails.description = GetProperLocalizationGodTierDescription();
		tierDetails.isBuyable = godPower != null && godPower.Level == tier - 1;
		tierDetails.woolCost = woolCost;
		PantheonEvents.FireOnActivateTier(tierDetails);
	}

	public string GetProperLocalizationGodTierDescription(){
		// Localisation key is the god's name, "Tier", the tier number and "Description".
		string tierDescription = god.ToString() + "Tier" + tier + "Description";

		if (LanguageManager.Instance.HasKey(tierDescription)){
			return LanguageManager.Instance.GetTextValue(tierDescription);
		}

		return "Localization not set for: " + tierDescription;
	}

	public void OnEnable(){
		UpdateIconBackground();
	}

	public void UpdateIconBackground(){
		if (IOManager.PlayerStatistics.HasGodPowerLevel(god, tier)){
			gameObject.GetComponent<Image>().color = iconBackgroundColorBought;
		}
		else{
			gameObject.GetComponent<Image>().color = iconBackgroundColor;
		}
	}
}
