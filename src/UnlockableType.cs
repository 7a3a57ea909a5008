/// <summary>
/// Names the one-time popups; OneTimePopup turns each one into a PlayerPrefs key.
/// </summary>
public enum UnlockableType
{
	HermesPopup,
	ZeusPopup,
}
