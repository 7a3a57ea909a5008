/*
 * Keeps the game language and the flag button in step. Start restores the language saved under
 * LanguageSetting and then refreshes only the sprite. ToggleLocalization(true) switches between
 * da-DK and en-GB, saves the choice and swaps the flag; with false it only sets the flag to match
 * the loaded language.
 */
using UnityEngine;
using SmartLocalization;

public class WorldMapLocalizationButton : MonoBehaviour {
	public Sprite ukSprite;
	public Sprite dkSprite;

	private UnityEngine.UI.Image imageScript;
	
	// Use this for initialization
	public void Start () {
		this.imageScript = gameObject.GetComponent<UnityEngine.UI.Image> ();

		// Keeps chosen language after scene changes
		DontDestroyOnLoad(LanguageManager.Instance);

		// The "failed" default marks that no language has been saved, which leaves the current
		// language unchanged.
		string locale = PlayerPrefs.GetString ("LanguageSetting", "failed");
		if (locale != "failed") {
			LanguageManager.Instance.ChangeLanguage(locale);				
		}

		this.ToggleLocalization (false);
	}

	public void ToggleLocalization(bool changeLanguage) {
		// The switch has no default case, so any other loaded language leaves the sprite as it is.
		switch(LanguageManager.Instance.LoadedLanguage) {
		case "da-DK":
			if(changeLanguage) {
				LanguageManager.Instance.ChangeLanguage("en-GB");
				PlayerPrefs.SetString("LanguageSetting", "en-GB");
				this.imageScript.sprite = this.ukSprite;
			} else {
				this.imageScript.sprite = this.dkSprite;
			}
			break;
		case "en-GB":
			if(changeLanguage) {
				LanguageManager.Instance.ChangeLanguage("da-DK");
				PlayerPrefs.SetString("LanguageSetting", "da-DK");
				this.imageScript.sprite = this.dkSprite;
			} else {
				this.imageScript.sprite = this.ukSprite;
			}
			break;
		}		
	}
}
