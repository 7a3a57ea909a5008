// The start: does the engine's part (scenes, frames, taps, trigger and collision messages, animator
// states) and plays one session of the game from its first scene, printing what the game's objects hold.
using System;
using System.Globalization;
using System.IO;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Each step relies on state left by the steps before it: the saved statistics, the loaded
	/// scene, and which overlays and panels are switched on. The temp folder is deleted before it
	/// returns 0.
	/// </summary>
	public static int Main()
	{
		// Makes formats such as {2:F1} print a dot for the decimal separator whatever the
		// machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// With a fresh folder, IOManager.Load finds no PlayerStatistics.xml and starts empty
		// statistics.
		Application.persistentDataPath = Directory.CreateTempSubdirectory("sheep-").FullName;

		// The player's progress, as the score screens of earlier levels would have saved it.
		IOManager.Load();
		// 300 lies between ZeusTier1's cost of 250 and HermesEatSpeed's 400, both set in Scenes.
		IOManager.PlayerStatistics.Wool = 300;
		// Level 0 means unlocked with no tier bought, so PantheonGodTier.BuyTier treats tier 1 as
		// buyable (Level == tier - 1).
		IOManager.PlayerStatistics.GodPowers.AddRange(new[] { new GodPower(God.Zeus, 0), new GodPower(God.Hermes, 0) });
		// Pairs of sheep and flowers: Level01 gets 7 and 3, Level02 gets 3 and 1, Level03 gets 5
		// and 2. Level04 and Level05 get no entry, so HasCompletedLevel is false for them.
		int[] collected = { 7, 3, 3, 1, 5, 2 };
		for (int i = 0; i < 3; i++)
			IOManager.PlayerStatistics.CompletedLevels.Add(new Level { LevelName = "Level0" + (i + 1), CollectedSheep = collected[2 * i], CollectedFlowers = collected[2 * i + 1] });
		// A later IOManager.Load reads this file back instead of starting from empty statistics.
		IOManager.Save();
		// Maps each scene name to its builder; this must happen before the first LoadScene.
		Scenes.Register();

		Engine.LoadScene("Start");
		Engine.Run(1);
		// Each splash lasts 2 s (Scenes.BuildStart), so one second in still falls within the
		// first.
		Print("Start, 1 s in: splash 1 shown {0}, splash 2 shown {1}", Find("Splash1").activeSelf, Find("Splash2").activeSelf);
		// Four more seconds, five in all, pass the end of both 2-second splashes.
		Engine.Run(4);
		Print("First run: scene {0}, HasBeenPlayedBefore {1}, SheepCount {2}, language {3}", Application.loadedLevelName,
			PlayerPrefs.GetInt("HasBeenPlayedBefore"), PlayerPrefs.GetInt("SheepCount"), LanguageManager.Instance.LoadedLanguage);
		// The second load of Start runs after the first run has stored its PlayerPrefs.
		Engine.LoadScene("Start");
		Engine.Run(5);
		Print("Started again: scene {0}, pantheon button shown {1}", Application.loadedLevelName, Find("PantheonButton").activeSelf);

		for (int i = 1; i <= 5; i++) {
			WorldMapLevel level = Get<WorldMapLevel>("Level0" + i);
			// A level counts as locked when its Image shows exactly its lockedTexture sprite.
			Print("{0}: {1}, medal {2}", level.name, level.GetComponent<Image>().sprite == level.lockedTexture ? "locked" : "unlocked",
				Medal(level));
		}
		LevelDetailsOverlay details = Get<LevelDetailsOverlay>("LevelDetailsOverlay");
		Get<WorldMapLevel>("Level02").ShowDetails();
		Engine.Run(3);
		Print("Level02 details: \"{0}\", sheep {1} (bar {2:F1}), flowers {3} (bar {4:F1}), medal {5}, eat speed held {6}",
			details.levelNameText.text, details.sheepCollected.text, details.sheepSlider.value, details.flowersCollected.text,
			details.flowerSlider.value, Medal(details), details.consumableEatSpeed.GetComponentInChildren<Text>().text);
		// Level04 needs Level03 and Zeus at power level 1, and Zeus is still at level 0 here.
		Get<WorldMapLevel>("Level04").ShowDetails();
		Print("Level04: locked overlay shown {0}, \"{1}\"", Find("LevelLockedOverlay").activeSelf, Get<LevelLockedOverlay>("LevelLockedOverlay").description.text);
		// Stands in for the overlay's close button.
		Find("LevelLockedOverlay").SetActive(false);

		WorldMapLocalizationButton language = Get<WorldMapLocalizationButton>("LocalizationButton");
		for (int i = 0; i < 2; i++) {
			language.ToggleLocalization(true);
			// Reopening the overlay makes its OnEnable read the level name again, now in the
			// language just chosen.
			details.gameObject.SetActive(false);
			Get<WorldMapLevel>("Level02").ShowDetails();
			Print("Language button: {0} (saved {1}, flag {2}), Level02 is \"{3}\"", LanguageManager.Instance.LoadedLanguage,
				PlayerPrefs.GetString("LanguageSetting"), language.GetComponent<Image>().sprite.name, details.levelNameText.text);
		}
		// Closed so that it is off before the pantheon opens.
		details.gameObject.SetActive(false);

		// The pantheon button's click: the pantheon opens and its music is asked for.
		Find("Pantheon").SetActive(true);
		Get<WorldMapSoundManager>("SoundManager").PlayPantheonMusic();
		Engine.Run(1);
		Print("Pantheon opened: {0}", Pantheon());
		PantheonGeneralShopArea shop = Get<PantheonGeneralShopArea>("ShopArea");
		// Taps the screen point whose texture band belongs to Hermes, which switches on his shop
		// panel.
		Tap(God.Hermes);
		// Only fills the description labels read next; the purchase itself is
		// shop.BuySelectedItem.
		Get<PantheonGodConsumable>("HermesEatSpeed").BuyConsumable();
		Print("HermesEatSpeed details: \"{0}\", cost {1}", Label(shop.tierDescriptionLabel), Label(shop.tierDescriptionBuyCostLabel));
		shop.BuySelectedItem();
		OutOfWool outOfWool = Get<OutOfWool>("OutOfWool");
		Print("Buy it with {0} wool: out-of-wool panel shown {1} (\"{2}\"), eat speed held {3}", IOManager.PlayerStatistics.Wool,
			outOfWool.gameObject.activeSelf, outOfWool.headlineText.text, IOManager.PlayerStatistics.Consumables[0]);
		// Its close button.
		outOfWool.Close();
		// The panel is one of GodsPanel's objectsThatOverruleTextureLookup (Scenes), so it is
		// switched off before the next tap.
		outOfWool.gameObject.SetActive(false);
		Tap(God.Zeus);
		// Zeus is at level 0, which equals tier - 1 = 0, so the details are marked buyable; the
		// cost is 250 * 1 = 250.
		Get<PantheonGodTier>("ZeusTier1").BuyTier();
		Print("ZeusTier1 details: \"{0}\", cost {1}, buy button shown {2}", Label(shop.tierDescriptionLabel),
			Label(shop.tierDescriptionBuyCostLabel), shop.tierDescriptionBuyButton.activeSelf);
		// Kept so the print can show the wool before and after the purchase.
		int wool = IOManager.PlayerStatistics.Wool;
		shop.BuySelectedItem();
		PantheonGodTier tier1 = Get<PantheonGodTier>("ZeusTier1");
		OneTimePopup zeusPopup = Get<OneTimePopup>("ZeusPopup");
		WorldMapLevel level4 = Get<WorldMapLevel>("Level04");
		Print("Buy it: wool {0} -> {1}, Zeus power level {2}, tier 1 shown bought {3}, popup \"{4}\" shown {5}, Level04 {6}", wool, IOManager.PlayerStatistics.Wool,
			IOManager.PlayerStatistics.GetGodPower(God.Zeus).Level, tier1.GetComponent<Image>().color.Equals(tier1.iconBackgroundColorBought),
			zeusPopup.headline.text, zeusPopup.background.activeSelf, level4.GetComponent<Image>().sprite == level4.lockedTexture ? "locked" : "unlocked");
		// The popup background also overrules GodsPanel's texture lookup, so it is closed too.
		zeusPopup.background.SetActive(false);
		Find("Pantheon").SetActive(false);

		// Selects Level01 first, so PlayLevel has a level to act on.
		Get<WorldMapLevel>("Level01").ShowDetails();
		Get<WorldMapButtonControls>("PlayButton").PlayLevel();
		// Advances a single frame before the scene name and PlayerPrefs are read.
		Engine.Step();
		Print("PlayLevel: scene {0}, levelToLoad {1}, SheepCount {2}", Application.loadedLevelName, PlayerPrefs.GetString("levelToLoad"), PlayerPrefs.GetInt("SheepCount"));

		Engine.LoadScene("Level01");
		// Two-section format: a positive or zero change prints with a plus sign (+1, +0) and a
		// negative one with a minus (-2).
		LevelEvents.OnWoolChange += (sheep, change) => Print("  wool change reported: {0} {1:+0;-0}", sheep.name, change);
		Engine.Run(0.5f);
		Cyclops cyclops = Get<Cyclops>("Cyclops");
		Animator animator = cyclops.GetComponent<Animator>();
		Transform zone = Find("DangerZone").transform;
		// Kept so the cyclops' movement along z can be measured after the danger zone is entered.
		float z = cyclops.transform.position.z;
		// Scenes.Find returns the outer DangerZone, because it checks a node before its children;
		// FindChild then reaches the inner trigger object of the same name.
		zone.FindChild("DangerZone").SendMessage("OnTriggerEnter", Get<Collider>("Sheep1"));
		Engine.Run(1);
		Print("Sheep1 into the danger zone: {0} in it, cyclops {1}, z {2:F2} -> {3:F2}", zone.GetComponent<DangerZone>().SheepInDangerZone,
			cyclops.currentCyclopsState, z, cyclops.transform.position.z);
		Sheep sheep2 = Get<Sheep>("Sheep2");
		zone.FindChild("DeathZone").SendMessage("OnTriggerEnter", sheep2.GetComponent<Collider>());
		Print("Sheep2 into the death zone: GrabRight {0}, hand trail {1}", animator.GetTrigger("GrabRight"), cyclops.trailCyclopsHand.enabled);
		// The grab animation: its state, the hand touching the sheep, its end event.
		animator.Play("Grab");
		// A collision with sheep2's own collider stands for the hand touching that sheep.
		cyclops.SendMessage("OnCollisionEnter", new Collision(sheep2.GetComponent<Collider>()));
		cyclops.SendMessage("OnGrabEnd");
		Print("Grab: Sheep2 {0} (animation State {1}) in {2}, GrabSucceed {3}, hand trail {4}", sheep2.State,
			sheep2.GetComponent<Animator>().GetInteger("State"), sheep2.transform.parent.name, animator.GetTrigger("GrabSucceed"), cyclops.trailCyclopsHand.enabled);

		DestroyableSheep sheep1 = Get<DestroyableSheep>("Sheep1");
		((IDestroyable)sheep1).Destroy(1);
		Print("Lightning on Sheep1: scorched {0}, negative feedback shown {1}, scorched texture {2}", sheep1.isScorched,
			sheep1.GetComponent<Sheep>().negativeFeedback.gameObject.activeSelf, sheep1.sheepModel.renderer.material.mainTexture == sheep1.ScorchedTexture);
		((IDestroyable)sheep1).Destroy(1);
		// GameObject.Find looks up the name that Instantiate gives a copy: the prefab's name plus
		// "(Clone)".
		Print("Lightning on Sheep1 again: {0}, shown {1}, scorch mark at {2}", sheep1.GetComponent<Sheep>().State, sheep1.gameObject.activeSelf,
			GameObject.Find("ScorchmarkGroundSprite(Clone)").transform.position);
		DestroyableObject rock = Get<DestroyableObject>("Rock");
		// The rock is HARD; it is hit at power 1 here and at power 4 below.
		rock.Destroy(1);
		Print("Lightning on the HARD rock at power 1: scorched {0}, shown {1}", rock.renderer.material.mainTexture == rock.ScorchedTexture, rock.gameObject.activeSelf);
		rock.Destroy(4);
		Print("Lightning on the HARD rock at power 4: shown {0}", rock.gameObject.activeSelf);

		// The flock has run up to the flower: Sheep3 faces it as it enters its trigger.
		Sheep sheep3 = Get<Sheep>("Sheep3");
		Flower flower = Get<Flower>("Flower");
		// The flower is at (2, 0, 8), so the sheep stands at (2, 0, 6.5). That is 1.5 units short
		// on z, outside the flower's radius of 1, which is why the trigger message is sent by
		// hand.
		sheep3.transform.position = flower.transform.position - new Vector3(0, 0, 1.5f);
		flower.SendMessage("OnTriggerEnter", sheep3.GetComponent<Collider>());
		Print("Sheep3 at the flower: {0}", sheep3.State);
		Engine.Run(4.2f);
		Print("Flower eaten: shown {0}, glow shown {1}, Sheep3 {2}, wool size {3:F2}", flower.renderer.enabled, Find("Glow").activeSelf,
			sheep3.State, sheep3.GetComponent<Wool>().woolModel.localScale.x);

		// Only sheepCollected is set; the other fields of the score info keep their default
		// values.
		LevelEvents.FireOnLevelEnd(new ScoreScreen.ScoreScreenInfo { sheepCollected = 3 });
		Print("Level end: wall risen {0}, dust {1}, cyclops {2}, Sheep2 shown {3}", Find("Wall").activeSelf, Find("Dust").activeSelf,
			cyclops.currentCyclopsState, sheep2.gameObject.activeSelf);
		Engine.Run(4);
		Print("Cyclops at the temple: {0}, Enraged {1}, z {2:F2}", cyclops.currentCyclopsState, animator.GetBool("Enraged"), cyclops.transform.position.z);

		// Deletes the temp folder and everything the run saved in it.
		Directory.Delete(Application.persistentDataPath, true);
		return 0;
	}

	static void Print(string format, params object[] args)
	{
		Console.WriteLine(format, args);
	}

	/// <summary>
	/// Returns null when no object in the current scene has that name.
	/// </summary>
	static GameObject Find(string name)
	{
		return Scenes.Find(name);
	}

	/// <summary>
	/// An unknown name makes Scenes.Find return null, and calling GetComponent on that null throws.
	/// </summary>
	static T Get<T>(string name) where T : Component
	{
		return Scenes.Find(name).GetComponent<T>();
	}

	// The medal shown: the active one of the medal children (named by their fields).
	static string Medal(Component script)
	{
		// Checked in the order bronze, silver, gold, and the first active one wins; each medal
		// must exist as a direct child, since Transform.Find returns null otherwise.
		foreach (string medal in new[] { "bronze", "silver", "gold" })
			if (script.transform.Find(medal).gameObject.activeSelf)
				return medal;
		return "none";
	}

	static string Label(GameObject label)
	{
		return label.GetComponent<Text>().text;
	}

	// A tap on the pantheon map, read by GodsPanel in the next frame.
	static void Tap(God god)
	{
		// The same point is printed below, so the tapped band can be matched to its deity.
		Engine.Click(Scenes.GodPoint(god));
		Engine.Step();
		Print("Tap at {0} ({1}'s band): {2}", Scenes.GodPoint(god), god, Pantheon());
	}

	static string Pantheon()
	{
		// Expects exactly one activated deity; if none is activated, active is null and reading
		// active.god throws.
		PantheonGod active = Array.Find(UnityEngine.Object.FindObjectsOfType<PantheonGod>(), god => god.isActivated);
		// FindObjectOfType returns only active objects, and every deity panel but the opened one
		// is switched off, so this yields the open panel.
		return "active deity " + active.god + ", open shop panel " + UnityEngine.Object.FindObjectOfType<PantheonGodShopArea>().name;
	}
}
