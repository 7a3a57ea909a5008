/*
 * Starts the game: on first launch it stores default preferences and picks the first comic,
 * otherwise it picks the world map. It then loads that scene in the background while splash
 * screens play. Activation is held back until the splash loop ends; if loading isn't done by then,
 * it goes through a loading screen instead.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using SmartLocalization;

public class OnGameStart : MonoBehaviour
{
	[System.Serializable]
	public struct SplashScreen
	{
		public GameObject screenObject;
		public float duration;
	}

	public SplashScreen[] splashScreens;
	
	private AsyncOperation loadLevel;
	
	public void Start()
	{
		foreach (SplashScreen screenStruct in splashScreens)
		{
			screenStruct.screenObject.SetActive(false);
		}

		string levelToLoad;
		// have we loaded this game level before?
		if (PlayerPrefs.HasKey("HasBeenPlayedBefore"))
		{
			levelToLoad = "WorldMap";
		}
		else
		{
			DontDestroyOnLoad(LanguageManager.Instance);
			LanguageManager.Instance.ChangeLanguage("en-GB");
			
			PlayerPrefs.SetString("LanguageSetting", "en-GB");
			PlayerPrefs.SetInt("HasBeenPlayedBefore", 1);
			PlayerPrefs.SetInt("SheepCount", 7);
			
			// start with level 1
			levelToLoad = "Comic1";
		}
		
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		loadLevel = Application.LoadLevelAsync(levelToLoad);
		loadLevel.allowSceneActivation = false;
		
		StartCoroutine(ShowSplashScreens(levelToLoad));
	}
	
	IEnumerator ShowSplashScreens(string levelToLoad)
	{
		for (int i = 0; i < splashScreens.Length; i++)
		{
			SplashScreen splash = splashScreens[i];
			splash.screenObject.SetActive(true);
			
			float timer = 0f;
			
			while(timer <= splash.duration)
			{
				// A tap or click skips the current screen; waiting one more frame first keeps the
				// same press from also skipping the next one.
				if ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || (Input.GetMouseButtonDown(0)))
				{
					yield return null;
					break;
				}
				
				timer += Time.deltaTime;
				yield return null;
			}
			// by disabling the last logo after all the levels have been loaded,
			// there is chance this script will stay in memory and mess with level
			// loading.
			if (i != splashScreens.Length - 1)
			{
				splash.screenObject.SetActive(false);
			}
		}
		
		// With activation held, load progress stops at 0.9 once loading is done, so any lower
		// value means the scene is still loading.
		if (loadLevel.progress < 0.9f)
		{
			PlayerPrefs.SetString("levelToLoad", levelToLoad);
			loadLevel.allowSceneActivation = true;
			Application.LoadLevel("LoadingScreen"); // load loading screen
		}	
		else
		{
			loadLevel.allowSceneActivation = true;
		}
	}
}
