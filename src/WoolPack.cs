using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// A wool pack on offer; its labels are localized through the static UpdateText.
/// </summary>
public class WoolPack : MonoBehaviour {

	public static void UpdateText(Text text, string localizationKey) {
		UpdateText(text, localizationKey, string.Empty, false, false);
	}

	/// <summary>
	/// Puts addition before the localized value when prefix is set and after it when suffix is set.
	/// </summary>
	public static void UpdateText(Text text, string localizationKey, string addition, bool prefix, bool suffix) {
		if (LanguageManager.Instance.HasKey(localizationKey)) {
			text.text = (prefix ? addition : string.Empty) + LanguageManager.Instance.GetTextValue(localizationKey) + (suffix ? addition : string.Empty);
		} else {
			text.text = "Localization not set for: " + localizationKey;
		}
	}
}
