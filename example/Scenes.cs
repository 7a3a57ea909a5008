// The scenes of the example: the objects each scene holds, made as a loaded Unity scene is (under an
// inactive root switched on at the end), with blank placeholder art and sounds.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The root of the scene built last, set by Begin; Find searches only beneath it.
	/// </summary>
	static Transform root;

	public static void Register()
	{
		Engine.RegisterScene("Start", BuildStart);
		// These builders do nothing and never call Begin, so root still points to the previous
		// scene's root.
		Engine.RegisterScene("Comic1", () => { });
		Engine.RegisterScene("LoadingScreen", () => { });
		Engine.RegisterScene("WorldMap", BuildWorldMap);
		Engine.RegisterScene("Level01", BuildLevel01);
	}

	// The first object of the current scene with that name, active or not (depth first).
	public static GameObject Find(string name)
	{
		// Depth first with a node checked before its children, so a parent is found before a child
		// that has the same name.
		Transform t = Find(root, name);
		return t == null ? null : t.gameObject;
	}

	// A screen point that GodsPanel's colour texture reads as that deity.
	public static Vector3 GodPoint(God god)
	{
		// The screen is split into 12 equal bands, one for each 10-texel band of the 120-texel
		// texture; +0.4 moves the point inside the band, away from its edges. Example: God value 2
		// on a 1200-wide screen gives x = 2.4 * 100 = 240.
		return new Vector3(((int)god + 0.4f) * Screen.width / 12f, Screen.height / 2f, 0);
	}

	public static void BuildStart()
	{
		Transform r = Begin("Start");
		OnGameStart start = Make<OnGameStart>("OnGameStart", r);
		// Two splash screens, each with an Image and a duration of 2 s.
		start.splashScreens = new OnGameStart.SplashScreen[2];
		for (int i = 0; i < 2; i++) {
			start.splashScreens[i].screenObject = Make("Splash" + (i + 1), r, typeof(Image));
			start.splashScreens[i].duration = 2;
		}
		// The components' activation hooks run only here, after every field above has been set.
		End();
	}

	public static void BuildWorldMap()
	{
		Transform r = Begin("WorldMap");
		// The camera comes first: the level buttons look it up in Awake.
		WorldMapCameraControls cameraControls = Make<WorldMapCameraControls>("Main Camera", r, typeof(Camera));
		// Camera.main looks for this tag.
		cameraControls.tag = "MainCamera";
		Make("AudioPool", r, typeof(AudioPool));
		WorldMapLevelManager manager = Make<WorldMapLevelManager>("LevelManager", r);
		Blank(Make<WorldMapSoundManager>("SoundManager", r, typeof(AudioSource), typeof(LoadMuteStatusOnFocusChange)));

		// Overlays that read the selected level in OnEnable start switched off.
		LevelDetailsOverlay details = Blank(Make<LevelDetailsOverlay>("LevelDetailsOverlay", r, typeof(RectTransform)));
		details.gameObject.SetActive(false);
		// The cast succeeds because a RectTransform was added to the overlay when it was made.
		details.backgroundRect = (RectTransform)details.transform;
		details.sheepSlider = Make<Slider>("SheepSlider", details.transform);
		details.flowerSlider = Make<Slider>("FlowerSlider", details.transform);
		details.sheepSlider.maxValue = details.flowerSlider.maxValue = 100;
		Medals(details);
		details.powerPanel = Make<RectTransform>("powerPanel", details.transform);
		foreach (string power in new[] { "zeusGodPower", "hermesGodPower", "consumableEatSpeed" })
			Set(details, power, Make("Text", Make<RectTransform>(power, details.powerPanel, typeof(Image)), typeof(Text)).transform.parent);
		// The int array only sets the count: four sprites, all named "zeusGodLevel".
		details.zeusGodLevels = Array.ConvertAll(new int[4], i => new Sprite("zeusGodLevel"));
		details.elementSpacing = 10;
		Make("PlayButton", details.transform, typeof(WorldMapButtonControls));
		manager.levelDetailsOverlay = details.gameObject;
		manager.comicDetailsOverlay = Make("ComicDetailsOverlay", r, typeof(ComicDetailsOverlay));
		manager.comicDetailsOverlay.SetActive(false);
		Blank(Make<LevelLockedOverlay>("LevelLockedOverlay", r));
		manager.pantheonButton = Make("PantheonButton", r, typeof(Image));

		// Each level requires the one before; Level04 also Zeus at power level 1 (the default god and level).
		RectTransform background = Make<RectTransform>("Background", r);
		cameraControls.sourceTransform = background;
		// Starts as null, so Level01 requires no level.
		GameObject previous = null;
		for (int i = 1; i <= 5; i++) {
			WorldMapLevel level = Blank(Make<WorldMapLevel>("Level0" + i, background, typeof(RectTransform), typeof(Image)));
			// Level i sits at (200i, 100i), so Level03 is at (600, 300) and Level04 is at (800,
			// 400).
			level.transform.localPosition = new Vector3(200 * i, 100 * i, 0);
			// The name matches the LevelName values Program saves ("Level01" and so on), which
			// PlayerStatistics.GetLevel compares against.
			level.levelName = level.name;
			level.flowersInLevel = 3;
			level.levelDetailsOverlay = details.backgroundRect;
			level.RequiredLevelToUnlock = previous;
			level.requiresGodLevelToUnlock = i == 4;
			Medals(level);
			previous = level.gameObject;
		}
		// The token's path from Level03 to Level04.
		Transform path = Make("Path", background).transform;
		PathMark mark = null;
		for (int i = 1; i <= 3; i++) {
			PathMark next = Make<PathMark>("PathMark" + i, path, typeof(RectTransform));
			// With i = 1, 2, 3 the marks land at about (666.7, 333.3), (733.3, 366.7) and (800,
			// 400), the last being Level04's position; the 3f divisor keeps the division in
			// floats.
			next.transform.localPosition = new Vector3(600 + 200 * i / 3f, 300 + 100 * i / 3f, 0);
			// Links each mark to the one after it; the last mark's next stays null.
			if (mark != null) mark.next = next;
			mark = next;
		}
		Make<PlayerToken>("PlayerToken", background, typeof(RectTransform)).path = path.gameObject;

		Blank(Make<WorldMapLocalizationButton>("LocalizationButton", r, typeof(Image)));
		Blank(Make<WorldMapMuteButton>("MuteButton", r, typeof(Image)));
		GameObject settings = Make("SettingsOverlay", r, typeof(Image));
		settings.SetActive(false);
		Make<WorldMapWrenchButton>("WrenchButton", r, typeof(Image)).settingsOverlay = settings;
		OneTimePopup hermesPopup = Popup("Hermes", UnlockableType.HermesPopup, r), zeusPopup = Popup("Zeus", UnlockableType.ZeusPopup, r);

		// The pantheon, opened by the pantheon button. The shop area comes before the deities: it
		// opens a deity's panel before the other deities deactivate.
		Transform pantheon = Make("Pantheon", r).transform;
		pantheon.gameObject.SetActive(false);
		PantheonGeneralShopArea shop = Blank(Make<PantheonGeneralShopArea>("ShopArea", pantheon));
		GodsPanel gods = Make<GodsPanel>("GodsPanel", pantheon, typeof(RectTransform));
		// The colour code: for each deity a band 10 texels wide, of red 10 * (God value) / 255.
		gods.godColorTexture = new Texture2D(120, 10);
		for (int x = 0; x < 120; x++)
			for (int y = 0; y < 10; y++)
				gods.godColorTexture.SetPixel(x, y, new Color(x / 10 * 10 / 255f, 0, 0));
		// For each deity: a container named after it holding an image, stored in the GodsPanel
		// field with the lower-case name (for Zeus, "zeus"), plus a switched-off shop panel stored
		// in the field such as "zeusShopPanel".
		foreach (God god in Enum.GetValues(typeof(God))) {
			RectTransform container = Make<RectTransform>(god.ToString(), gods.transform);
			Blank(Make<PantheonGod>(god + "Image", container, typeof(RectTransform), typeof(Image))).god = god;
			Set(gods, god.ToString().ToLower(), container.gameObject);
			PantheonGodShopArea panel = Make<PantheonGodShopArea>(god + "Shop", shop.transform);
			panel.god = god;
			panel.gameObject.SetActive(false);
			Set(shop, god.ToString().ToLower() + "ShopPanel", panel.gameObject);
		}
		gods.glowPanelRectTransform = Make<RectTransform>("Glow", gods.transform, typeof(Image));
		for (int tier = 1; tier <= 3; tier++) {
			// Tier t costs 250t: 250, 500 and 750.
			PantheonGodTier button = Make<PantheonGodTier>("ZeusTier" + tier, shop.zeusShopPanel.transform, typeof(Image));
			button.god = God.Zeus;
			button.tier = tier;
			button.woolCost = 250 * tier;
			button.tag = "PantheonTier";
		}
		PantheonGodConsumable eatSpeed = Blank(Make<PantheonGodConsumable>("HermesEatSpeed", shop.hermesShopPanel.transform, typeof(Image)));
		eatSpeed.woolCost = 400;
		eatSpeed.tag = "PantheonTier";
		shop.tierDescriptionPanel = Make("TierDescriptionPanel", shop.transform, typeof(Image));
		foreach (string label in new[] { "tierDescriptionLabel", "tierDescriptionBuyLabel", "tierDescriptionBuyButton", "tierDescriptionBuyCostLabel" })
			Set(shop, label, Make(label, shop.tierDescriptionPanel.transform, typeof(Text)));
		shop.tierDescriptionPanel.SetActive(false);
		shop.outOfWoolPanel = Blank(Make<OutOfWool>("OutOfWool", pantheon));
		shop.outOfWoolPanel.gameObject.SetActive(false);
		shop.zeusPopupPanel = zeusPopup.gameObject;
		gods.objectsThatOverruleTextureLookup = new[] { shop.outOfWoolPanel.gameObject, hermesPopup.background, zeusPopup.background };
		End();
	}

	public static void BuildLevel01()
	{
		Transform r = Begin("Level01");
		GameObject camera = Make("Main Camera", r, typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 10, -10);
		camera.transform.rotation = Quaternion.Euler(50, 0, 0);
		Make("AudioPool", r, typeof(AudioPool));
		Make("ProgressPoint", r, typeof(ProgressPoint));
		// The sheep prefab is an asset, outside the scene; its collider gives the sheep's size.
		GameObject sheepPrefab = new GameObject("SheepPrefab");
		// Left inactive and without a parent, so it stays outside the scene's root and Find never
		// reaches it.
		sheepPrefab.SetActive(false);
		sheepPrefab.AddComponent<BoxCollider>().size = new Vector3(1, 0.8f, 1.4f);
		Make<SheepManager>("SheepManager", r).sheepPrefab = sheepPrefab;
		Make("LevelBoundary", r, typeof(LevelBoundary)).transform.localScale = new Vector3(20, 1, 1);
		// The outer DangerZone holds the DangerZone script; its two children carry the danger-zone
		// and death-zone triggers.
		Transform zone = Make("DangerZone", r, typeof(DangerZone)).transform;
		Make("DangerZone", zone, typeof(BoxCollider), typeof(DangerZoneTrigger));
		Make("DeathZone", zone, typeof(BoxCollider), typeof(DeathZoneTrigger));

		// Make adds Animator and DestroyableCyclops before Cyclops itself.
		Cyclops cyclops = Make<Cyclops>("Cyclops", r, typeof(Animator), typeof(DestroyableCyclops));
		// Blank also fills a plain object's fields, here its audio clips.
		cyclops.audioClips = Blank(new Cyclops.AudioClips());
		cyclops.cyclopsInDangerzoneThreshold = 3;
		cyclops.cyclopsNearTempleThreshold = 6;
		cyclops.positionOffsetIncreasePerSecond = 1;
		SkinnedMeshRenderer model = Make<SkinnedMeshRenderer>("Model", cyclops.transform);
		model.localBounds = new Bounds(Vector3.zero, new Vector3(3, 6, 4));
		// Set reaches private fields too, since it searches non-public fields as well.
		Set(cyclops, "modelGeo", model.transform);
		Set(cyclops, "leftHand", Make("LeftHand", cyclops.transform).transform);
		cyclops.trailCyclopsHand = Make<TrailRenderer>("RightHand", cyclops.transform);
		Set(cyclops, "rightHandPalm", Make("RightHandPalm", cyclops.trailCyclopsHand.transform).transform);

		for (int i = 1; i <= 3; i++) {
			Sheep sheep = Make<Sheep>("Sheep" + i, r, typeof(BoxCollider), typeof(Animator), typeof(AudioSource), typeof(Wool), typeof(DestroyableSheep));
			sheep.tag = "Sheep";
			// x = 2i - 4 places the three sheep at -2, 0 and 2.
			sheep.transform.position = new Vector3(2 * i - 4, 0, 0);
			Make("root_ctrl", sheep.transform);
			Make("BlobShadow", sheep.transform, typeof(Renderer));
			// Fills the unset art fields, such as the textures that Program compares against.
			DestroyableSheep destroyable = Blank(sheep.GetComponent<DestroyableSheep>());
			destroyable.sheepModel = Make("Model", sheep.transform, typeof(Renderer));
			destroyable.woolModel = Make("WoolModel", sheep.transform, typeof(Renderer));
			// Wool and DestroyableSheep refer to the same WoolModel object.
			sheep.GetComponent<Wool>().woolModel = destroyable.woolModel.transform;
			sheep.negativeFeedback = Make<FeedbackElementTrigger>("NegativeFeedback", sheep.transform, typeof(Animator));
			sheep.negativeFeedback.gameObject.SetActive(false);
		}
		Flower flower = Blank(Make<Flower>("Flower", r, typeof(SphereCollider), typeof(Renderer)));
		flower.transform.position = new Vector3(2, 0, 8);
		flower.GetComponent<SphereCollider>().radius = 1;
		Make("Glow", flower.transform, typeof(FlowerGroundGlow));
		DestroyableObject rock = Blank(Make<DestroyableObject>("Rock", r, typeof(Renderer), typeof(BoxCollider)));
		rock.type = DestroyableObject.DestroyableType.HARD;
		rock.transform.position = new Vector3(-4, 0, 6);
		RisingWall wall = Blank(Make<RisingWall>("RisingWall", r, typeof(AudioSource)));
		wall.transform.position = new Vector3(0, 0, 20);
		wall.wallWithAnimation = Make("Wall", wall.transform, typeof(BoxCollider), typeof(WallCollision));
		wall.dustParticle = Make("Dust", wall.transform, typeof(ParticleSystem));
		End();
	}

	/// <summary>
	/// An inactive root holds back the activation hooks of everything added under it until End.
	/// </summary>
	static Transform Begin(string scene)
	{
		GameObject go = new GameObject(scene);
		go.SetActive(false);
		return root = go.transform;
	}

	static void End()
	{
		root.gameObject.SetActive(true);
	}

	// An object under parent, its components added after parenting.
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the new object's local position, rotation and scale as they are
		// rather than preserving world values.
		go.transform.SetParent(parent, false);
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	static T Make<T>(string name, Transform parent, params Type[] components) where T : Component
	{
		// T goes on last, so the components listed before it are already present.
		return Make(name, parent, components).AddComponent<T>();
	}

	// Fills a script's unset art, sound, text and particle fields with blank placeholders (texts and
	// particle systems as child objects named by the field).
	static T Blank<T>(T script) where T : class
	{
		// GetFields() returns only public fields; fields that already hold a value are skipped, so
		// anything assigned before Blank is kept.
		foreach (FieldInfo field in script.GetType().GetFields()) {
			Type type = field.FieldType;
			if (field.GetValue(script) != null)
				continue;
			if (type == typeof(Sprite))
				field.SetValue(script, new Sprite(field.Name));
			else if (type == typeof(AudioClip))
				field.SetValue(script, new AudioClip(field.Name));
			else if (type == typeof(Texture))
				field.SetValue(script, new Texture2D(1, 1) { name = field.Name });
			else if (type == typeof(Text) || type == typeof(ParticleSystem))
				field.SetValue(script, Make(field.Name, ((Component)(object)script).transform, type).GetComponent(type));
		}
		return script;
	}

	static void Medals(Component script)
	{
		foreach (string medal in new[] { "bronze", "silver", "gold" }) {
			// Each medal starts switched off and is stored in the field of the same name.
			GameObject shown = Make(medal, script.transform, typeof(Image));
			shown.SetActive(false);
			Set(script, medal, shown);
		}
	}

	static OneTimePopup Popup(string god, UnlockableType type, Transform parent)
	{
		OneTimePopup popup = Blank(Make<OneTimePopup>(god + "Popup", parent));
		// Keys such as "ZeusPopupHeadline" and "ZeusPopupDescription".
		popup.headlineLocalizationKey = god + "PopupHeadline";
		popup.descriptionLocalizationKey = god + "PopupDescription";
		popup.unlockableType = type;
		popup.background = Make("PopupBackground", popup.transform, typeof(Image));
		popup.background.SetActive(false);
		return popup;
	}

	static void Set(object script, string field, object value)
	{
		// Searches public and private instance fields; a name that is missing makes GetField
		// return null, and calling SetValue on that null throws.
		script.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, value);
	}

	static Transform Find(Transform t, string name)
	{
		// A null start returns null; otherwise the node itself is checked before its children.
		if (t == null || t.name == name)
			return t;
		for (int i = 0; i < t.childCount; i++) {
			Transform found = Find(t.GetChild(i), name);
			if (found != null)
				return found;
		}
		return null;
	}
}
