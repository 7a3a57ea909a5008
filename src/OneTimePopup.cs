/*
 * Localizes the popup's headline and description on each enable, with a visible fallback when a
 * key is missing. If the PlayerPrefs flag for its unlockable is set, it shows the background and
 * deletes the flag, so that part happens only once. For the Hermes popup it also grants Hermes at
 * level 0 if the player does not have him yet.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class OneTimePopup : MonoBehaviour {
	public Text headline;
	public Text description;
	public string headlineLocalizationKey;
	public string descriptionLocalizationKey;
	public UnlockableType unlockableType;
	public GameObject background;

	void OnEnable() {
		if(LanguageManager.Instance.HasKey(headlineLocalizationKey)) {
			headline.text = LanguageManager.Instance.GetTextValue(headlineLocalizationKey);
		} else {
			headline.text = "Localization not set for: " + headlineLocalizationKey;
		}
		
		if(LanguageManager.Instance.HasKey(descriptionLocalizationKey)) {
			description.text = LanguageManager.Instance.GetTextValue(descriptionLocalizationKey);
		} else {
			description.text = "Localization not set for: " + descriptionLocalizationKey;
		}

		if(PlayerPrefs.HasKey(Unlockables.GetPlayerPrefsKey(unlockableType))) {
			background.SetActive(true);
			// Deleting the flag is what makes the popup one-time; later enables only refresh the
			// text.
			PlayerPrefs.DeleteKey(Unlockables.GetPlayerPrefsKey(unlockableType));
			
			// We can only unlock Hermes as of now.
			if(unlockableType == UnlockableType.HermesPopup && !IOManager.PlayerStatistics.HasGodPower(God.Hermes)) {
				IOManager.PlayerStatistics.GodPowers.Add (new GodPower (God.Hermes, 0));
			}
		}
	}
}
