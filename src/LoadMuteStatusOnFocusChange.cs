/*
 * Reapplies the saved mute setting as the global audio pause on each focus change.
 */
using UnityEngine;

public class LoadMuteStatusOnFocusChange : MonoBehaviour 
{
    void OnApplicationFocus(bool isFocused)
	{
		AudioListener.pause = IOManager.PlayerStatistics.SoundIsMuted;
	}	
}
