/*
 * Drives whole scenes through a stubbed Unity engine to check the start flow, the world map, the
 * pantheon shop and the rules beneath them. Each test gets a fresh instance with its own reset
 * Engine and temporary data folder. A test seeds PlayerStatistics with Done and Power, saves and
 * opens the map with Map, then steps or runs frames and reads scene objects by name. The
 * constructor and Dispose subscribe and unsubscribe the pause, resume and locked-level handlers,
 * so paused, resumed and locked count only the current test's events. Helpers such as Locks and
 * Medal turn level buttons into short strings that are easy to assert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Start, world map and pantheon, and the rules under them.
public class WorldMapTests : IDisposable
{
	/// <summary>
	/// xUnit builds one instance per test, so each test saves into its own folder; Dispose deletes
	/// it recursively.
	/// </summary>
	readonly string dir = Directory.CreateTempSubdirectory("worldmap-").FullName;
	/// <summary>
	/// Holds one "God level" string per locked-level event, for example "Hermes 2" in
	/// AutoLoaderActsOncePerRequest.
	/// </summary>
	readonly List<string> locked = new List<string>();
	int paused, resumed;
	/// <summary>
	/// Medal reports the active children in this order and joins them with "+".
	/// </summary>
	static readonly string[] Medals = { "bronze", "silver", "gold" };

	public WorldMapTests()
	{
		// The engine is reset before the data path is set and progress is loaded, so
		// StatisticsSavedAndLoadedBack can expect zero wool, powers and levels at the start.
		Engine.Reset();
		Application.persistentDataPath = dir;
		IOManager.Load();
		Scenes.Register();
		EventManager.OnPause += Pause; EventManager.OnResume += Resume;
		PantheonEvents.OnActivateLockedLevel += Locked;
	}

	public void Dispose()
	{
		// The handlers come off the static events before the reset, so a later test's events never
		// reach this instance's counters.
		EventManager.OnPause -= Pause; EventManager.OnResume -= Resume;
		PantheonEvents.OnActivateLockedLevel -= Locked;
		Engine.Reset();
		Directory.Delete(dir, true);
	}

	void Pause() => paused++;
	void Resume() => resumed++;
	void Locked(God god, int level, string text) => locked.Add(god + " " + level);

	static PlayerStatistics Stats => IOManager.PlayerStatistics;
	static GameObject Find(string name) => Scenes.Find(name);
	static T Get<T>(string name) where T : Component => Scenes.Find(name).GetComponent<T>();
	/// <summary>
	/// The name is "Level0" plus the index, so only indices 1 to 9 map to a button; Lvl(4) finds
	/// "Level04".
	/// </summary>
	static WorldMapLevel Lvl(int i) => Get<WorldMapLevel>("Level0" + i);
	static string Label(GameObject g) => g.GetComponent<Text>().text;
	/// <summary>
	/// Appends a power rather than replacing one, so a test calls it once per god.
	/// </summary>
	static void Power(God god, int level) => Stats.GodPowers.Add(new GodPower(god, level));

	// Completed levels from Level01 on, as (sheep, flowers) pairs.
	static void Done(params int[] sf)
	{
		// Integer division drops an odd trailing value; Done(7, 3, 3, 1) gives Level01 with 7
		// sheep and 3 flowers and Level02 with 3 sheep and 1 flower.
		for (int i = 0; i < sf.Length / 2; i++)
			Stats.CompletedLevels.Add(new Level { LevelName = "Level0" + (i + 1), CollectedSheep = sf[2 * i], CollectedFlowers = sf[2 * i + 1] });
	}

	// Saves the progress and opens the world map (its first frame unless step is false).
	static void Map(bool step = true)
	{
		// Saving before the load puts the seeded progress on disk before the scene starts.
		IOManager.Save();
		Engine.LoadScene("WorldMap");
		if (step) Engine.Step();
	}

	/// <summary>
	/// The frame after activation lets the pantheon run its start-up before the test reads gods or
	/// shops.
	/// </summary>
	static void Pantheon() { Find("Pantheon").SetActive(true); Engine.Step(); }
	/// <summary>
	/// The click is only handled once a frame passes, so the step is part of the tap.
	/// </summary>
	static void Tap(God god) { Engine.Click(Scenes.GodPoint(god)); Engine.Step(); }
	/// <summary>
	/// Gives '1' where a level's Image shows its unlockedTexture, for Level01 to Level05; "11100"
	/// means the first three are open.
	/// </summary>
	static string Locks() => string.Concat(Enumerable.Range(1, 5).Select(i => Lvl(i).GetComponent<Image>().sprite == Lvl(i).unlockedTexture ? '1' : '0'));

	static string Medal(Component c)
	{
		string[] shown = Medals.Where(m => c.transform.Find(m).gameObject.activeSelf).ToArray();
		// With no medal child active this returns "none" rather than an empty string.
		return shown.Length == 0 ? "none" : string.Join("+", shown);
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		// Passing false keeps the child's local transform at its defaults instead of preserving
		// its world position.
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	static void Near(Vector3 expected, Vector3 actual, float within) =>
		Assert.True(Vector3.Distance(expected, actual) <= within, $"expected {expected}, got {actual}");

	[Fact]
	public void GameStartShowsSplashesThenOpensComicOrMap()
	{
		Engine.LoadScene("Start");
		LanguageManager language = LanguageManager.Instance;
		// The language is switched to da-DK before the first frame, yet the same manager reports
		// en-GB once Comic1 loads.
		language.ChangeLanguage("da-DK");
		Engine.Step();
		Assert.True(Find("Splash1").activeSelf);
		Assert.False(Find("Splash2").activeSelf);
		// Splash1 is still up at 1.9 s and Splash2 has replaced it by 2.1 s, so the swap falls
		// between the two.
		Engine.Run(1.9f);
		Assert.True(Find("Splash1").activeSelf);
		Engine.Run(0.2f);
		Assert.False(Find("Splash1").activeSelf);
		Assert.True(Find("Splash2").activeSelf);
		Engine.Click(Vector3.zero);
		Engine.Step();
		// Two frames pass after the click before Comic1 is the loaded scene.
		Engine.Step();
		Assert.Equal("Comic1", Application.loadedLevelName);
		Assert.True(language != null);
		Assert.Same(language, LanguageManager.Instance);
		Assert.Equal("en-GB", language.LoadedLanguage);
		// The first start stores the language, marks the game as played before and sets SheepCount
		// to 7.
		Assert.Equal(("en-GB", 1, 7), (PlayerPrefs.GetString("LanguageSetting"), PlayerPrefs.GetInt("HasBeenPlayedBefore"), PlayerPrefs.GetInt("SheepCount")));
		// With HasBeenPlayedBefore now set, a second start goes to WorldMap within 4.2 s instead
		// of the comic.
		Engine.LoadScene("Start");
		Engine.Run(4.2f);
		Assert.Equal("WorldMap", Application.loadedLevelName);
	}

	[Fact]
	public void WorldMapOpensFromSavedProgress()
	{
		Done(7, 3, 3, 1, 5, 2);
		Power(God.Zeus, 0);
		IOManager.Save();
		// The in-memory progress is cleared after saving, so what the map shows must come from the
		// saved file.
		Stats.CompletedLevels.Clear();
		Stats.GodPowers.Clear();
		Engine.LoadScene("WorldMap");
		Engine.Step();
		Assert.True(Find("PantheonButton").activeSelf);
		// Level04 stays closed after three completed levels because Zeus holds only power level 0.
		Assert.Equal("11100", Locks());
		// Level01 gets gold from 7 sheep, Level02 bronze from 3 and Level03 silver from 5.
		Assert.Equal("gold bronze silver none none", string.Join(" ", Enumerable.Range(1, 5).Select(i => Medal(Lvl(i)))));
		WorldMapCameraControls cam = Get<WorldMapCameraControls>("Main Camera");
		Assert.True(cam.moveCameraToLevel);
		// The camera is set moving toward Level04's camera position.
		Assert.Equal(Lvl(4).CameraPosition(false), cam.destinationVector);
	}

	[Fact]
	public void TokenWalksThePathOnceThenStandsAtItsEnd()
	{
		Done(7, 3, 3, 1, 5, 2);
		Power(God.Zeus, 1);
		// The token starts near Level03 and walks PathMark1 to PathMark3 toward Level04.
		PlayerPrefs.SetString("WorldmapTokenStartLevel", "Level03");
		Map();
		Transform token = Find("PlayerToken").transform;
		Near(Lvl(3).transform.localPosition, token.localPosition, 2);
		for (int mark = 1; mark <= 3; mark++) {
			// The first mark is reached at 0.73 s and each later mark 0.75 s after, that is at
			// 0.73, 1.48 and 2.23 s.
			Engine.Run(mark == 1 ? 0.73f : 0.75f);
			Near(Find("PathMark" + mark).transform.localPosition, token.localPosition, 0.5f);
		}
		// The finished walk is stored under the destination level, so the next load puts the token
		// straight onto PathMark3.
		Assert.Equal(1, PlayerPrefs.GetInt("WalkedWorldmapLevel-Level04"));
		Engine.LoadScene("WorldMap");
		Engine.Step();
		Near(Find("PathMark3").transform.localPosition, Find("PlayerToken").transform.localPosition, 0.01f);
	}

	[Fact]
	public void LevelDetailsAndComicOverlay()
	{
		// Level03 is recorded as played but with nothing collected.
		Done(7, 3, 3, 1, 0, 0);
		Power(God.Zeus, 2);
		Power(God.Hermes, 1);
		// The eat-speed row later shows this amount, 4.
		Stats.Consumables[0] = 4;
		Map();
		LevelDetailsOverlay d = Get<LevelDetailsOverlay>("LevelDetailsOverlay");
		Lvl(2).ShowDetails();
		Assert.True(d.gameObject.activeSelf);
		// Level02's 3 sheep and 1 flower are shown against totals of 7 and 3.
		Assert.Equal(("3/7", "1/3", "The Olive Grove", "bronze"), (d.sheepCollected.text, d.flowersCollected.text, d.levelNameText.text, Medal(d)));
		// The sliders fill over time: after 0.5 s the sheep slider is at 23 to 26 and the flower
		// slider has not started.
		Engine.Run(0.5f);
		Assert.InRange(d.sheepSlider.value, 23, 26);
		Assert.Equal(0, d.flowerSlider.value);
		Engine.Run(2);
		// They end near the collected percentage: 3/7 is 42.86 and 1/3 is 33.33, inside these
		// ranges.
		Assert.InRange(d.sheepSlider.value, 41.5f, 42.9f);
		Assert.InRange(d.flowerSlider.value, 32, 33.4f);
		RectTransform[] row = { d.zeusGodPower, d.hermesGodPower, d.consumableEatSpeed };
		Assert.Equal(new[] { "2", "1", "4" }, row.Select(p => p.GetComponentInChildren<Text>().text));
		// The rows are packed left to right, 10 units apart, in the order Zeus, Hermes,
		// consumable.
		Assert.Equal(new[] { 0f, 10, 20 }, row.Select(p => p.anchoredPosition.x));
		// The Zeus icon sprite is picked from zeusGodLevels by his power level, 2.
		Assert.Same(d.zeusGodLevels[2], d.zeusGodPower.GetComponent<Image>().sprite);
		// Level03 was played but nothing collected: no medal, not Level02's.
		d.gameObject.SetActive(false);
		Lvl(3).ShowDetails();
		Assert.Equal("none", Medal(d));
		// A god level opens ComicDetailsOverlay for itself instead of the level details.
		Lvl(1).isGodLevel = true;
		Lvl(1).ShowDetails();
		Assert.True(Find("ComicDetailsOverlay").activeSelf);
		Assert.Same(Lvl(1), Get<ComicDetailsOverlay>("ComicDetailsOverlay").selectedLevel);
	}

	[Theory]
	[InlineData("", "Level02")]
	[InlineData("Comic2", "Comic2")]
	public void PlaySelectedLevelLoadsTheLoadingScreen(string comic, string toLoad)
	{
		// Completing Level01 opens Level02.
		Done(7, 3);
		Map();
		// An empty comicSceneBefore loads the level itself; otherwise the comic is loaded first.
		Lvl(2).comicSceneBefore = comic;
		Lvl(2).sheepInLevel = 9;
		Lvl(2).ShowDetails();
		Get<WorldMapButtonControls>("PlayButton").PlayLevel();
		// Firing the event after PlayLevel leaves locked empty, so the constructor's handler no
		// longer receives it once a level is played.
		PantheonEvents.FireOnActivateLockedLevel(God.Zeus, 1, "");
		Assert.Empty(locked);
		Engine.Step();
		// SheepCount is taken from sheepInLevel, 9.
		Assert.Equal(("LoadingScreen", toLoad, 9), (Application.loadedLevelName, PlayerPrefs.GetString("levelToLoad"), PlayerPrefs.GetInt("SheepCount")));
	}

	[Fact]
	public void CameraPansToLevelAndStops()
	{
		Map();
		WorldMapCameraControls cam = Get<WorldMapCameraControls>("Main Camera");
		Vector3 from = cam.sourceTransform.position, to = Lvl(5).CameraPosition(false);
		Lvl(5).CameraLookAtLevel(false);
		Engine.Run(1);
		// After 1 s the camera has moved exactly 400 units, so the pan runs at 400 units per
		// second.
		Assert.Equal(400, Vector3.Distance(from, cam.sourceTransform.position), 0);
		Engine.Run(2);
		Near(to, cam.sourceTransform.position, 1);
		// Once the camera arrives, moveCameraToLevel is cleared.
		Assert.False(cam.moveCameraToLevel);
		Lvl(1).CameraLookAtLevel(false);
		// Stopping cancels a look-at requested in the same frame, so the camera stays at Level05.
		cam.StopCameraLookAtLevelMovement();
		Engine.Step();
		Assert.Equal(to, cam.sourceTransform.position);
		cam.cameraSpeed = 30;
		cam.destinationVector = to + new Vector3(0.8f, 0, 0);
		cam.moveCameraToLevel = true;
		Engine.Run(0.1f);
		// With cameraSpeed 30 and a target 0.8 units away, 0.1 s moves the camera 0.5 units.
		Near(to + new Vector3(0.5f, 0, 0), cam.sourceTransform.position, 0.01f);
	}

	[Fact]
	public void LanguageAppliedAndToggled()
	{
		PlayerPrefs.SetString("LanguageSetting", "da-DK");
		Map();
		WorldMapLocalizationButton button = Get<WorldMapLocalizationButton>("LocalizationButton");
		Assert.Equal("da-DK", LanguageManager.Instance.LoadedLanguage);
		// The saved da-DK setting is applied on load, and the button shows the Danish sprite.
		Assert.Same(button.dkSprite, button.GetComponent<Image>().sprite);
		Lvl(1).ShowDetails();
		// Level01's name is localized, "Engen" under da-DK and "The Meadow" after the toggle.
		Assert.Equal("Engen", Get<LevelDetailsOverlay>("LevelDetailsOverlay").levelNameText.text);
		button.ToggleLocalization(true);
		// The toggle both switches the loaded language and stores it in LanguageSetting.
		Assert.Equal(("en-GB", "en-GB"), (LanguageManager.Instance.LoadedLanguage, PlayerPrefs.GetString("LanguageSetting")));
		Assert.Same(button.ukSprite, button.GetComponent<Image>().sprite);
		Find("LevelDetailsOverlay").SetActive(false);
		Lvl(1).ShowDetails();
		Assert.Equal("The Meadow", Get<LevelDetailsOverlay>("LevelDetailsOverlay").levelNameText.text);
	}

	[Fact]
	public void MuteAppliedToggledAndReappliedOnFocus()
	{
		Stats.SoundIsMuted = true;
		Map();
		WorldMapMuteButton button = Get<WorldMapMuteButton>("MuteButton");
		// A muted save pauses the AudioListener on load and shows the muted sprite.
		Assert.True(AudioListener.pause);
		Assert.Same(button.mutedSprite, button.GetComponent<Image>().sprite);
		button.ToggleSound();
		Assert.False(AudioListener.pause);
		Assert.False(Stats.SoundIsMuted);
		Assert.Same(button.unmutedSprite, button.GetComponent<Image>().sprite);
		AudioListener.pause = true;
		// Regaining focus reapplies the stored setting, which is now unmuted, so the forced pause
		// is undone.
		Find("SoundManager").SendMessage("OnApplicationFocus", true);
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void WrenchTogglesSettings()
	{
		Map();
		WorldMapWrenchButton wrench = Get<WorldMapWrenchButton>("WrenchButton");
		wrench.ToggleSettingsOverlay();
		// Each call flips the overlay between shown and hidden.
		Assert.True(wrench.settingsOverlay.activeSelf);
		wrench.ToggleSettingsOverlay();
		Assert.False(wrench.settingsOverlay.activeSelf);
	}

	[Fact]
	public void MusicFadesInAndCrossFades()
	{
		Map();
		WorldMapSoundManager music = Get<WorldMapSoundManager>("SoundManager");
		AudioSource source = music.GetComponent<AudioSource>();
		Assert.Same(music.worldMapMusic, source.clip);
		Assert.True(source.isPlaying);
		Engine.Run(1.5f);
		// The world music fades in, reaching about half volume at 1.5 s and full volume by 3.1 s.
		Assert.Equal(0.5f, source.volume, 0.05f);
		Engine.Run(1.6f);
		Assert.Equal(1, source.volume);
		music.PlayPantheonMusic();
		Engine.Run(1.5f);
		// PlayPantheonMusic first fades the current clip out and keeps it playing at half volume
		// after 1.5 s.
		Assert.Same(music.worldMapMusic, source.clip);
		Assert.Equal(0.5f, source.volume, 0.05f);
		Engine.Run(1.6f);
		// The clip is swapped only near silence, and the pantheon music then fades back to full.
		Assert.Same(music.pantheonMusic, source.clip);
		Assert.True(source.isPlaying && source.volume < 0.1f);
		Engine.Run(3);
		Assert.Equal(1, source.volume);
		music.PlayPantheonMusic();
		Engine.Step();
		// Asking again for music that is already playing does not restart the fade.
		Assert.Equal(1, source.volume);
	}

	[Fact]
	public void OneTimePopupUnlocksHermes()
	{
		// Level04 sets nothing, but Level05 sets HermesJustUnlocked for the map to use.
		Unlockables.CheckForUnlocks("Level04");
		Assert.False(PlayerPrefs.HasKey("HermesJustUnlocked"));
		Unlockables.CheckForUnlocks("Level05");
		Map();
		OneTimePopup hermes = Get<OneTimePopup>("HermesPopup"), zeus = Get<OneTimePopup>("ZeusPopup");
		Assert.Equal(("Hermes unlocked", "Hermes joins you. Visit him in the pantheon."), (hermes.headline.text, hermes.description.text));
		Assert.True(hermes.background.activeSelf);
		// The map shows the Hermes popup, deletes the key so the popup shows once, and adds Hermes
		// at power level 0.
		Assert.False(PlayerPrefs.HasKey("HermesJustUnlocked"));
		Assert.Equal(0, Stats.GetGodPower(God.Hermes).Level);
		Assert.Equal("Zeus's power", zeus.headline.text);
		Assert.False(zeus.background.activeSelf);
	}

	[Fact]
	public void AutoLoaderActsOncePerRequest()
	{
		GameObject shop = null, map = null, overlay = null;
		Engine.RegisterScene("Shop", () => {
			GameObject r = new GameObject("Scene");
			// The root stays inactive until every reference is wired, so no component wakes before
			// its fields exist.
			r.SetActive(false);
			map = Child("Map", r);
			shop = Child("Shop", r);
			shop.SetActive(false);
			overlay = Child("LockedOverlay", r);
			overlay.SetActive(false);
			overlay.AddComponent<LevelLockedOverlay>().description = Child("Text", overlay).AddComponent<Text>();
			AutoLoader loader = Child("AutoLoader", r).AddComponent<AutoLoader>();
			loader.objectsWhichMustBeActivated = new[] { overlay };
			loader.objectsToEnable = new[] { shop };
			loader.objectsToDisable = new[] { map };
			r.SetActive(true);
		});
		// The three prefs ask the next load to show the shop and highlight Hermes at tier 2.
		PlayerPrefs.SetInt("ShowShopOnSceneLoad", 1);
		PlayerPrefs.SetInt("PantheonHighlightGod", (int)God.Hermes);
		PlayerPrefs.SetInt("PantheonHighlightGodTier", 2);
		for (int load = 0; load < 2; load++) {
			Engine.LoadScene("Shop");
			Engine.Step();
			// The first load shows the shop and locked overlay and hides the map; the second does
			// nothing because the request was used up.
			Assert.Equal(load == 0, shop.activeSelf);
			Assert.Equal(load != 0, map.activeSelf);
			Assert.Equal(load == 0, overlay.activeSelf);
		}
		// The locked-level event fired once, with the highlighted god and tier.
		Assert.Equal(new[] { "Hermes 2" }, locked);
	}

	[Fact]
	public void TapPicksDeity()
	{
		Power(God.Zeus, 0);
		Power(God.Hermes, 0);
		Map();
		Pantheon();
		PantheonGod zeus = Get<PantheonGod>("ZeusImage"), hermes = Get<PantheonGod>("HermesImage"), apollo = Get<PantheonGod>("ApolloImage");
		Assert.True(zeus.isActivated);
		Assert.True(Find("ZeusShop").activeSelf);
		// A frame shorter than the physics step still reads the tap.
		Engine.Click(Scenes.GodPoint(God.Hermes));
		// A second full-frame tap on Hermes follows, after which Zeus is off and Hermes's shop is
		// shown.
		Engine.Step(0.001f);
		Assert.True(hermes.isActivated);
		Tap(God.Hermes);
		Assert.False(zeus.isActivated);
		Assert.Equal((true, false), (Find("HermesShop").activeSelf, Find("ZeusShop").activeSelf));
		Assert.Equal(God.Hermes, Get<PantheonGeneralShopArea>("ShopArea").GetSelectedGod());
		// The glow is moved under the chosen god.
		Assert.Same(Find("Hermes").transform, Find("Glow").transform.parent);
		AudioSource tone = Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip == hermes.godsound);
		Assert.Equal(1.1892f, tone.pitch);
		Assert.Same(hermes.unlockedTexture, hermes.GetComponent<Image>().sprite);
		// Apollo holds no power, so he shows his locked texture.
		Assert.Same(apollo.lockedTexture, apollo.GetComponent<Image>().sprite);
	}

	[Fact]
	public void ItemDetailsInLoadedLanguage()
	{
		Power(God.Zeus, 1);
		Power(God.Hermes, 0);
		Stats.Consumables[0] = 2;
		PlayerPrefs.SetString("LanguageSetting", "da-DK");
		Map();
		Pantheon();
		PantheonGeneralShopArea shop = Get<PantheonGeneralShopArea>("ShopArea");
		PantheonGodTier tier2 = Get<PantheonGodTier>("ZeusTier2");
		// With Zeus at power 1, tier 1 uses the bought colour and tier 2 the normal one.
		Assert.Equal(tier2.iconBackgroundColorBought, Get<Image>("ZeusTier1").color);
		Assert.Equal(tier2.iconBackgroundColor, tier2.GetComponent<Image>().color);
		tier2.BuyTier();
		// Tier 2 costs 500 and can be bought, and the description is in Danish.
		Assert.Equal(("Lynet slår ned med styrke 2.", "500", "Køb?"), (Label(shop.tierDescriptionLabel), Label(shop.tierDescriptionBuyCostLabel), Label(shop.tierDescriptionBuyLabel)));
		Assert.True(shop.tierDescriptionPanel.activeSelf && shop.tierDescriptionBuyButton.activeSelf);
		foreach (int tier in new[] { 1, 3 }) {
			Get<PantheonGodTier>("ZeusTier" + tier).BuyTier();
			// Each tier costs 250 times its number, 250 and 750 here, but neither tier 1 nor tier
			// 3 shows a buy button or label.
			Assert.Equal((250 * tier).ToString(), Label(shop.tierDescriptionBuyCostLabel));
			Assert.False(shop.tierDescriptionBuyButton.activeSelf || shop.tierDescriptionBuyLabel.activeSelf);
		}
		Tap(God.Hermes);
		PantheonGodConsumable eat = Get<PantheonGodConsumable>("HermesEatSpeed");
		Assert.Equal("2", eat.amountLabel.text);
		Assert.Equal(eat.iconBackgroundColorBought, eat.GetComponent<Image>().color);
		eat.BuyConsumable();
		// The eat-speed consumable costs 400 and stays buyable.
		Assert.Equal(("Fårene spiser blomster hurtigere en stund.", "400"), (Label(shop.tierDescriptionLabel), Label(shop.tierDescriptionBuyCostLabel)));
		Assert.True(shop.tierDescriptionBuyButton.activeSelf);
	}

	[Fact]
	public void BuyTier()
	{
		Stats.Wool = 300;
		Power(God.Zeus, 0);
		Done(7, 3, 3, 1, 5, 2);
		Map();
		Pantheon();
		PantheonGeneralShopArea shop = Get<PantheonGeneralShopArea>("ShopArea");
		PantheonGodTier tier1 = Get<PantheonGodTier>("ZeusTier1");
		tier1.BuyTier();
		shop.BuySelectedItem();
		// 300 wool minus tier 1's 250 leaves 50, and Zeus rises to level 1.
		Assert.Equal((50, 1), (Stats.Wool, Stats.GetGodPower(God.Zeus).Level));
		// Level04 waits for Zeus at power level 1: it opens on the map at once.
		Assert.Equal("11110", Locks());
		Lvl(4).ShowDetails();
		Assert.True(Find("LevelDetailsOverlay").activeSelf);
		Assert.Equal(tier1.iconBackgroundColorBought, tier1.GetComponent<Image>().color);
		Assert.False(shop.tierDescriptionPanel.activeSelf);
		OneTimePopup popup = Get<OneTimePopup>("ZeusPopup");
		Assert.True(popup.background.activeSelf);
		IOManager.Load();
		// Reloading from disk shows the purchase was saved.
		Assert.Equal((50, 1), (Stats.Wool, Stats.GetGodPower(God.Zeus).Level));
	}

	[Fact]
	public void BuyConsumable()
	{
		Stats.Wool = 1000;
		Power(God.Hermes, 0);
		Map();
		Pantheon();
		Tap(God.Hermes);
		PantheonGeneralShopArea shop = Get<PantheonGeneralShopArea>("ShopArea");
		PantheonGodConsumable eat = Get<PantheonGodConsumable>("HermesEatSpeed");
		eat.BuyConsumable();
		shop.BuySelectedItem();
		// 1000 wool minus the 400 cost leaves 600, and the amount label updates.
		Assert.Equal((600, 1, "1"), (Stats.Wool, Stats.Consumables[0], eat.amountLabel.text));
		Assert.True(shop.tierDescriptionPanel.activeSelf);
		IOManager.Load();
		Assert.Equal((600, 1), (Stats.Wool, Stats.Consumables[0]));
	}

	[Fact]
	public void WoolOfferPanel()
	{
		Map();
		Pantheon();
		OutOfWool panel = Get<OutOfWool>("OutOfWool");
		Text[] texts = { panel.headlineText, panel.descriptionText, panel.woolPack1GainText, panel.woolPack2GainText, panel.woolPack3GainText,
			panel.woolPack1CostText, panel.woolPack2CostText, panel.woolPack3CostText };
		panel.Open(true, true);
		Assert.Equal(new[] { "Out of wool", "You need more wool for this. Get a wool pack?", "+500 wool", "+1500 wool", "+5000 wool",
			"Small pack", "Medium pack", "Large pack" }, texts.Select(t => t.text));
		// Opening with true, true fires one pause.
		Assert.Equal((1, 0), (paused, resumed));
		panel.Close();
		panel.gameObject.SetActive(false);
		panel.Open(false);
		Assert.Equal(("Wool shop", "Get more wool for the gods."), (texts[0].text, texts[1].text));
		// Close fires the resume, and the second Open, without a true second argument, fires no
		// pause.
		Assert.Equal((1, 1), (paused, resumed));
	}

	[Fact]
	public void GlowPulses()
	{
		GameObject r = new GameObject("Scene");
		r.SetActive(false);
		GameObject g = Child("Glow", r);
		Image outer = Child("Outer", g).AddComponent<Image>(), inner = Child("Inner", g).AddComponent<Image>();
		// The red channel set here must survive the pulse; only alpha changes.
		outer.color = new Color(1, 0, 0, 0.2f);
		PantheonGodGlow glow = g.AddComponent<PantheonGodGlow>();
		glow.outerGlowImage = outer;
		glow.innerGlowImage = inner;
		r.SetActive(true);
		// The outer alpha goes 0.75, 1, 0.75, 0.5 at half-second steps, and the inner alpha
		// follows as (a - 0.5) * 0.6, for example 1 gives 0.3.
		foreach (float a in new[] { 0.75f, 1, 0.75f, 0.5f }) {
			Engine.Run(0.5f);
			Assert.Equal(a, outer.color.a, 0.03f);
			Assert.Equal((a - 0.5f) * 0.6f, inner.color.a, 0.03f);
		}
		Assert.Equal(1, outer.color.r);
	}

	[Theory]
	[InlineData(0, -1, "10000", false)]
	[InlineData(3, -1, "11100", true)]
	[InlineData(3, 1, "11110", false)]
	public void LockRules(int done, int zeus, string open, bool godLocked)
	{
		// Each completed level gets 1 sheep and 1 flower; done is the number of levels.
		Done(Enumerable.Repeat(1, 2 * done).ToArray());
		if (zeus >= 0) Power(God.Zeus, zeus);
		Map();
		Assert.Equal(open, Locks());
		// The pantheon button appears only once Zeus holds some power.
		Assert.Equal(zeus >= 0, Find("PantheonButton").activeSelf);
		Lvl(4).ShowDetails();
		// The god-lock overlay shows when Level03 is done but Zeus lacks level 1, even with no
		// Zeus power at all.
		Assert.Equal(godLocked, Find("LevelLockedOverlay").activeSelf);
		Assert.Equal(open[3] == '1', Find("LevelDetailsOverlay").activeSelf);
		if (godLocked) Assert.Equal("Buy Zeus's first tier to open this level.", Get<LevelLockedOverlay>("LevelLockedOverlay").description.text);
	}

	[Theory]
	[InlineData(0, "none")]
	[InlineData(99, "bronze")]
	[InlineData(100, "silver")]
	[InlineData(179, "silver")]
	[InlineData(180, "gold")]
	public void MedalBands(int collected, string medal)
	{
		Stats.CompletedLevels.Add(new Level { LevelName = "Level01", CollectedSheep = collected });
		// The first frame is held back until the sheep total is set and the medals are cleared, so
		// the medals shown come from that frame.
		Map(false);
		LevelDetailsOverlay d = Get<LevelDetailsOverlay>("LevelDetailsOverlay");
		// With 197 sheep, 99 gives bronze, 100 to 179 give silver and 180 gives gold.
		Lvl(1).sheepInLevel = 197;
		foreach (Component c in new Component[] { Lvl(1), d })
			foreach (string m in Medals) c.transform.Find(m).gameObject.SetActive(false);
		Engine.Step();
		Lvl(1).ShowDetails();
		Assert.Equal((medal, medal), (Medal(Lvl(1)), Medal(d)));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TapOnWhiteOrUnderOverlayDoesNothing(bool overlay)
	{
		Power(God.Zeus, 0);
		Map();
		Pantheon();
		if (overlay)
			Find("OutOfWool").SetActive(true);
		else
			for (int x = 90; x < 100; x++)
				for (int y = 0; y < 10; y++) Get<GodsPanel>("GodsPanel").godColorTexture.SetPixel(x, y, Color.white);
		Tap(God.Hermes);
		Assert.True(Get<PantheonGod>("ZeusImage").isActivated);
		Assert.False(Get<PantheonGod>("HermesImage").isActivated);
		Assert.True(Find("ZeusShop").activeSelf);
	}

	[Fact]
	public void BuyShortOfWoolOpensOutOfWoolOnly()
	{
		// This is one short of tier 1's 250.
		Stats.Wool = 249;
		Power(God.Zeus, 0);
		Map();
		Pantheon();
		Get<PantheonGodTier>("ZeusTier1").BuyTier();
		Get<PantheonGeneralShopArea>("ShopArea").BuySelectedItem();
		OutOfWool panel = Get<OutOfWool>("OutOfWool");
		Assert.True(panel.gameObject.activeSelf);
		Assert.Equal("Out of wool", panel.headlineText.text);
		// Nothing is spent, Zeus stays at level 0, and OutOfWool opens here without a pause event.
		Assert.Equal((249, 0, 0), (Stats.Wool, Stats.GetGodPower(God.Zeus).Level, paused));
		Assert.True(Find("TierDescriptionPanel").activeSelf);
		Assert.False(Get<OneTimePopup>("ZeusPopup").background.activeSelf);
	}

	[Fact]
	public void StatisticsSavedAndLoadedBack()
	{
		Assert.Equal((0, 0, 0), (Stats.Wool, Stats.GodPowers.Count, Stats.CompletedLevels.Count));
		Stats.Wool = 42;
		Stats.SoundIsMuted = true;
		Stats.AddConsumable(ConsumableTypes.EatSpeed, 3);
		Power(God.Hermes, 2);
		Done(5, 2);
		PlayerStatistics saved = Stats;
		IOManager.Save();
		IOManager.Load();
		// Load replaces the statistics object rather than refilling the old one.
		Assert.NotSame(saved, Stats);
		Assert.Equal((42, true, 1, 3), (Stats.Wool, Stats.SoundIsMuted, Stats.Consumables.Length, Stats.Consumables[0]));
		Assert.Equal(2, Assert.Single(Stats.GodPowers).Level);
		Assert.Equal((5, 2), (Stats.GetCollectedSheepCount("Level01"), Stats.GetCollectedFlowerCount("Level01")));
	}

	[Theory]
	[InlineData(-1, 0, false)]
	[InlineData(0, 0, true)]
	[InlineData(0, 1, false)]
	public void HasGodPowerLevel(int held, int asked, bool expected)
	{
		if (held >= 0) Power(God.Zeus, held);
		// The check succeeds only when Zeus holds at least the level asked; a god with no power
		// never passes.
		Assert.Equal(expected, Stats.HasGodPowerLevel(God.Zeus, asked));
	}

	[Theory]
	[InlineData("WoolPack1Gain", false, true, "500 wool+")]
	[InlineData("NoSuchKey", true, false, "Localization not set for: NoSuchKey")]
	public void WoolPackText(string key, bool prefix, bool suffix, string expected)
	{
		Text text = new GameObject("Text").AddComponent<Text>();
		// A suffix appends the symbol after the text; a missing key gives the fallback message
		// with no symbol.
		WoolPack.UpdateText(text, key, "+", prefix, suffix);
		Assert.Equal(expected, text.text);
	}
}
