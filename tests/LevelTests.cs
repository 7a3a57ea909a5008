using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using State = Sheep.SheepState;
using Kind = DestroyableObject.DestroyableType;
using Anim = AnimationStates.Sheep;

// The level, and the rules under it.
public class LevelTests : System.IDisposable
{
	/// <summary>
	/// Parent of every object made by Go unless another parent is given; because it starts
	/// inactive, the scene stays switched off until Play.
	/// </summary>
	readonly GameObject root;
	/// <summary>
	/// Lines written by the zone event handlers in the order the events fire, such as "danger
	/// Sheep" or "exit Sheep DangerZone".
	/// </summary>
	readonly List<string> log = new List<string>();
	/// <summary>
	/// Wool amounts reported by OnWoolChange; woolAt holds the Time.time of each report at the same
	/// index.
	/// </summary>
	readonly List<int> wool = new List<int>();
	readonly List<float> woolAt = new List<float>();
	const string In = "OnTriggerEnter", Out = "OnTriggerExit";
	/// <summary>
	/// The trigger objects built by Zones, kept so tests can send trigger messages to them
	/// directly.
	/// </summary>
	GameObject danger, death;

	public LevelTests()
	{
		Engine.Reset();
		root = new GameObject("Scene");
		root.SetActive(false);
		// The events are static, so every handler added here is removed in Dispose; otherwise
		// handlers of finished test instances would keep writing into their own lists.
		EventManager.OnEnterDangerZone += Danger; EventManager.OnExitDangerZone += Exit;
		EventManager.OnLastSheepExitDangerZone += Last;
		EventManager.OnEnterDeathZone += Death; EventManager.OnExitDeathZone += DeathExit;
		LevelEvents.OnWoolChange += OnWool;
	}

	public void Dispose()
	{
		EventManager.OnEnterDangerZone -= Danger; EventManager.OnExitDangerZone -= Exit;
		EventManager.OnLastSheepExitDangerZone -= Last;
		EventManager.OnEnterDeathZone -= Death; EventManager.OnExitDeathZone -= DeathExit;
		LevelEvents.OnWoolChange -= OnWool;
	}

	void Danger(Sheep s) => log.Add("danger " + s.name);
	void Exit(GameObject s, GameObject z) => log.Add("exit " + s.name + " " + z.name);
	void Last(Sheep s) => log.Add("last " + s.name);
	void Death(Sheep s) => log.Add("death " + s.name);
	void DeathExit(Sheep s) => log.Add("deathexit " + s.name);
	void OnWool(GameObject g, int n) { wool.Add(n); woolAt.Add(Time.time); }

	/// <summary>
	/// Parents to root, or to the given parent, keeping the world position; the tag is only set
	/// when one is passed.
	/// </summary>
	GameObject Go(string name, GameObject parent = null, string tag = null)
	{
		var g = new GameObject(name);
		g.transform.SetParent((parent ?? root).transform);
		if (tag != null) g.tag = tag;
		return g;
	}

	T Add<T>(string name, GameObject parent = null) where T : Component => Go(name, parent).AddComponent<T>();

	/// <summary>
	/// Switching the root on activates everything under it at once, and one engine step runs before
	/// any assertion.
	/// </summary>
	void Play() { root.SetActive(true); Engine.Step(); }

	static AudioClip Clip(string n) => new AudioClip(n);
	/// <summary>
	/// Counts playing AudioSources whose clip has this name; FindObjectsOfType skips inactive
	/// objects, so sources on switched-off objects are not counted.
	/// </summary>
	static int Plays(string clip) => Object.FindObjectsOfType<AudioSource>().Count(a => a.isPlaying && a.clip != null && a.clip.name == clip);
	/// <summary>
	/// Passes when the two vectors lie within 0.02 units of each other.
	/// </summary>
	static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 0.02f, $"expected {e}, got {a}");
	/// <summary>
	/// Writes a non-public instance field by reflection; with these flags GetField returns null for
	/// public fields and for private fields declared in a base class, and SetValue then throws
	/// NullReferenceException.
	/// </summary>
	static void Set(object o, string f, object v) => o.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, v);
	static float Z(Component c) => c.transform.position.z;
	/// <summary>
	/// A curve with a single key, which evaluates to v at every time.
	/// </summary>
	static AnimationCurve C(float v) => new AnimationCurve(new Keyframe(0, v));
	static GameObject Scorch() => GameObject.Find("ScorchmarkGroundSprite(Clone)");

	// Sees the ground from z -7.32 to 27.32.
	Camera Cam()
	{
		var c = Add<Camera>("Main Camera");
		c.tag = "MainCamera";
		// Ten units up and ten back, pitched down 45 degrees, the view centre meets the ground at
		// z 0; the limits above match rays 75 and 15 degrees below the horizon, as with a 60
		// degree vertical field of view.
		c.transform.position = new Vector3(0, 10, -10);
		c.transform.rotation = Quaternion.Euler(45, 0, 0);
		c.gameObject.AddComponent<ProgressPoint>();
		return c;
	}

	DangerZone Zones()
	{
		Cam();
		// This x scale of 12 matches the x size of 12 expected for both zones in the first test.
		Add<LevelBoundary>("Boundary").transform.localScale = new Vector3(12, 1, 1);
		// The prefab is switched off, so FindObjectsOfType never returns its collider; its y scale
		// of 0.8 matches the danger zone height expected in the first test.
		var prefab = new GameObject("SheepPrefab");
		prefab.SetActive(false);
		prefab.transform.localScale = new Vector3(1, 0.8f, 1.5f);
		prefab.AddComponent<BoxCollider>();
		Add<SheepManager>("SheepManager").sheepPrefab = prefab;
		var z = Add<DangerZone>("Zones");
		// Both triggers are children of the Zones object, so moving it moves both.
		danger = Add<DangerZoneTrigger>("DangerZone", z.gameObject).gameObject;
		death = Add<DeathZoneTrigger>("DeathZone", z.gameObject).gameObject;
		danger.AddComponent<BoxCollider>();
		death.AddComponent<BoxCollider>();
		return z;
	}

	Sheep Sh(string tag = "Sheep")
	{
		// Names and tags the object with the same string; a "Ball" gets a sphere collider and a
		// rigidbody, anything else a box collider, and each one ends with a Sheep component.
		var g = Go(tag, null, tag);
		g.AddComponent<Animator>();
		if (tag == "Ball") { g.AddComponent<SphereCollider>(); g.AddComponent<Rigidbody>(); }
		else g.AddComponent<BoxCollider>();
		return g.AddComponent<Sheep>();
	}

	[Fact]
	public void ZonesFitTheViewFollowTheScreenAndFireEvents()
	{
		var z = Zones();
		var s = Sh();
		var b = Sh("Ball");
		Play();
		// The danger box is 6.928 deep with its centre 3.464 ahead of the zone origin, so it
		// reaches forward from that origin; the death box is half as deep.
		Near(new Vector3(12, 0.8f, 6.928f), danger.GetComponent<BoxCollider>().size);
		Near(new Vector3(0, 0.4f, 3.464f), danger.GetComponent<BoxCollider>().center);
		Near(new Vector3(12, 0.8f, 3.464f), death.GetComponent<BoxCollider>().size);
		// -7.32 is the near edge of the camera's view noted at Cam.
		Near(new Vector3(0, 0, -7.32f), z.transform.position);
		var cam = Camera.main.transform;
		cam.position += new Vector3(0, 0, 5);
		Engine.Step();
		Assert.Equal(-2.32f, Z(z), 0.01f);
		// While paused the zones keep -2.32 although the camera moves another 5; after resume a
		// single step brings them to 2.68, which is the start -7.32 plus the full 10.
		EventManager.FireOnPause();
		cam.position += new Vector3(0, 0, 5);
		Engine.Step();
		Assert.Equal(-2.32f, Z(z), 0.01f);
		EventManager.FireOnResume();
		Engine.Step();
		Assert.Equal(2.68f, Z(z), 0.01f);
		// Every exit is logged, but "last" appears only after the ball, the final object to leave;
		// leaving the death zone gives its own deathexit line.
		danger.SendMessage(In, s.collider);
		danger.SendMessage(In, b.collider);
		death.SendMessage(In, s.collider);
		death.SendMessage(Out, s.collider);
		danger.SendMessage(Out, s.collider);
		danger.SendMessage(Out, b.collider);
		Assert.Equal(new[] { "danger Sheep", "danger Ball", "death Sheep", "deathexit Sheep",
			"exit Sheep DangerZone", "exit Ball DangerZone", "last Ball" }, log);
	}

	/// <summary>
	/// '+' sends an enter and anything else an exit. Messages are counted per message, not per
	/// object: "++--" by one ball ends at 0 and fires one last-exit, "++-" leaves 1 and fires none,
	/// and an object tagged Terrain changes nothing.
	/// </summary>
	[Theory]
	[InlineData("Sheep", "++-", 1, 0)]
	[InlineData("Ball", "++--", 0, 1)]
	[InlineData("Sheep", "-", -1, 1)]
	[InlineData("Terrain", "+-", 0, 0)]
	public void DangerZoneCountsAndFiresLastExit(string tag, string moves, int count, int lasts)
	{
		var z = Zones();
		var s = Sh(tag);
		Play();
		foreach (char m in moves)
			danger.SendMessage(m == '+' ? In : Out, s.collider);
		Assert.Equal(count, z.SheepInDangerZone);
		Assert.Equal(lasts, log.Count(e => e.StartsWith("last")));
	}

	// z = -7.32 - 3 + offset - 1
	Cyclops Cyc(out Sheep s)
	{
		// Zones comes first because the cyclops z in the formula above starts from the zone
		// position -7.32.
		Zones();
		Add<AudioPool>("Audio");
		var c = Go("Cyclops");
		c.AddComponent<Animator>();
		var geo = Add<SkinnedMeshRenderer>("Geo", c);
		geo.localBounds = new Bounds(Vector3.zero, new Vector3(2, 4, 6));
		var cy = c.AddComponent<Cyclops>();
		cy.trailCyclopsHand = Add<TrailRenderer>("Trail", c);
		cy.audioClips = new Cyclops.AudioClips { enterCyclops = Clip("enter"), snatch = Clip("snatch"),
			grabFail = Clip("fail"), rageFit = Clip("rage"), grab = Clip("grab") };
		cy.cyclopsInDangerzoneThreshold = 3;
		cy.cyclopsNearTempleThreshold = 5;
		cy.positionOffsetIncreasePerSecond = 1;
		// modelGeo and rightHandPalm are private fields set by reflection; the palm is the child
		// the grabbed sheep is later parented to.
		Set(cy, "modelGeo", geo.transform);
		Set(cy, "rightHandPalm", Go("Palm", c).transform);
		c.AddComponent<DestroyableCyclops>();
		s = Sh();
		// The sheep carries a feedback child with a toggle, which the grab test expects switched
		// off once the sheep is grabbed.
		Add<Animator>("Feedback", s.gameObject).gameObject.AddComponent<FeedbackElementToggle>();
		return cy;
	}

	void Snatch(Cyclops cy, Sheep s)
	{
		// Death-zone entry and the Grab animator state both come before the collision; the next
		// test shows that a collision without the Grab state leaves the sheep running.
		death.SendMessage(In, s.collider);
		cy.GetComponent<Animator>().Play("Grab");
		cy.SendMessage("OnCollisionEnter", new Collision(s.collider));
	}

	[Fact]
	public void CyclopsChasesGrabsAndRagesAtLevelEnd()
	{
		var cy = Cyc(out Sheep s);
		Play();
		var a = cy.GetComponent<Animator>();
		// By the formula at Cyc, -10.32 is an offset of 1 and -8.32 an offset of 3, the
		// danger-zone threshold. The offset grows 1 per second while a sheep is in the danger zone
		// (-9.32 after 1 s) and stays at 3 although 2.5 s passed. It is back to -10.32 within 3 s
		// after the sheep leaves.
		Assert.Equal(-10.32f, Z(cy), 0.02f);
		Assert.Equal(1, Plays("enter"));
		danger.SendMessage(In, s.collider);
		Engine.Run(1);
		Assert.Equal(-9.32f, Z(cy), 0.05f);
		Engine.Run(1.5f);
		Assert.Equal(-8.32f, Z(cy), 0.02f);
		danger.SendMessage(Out, s.collider);
		Engine.Run(3);
		Assert.Equal(-10.32f, Z(cy), 0.02f);
		death.SendMessage(In, s.collider);
		Snatch(cy, s);
		Assert.True(a.GetTrigger("GrabRight"));
		Assert.Equal(1, Plays("grab"));
		Assert.Equal(State.DEAD, s.State);
		Assert.False(s.transform.Find("Feedback").gameObject.activeSelf);
		var palm = cy.transform.Find("Palm");
		Assert.Equal(palm, s.transform.parent);
		Near(palm.position, s.transform.position);
		cy.SendMessage("OnGrabEnd");
		Assert.True(a.GetTrigger("GrabSucceed"));
		Assert.Equal(1, Plays("snatch"));
		LevelEvents.FireOnLevelEnd(new ScoreScreen.ScoreScreenInfo());
		Assert.False(s.gameObject.activeSelf);
		// Level end hides the grabbed sheep, and the rage begins between 3.9 and 4.1 s afterwards.
		Engine.Run(3.9f);
		Assert.False(a.GetBool("Enraged"));
		Engine.Run(0.2f);
		Assert.True(a.GetBool("Enraged"));
		Assert.Equal(1, Plays("rage"));
		// A camera move of 10 leaves the cyclops at -6.32, 4 ahead of its start.
		Camera.main.transform.position += new Vector3(0, 0, 10);
		Engine.Step();
		Assert.Equal(-6.32f, Z(cy), 0.05f);
	}

	[Fact]
	public void CyclopsMissesOutsideGrabAndHoldsRetreatDuringGrabResult()
	{
		var cy = Cyc(out Sheep s);
		Play();
		var a = cy.GetComponent<Animator>();
		death.SendMessage(In, s.collider);
		// The sheep is in the death zone but the animator is not in Grab, so the collision catches
		// nothing and OnGrabEnd reports a failure.
		cy.SendMessage("OnCollisionEnter", new Collision(s.collider));
		Assert.Equal(State.RUNNING, s.State);
		cy.SendMessage("OnGrabEnd");
		Assert.True(a.GetTrigger("GrabFail"));
		Assert.Equal(1, Plays("fail"));
		death.SendMessage(In, s.collider);
		Assert.Equal(2, Plays("grab"));
		// 2.1 s in the danger zone takes the offset to its cap of 3 (-8.32). While GrabFail plays
		// the cyclops holds there, and only in Idle does it fall back 1 per second to -9.32.
		danger.SendMessage(In, s.collider);
		Engine.Run(2.1f);
		danger.SendMessage(Out, s.collider);
		a.Play("GrabFail");
		Engine.Run(1);
		Assert.Equal(-8.32f, Z(cy), 0.02f);
		a.Play("Idle");
		Engine.Run(1);
		Assert.Equal(-9.32f, Z(cy), 0.05f);
	}

	[Fact]
	public void LightningHitsCyclopsAndClearsGrab()
	{
		var cy = Cyc(out Sheep s);
		Play();
		Snatch(cy, s);
		var a = cy.GetComponent<Animator>();
		// A power-4 hit on the cyclops switches off the sheep it holds but leaves the cyclops
		// active; the HitByLightning flag clears within 0.1 s.
		cy.GetComponent<DestroyableCyclops>().Destroy(4);
		Assert.True(a.GetBool("HitByLightning"));
		Assert.False(s.gameObject.activeSelf);
		Assert.True(cy.gameObject.activeSelf);
		Engine.Run(0.1f);
		Assert.False(a.GetBool("HitByLightning"));
	}

	DestroyableObjectWithSound Obj(Kind kind)
	{
		Add<AudioPool>("Audio");
		var g = Go("Rock");
		// The scorch mark is expected at this x and z, with y 0.1.
		g.transform.position = new Vector3(2, 1, 3);
		g.AddComponent<Renderer>();
		var d = g.AddComponent<DestroyableObjectWithSound>();
		d.type = kind;
		d.destructionSound = Clip("crash");
		d.ScorchedTexture = new Texture2D(1, 1);
		return d;
	}

	FallingPillar Pillar()
	{
		var g = Go("Pillar");
		g.AddComponent<Animator>();
		g.AddComponent<AudioSource>();
		var p = g.AddComponent<FallingPillar>();
		// The fall delay lies between 1 and 2 s, so tests wait 2.1 s to see the fall.
		p.minRandomDelay = 1;
		p.maxRandomDelay = 2;
		p.pillarfall = Clip("fall");
		p.fallingPillarImpactParticles = Go("Impact", g);
		p.fallingPillarShakeParticles = Go("Shake", g);
		p.lethalCollider = Go("Lethal", g);
		Add<LowerPillar>("Lower", g);
		Add<UpperPillar>("Upper", g);
		return p;
	}

	/// <summary>
	/// A missing child makes Find return null, and reading gameObject from it then throws.
	/// </summary>
	static GameObject Part(FallingPillar p, string name) => p.transform.Find(name).gameObject;
	static bool Dust(FallingPillar p) => p.fallingPillarImpactParticles.activeSelf || p.fallingPillarShakeParticles.activeSelf;

	[Fact]
	public void LightningDestroysObjectsAndPillarParts()
	{
		var d = Obj(Kind.SOFT);
		var p = Pillar();
		Play();
		d.Destroy(1);
		Assert.False(d.gameObject.activeSelf);
		Near(new Vector3(2, 0.1f, 3), Scorch().transform.position);
		Assert.Equal(1, Plays("crash"));
		// Destroying the lower part of a standing pillar takes the upper part with it, and no dust
		// object is left showing.
		Part(p, "Lower").GetComponent<LowerPillar>().Destroy(1);
		Assert.False(Part(p, "Lower").activeSelf || Part(p, "Upper").activeSelf);
		Assert.False(Dust(p));
	}

	/// <summary>
	/// HARD objects survive power 3 silently and break at 4, DECORATION breaks at 1, and
	/// INDESTRUCTIBLE survives power 9 yet plays the crash. Survivors get ScorchedTexture and no
	/// scorch mark; broken objects leave a mark and are not given the texture.
	/// </summary>
	[Theory]
	[InlineData(Kind.HARD, 3, false, false)]
	[InlineData(Kind.HARD, 4, true, true)]
	[InlineData(Kind.DECORATION, 1, true, true)]
	[InlineData(Kind.INDESTRUCTIBLE, 9, false, true)]
	public void LightningRuleByTypeAndPower(Kind kind, int power, bool destroyed, bool sound)
	{
		var d = Obj(kind);
		Play();
		d.Destroy(power);
		Assert.Equal(!destroyed, d.gameObject.activeSelf);
		Assert.Equal(destroyed, Scorch() != null);
		Assert.Equal(!destroyed, d.renderer.material.mainTexture == d.ScorchedTexture);
		Assert.Equal(sound ? 1 : 0, Plays("crash"));
	}

	/// <summary>
	/// A lower part of a fallen pillar goes alone, and so does an upper part of a standing one;
	/// with the test above, this shows the lower part takes the upper only while standing.
	/// </summary>
	[Theory]
	[InlineData("Lower", false, true)]
	[InlineData("Upper", true, true)]
	public void PillarPartTakesUpperOnlyWhileStanding(string part, bool standing, bool otherStays)
	{
		var p = Pillar();
		Play();
		p.IsStanding = standing;
		Part(p, part).GetComponent<DestroyableObject>().Destroy(1);
		Assert.False(Part(p, part).activeSelf);
		Assert.Equal(otherStays, Part(p, part == "Lower" ? "Upper" : "Lower").activeSelf);
		Assert.False(Dust(p));
	}

	DestroyableSheep DSheep()
	{
		var s = Sh();
		// Speed 0 keeps the sheep at (1, 0, 4), where its scorch mark is expected.
		s.speed = 0;
		var g = s.gameObject;
		g.transform.position = new Vector3(1, 0, 4);
		g.AddComponent<AudioSource>();
		var fb = Go("Feedback", g);
		// The feedback starts inactive, so the test can see the first hit switch it on.
		fb.SetActive(false);
		fb.AddComponent<Animator>();
		s.negativeFeedback = fb.AddComponent<FeedbackElementTrigger>();
		var d = g.AddComponent<DestroyableSheep>();
		d.sheepModel = Add<Renderer>("Model", g).gameObject;
		d.woolModel = Add<Renderer>("WoolModel", g).gameObject;
		d.ScorchedTexture = new Texture2D(1, 1);
		d.electricSheep = Clip("zap");
		return d;
	}

	[Fact]
	public void LightningScorchesThenKillsSheep()
	{
		var d = DSheep();
		var s = d.GetComponent<Sheep>();
		Play();
		// The first hit scorches: feedback, zap, scorched textures on both models and a wool
		// change of -15. The second hit kills and leaves a scorch mark at y 0.1.
		d.Destroy(1);
		Assert.True(s.negativeFeedback.gameObject.activeSelf);
		Assert.True(s.negativeFeedback.GetComponent<Animator>().GetTrigger("TriggerFeedback"));
		Assert.Equal(1, Plays("zap"));
		Assert.True(d.isScorched);
		foreach (var m in new[] { d.sheepModel, d.woolModel })
			Assert.Equal(d.ScorchedTexture, m.GetComponent<Renderer>().material.mainTexture);
		Assert.Equal(new[] { -15 }, wool);
		d.Destroy(1);
		Assert.Equal(State.DEAD, s.State);
		Assert.False(d.gameObject.activeSelf);
		Near(new Vector3(1, 0.1f, 4), Scorch().transform.position);
	}

	[Fact]
	public void SquashedSheepIgnoresLightning()
	{
		var d = DSheep();
		Play();
		// A SQUASHED sheep takes neither hit: no scorching, no wool change and no sound.
		d.GetComponent<Sheep>().ChangeState(State.SQUASHED);
		d.Destroy(1);
		d.Destroy(1);
		Assert.False(d.isScorched);
		Assert.True(d.gameObject.activeSelf);
		Assert.Empty(wool);
		Assert.Equal(0, Plays("zap"));
	}

	[Fact]
	public void PillarFallsOnceAfterRandomDelay()
	{
		var p = Pillar();
		p.fallingPillarImpactParticles.SetActive(false);
		p.fallingPillarShakeParticles.SetActive(false);
		var s = Sh();
		Play();
		var a = p.GetComponent<Animator>();
		Assert.False(p.lethalCollider.activeSelf);
		// The seed makes the drawn delay repeatable; any delay between the 1 and 2 set in Pillar
		// lies between the checks at 0.95 and 2.05 s.
		Random.InitState(7);
		p.SendMessage(In, s.collider);
		Engine.Run(0.95f);
		Assert.False(a.GetTrigger("Fall"));
		Engine.Run(1.1f);
		Assert.True(a.GetTrigger("Fall"));
		Assert.True(p.fallingPillarImpactParticles.activeSelf && p.fallingPillarShakeParticles.activeSelf);
		Assert.Equal(1, Plays("fall"));
		// A second trigger after the fall starts nothing, so the shake particles switched off here
		// stay off.
		p.fallingPillarShakeParticles.SetActive(false);
		p.SendMessage(In, s.collider);
		Engine.Run(2.1f);
		Assert.False(p.fallingPillarShakeParticles.activeSelf);
		// The lethal collider is off after Play and follows these two messages.
		p.SendMessage("EnableLethalCollider");
		Assert.True(p.lethalCollider.activeSelf);
		p.SendMessage("DisableLethalCollider");
		Assert.False(p.lethalCollider.activeSelf);
	}

	[Theory]
	[InlineData("Ball", true)]
	[InlineData("Terrain", false)]
	public void PillarFallsOnlyForSheepOrBall(string tag, bool falls)
	{
		// 2.1 s is past the largest delay, so a Ball brings the pillar down while a Terrain object
		// leaves it standing.
		var p = Pillar();
		var s = Sh(tag);
		Play();
		p.SendMessage(In, s.collider);
		Engine.Run(2.1f);
		Assert.Equal(falls, p.GetComponent<Animator>().GetTrigger("Fall"));
		Assert.Equal(!falls, p.IsStanding);
	}


	Flower Flo(out Sheep s)
	{
		Add<AudioPool>("Audio");
		var f = Go("Flower");
		f.transform.position = new Vector3(0, 0, 2);
		f.AddComponent<Renderer>();
		// Flower at z 2 with a radius-1 sphere; one ParticleSystem serves all five particle
		// fields.
		f.AddComponent<SphereCollider>().radius = 1;
		Add<FlowerGroundGlow>("Glow", f);
		var ps = Add<ParticleSystem>("Particles", f);
		var fl = f.AddComponent<Flower>();
		fl.flowerParticles = fl.GlimmerUpwardsParticles = fl.ShinePop = fl.glowParticles = fl.consumableParticle = ps;
		fl.shimmer = Clip("shimmer");
		fl.shimmer2 = Clip("shimmer2");
		s = Sh();
		s.speed = 0;
		// The sheep at the origin faces the flower and has speed 0, so it stays put; the "away"
		// case turns it round.
		s.transform.rotation = Quaternion.LookRotation(f.transform.position - s.transform.position);
		s.gameObject.AddComponent<Wool>().woolModel = Go("WoolModel", s.gameObject).transform;
		return fl;
	}

	[Fact]
	public void SheepEatsFlowerInStages()
	{
		var fl = Flo(out Sheep s);
		Play();
		var w = s.transform.Find("WoolModel");
		fl.SendMessage(In, s.collider);
		Assert.Equal(State.EATING, s.State);
		// Bites come once a second after arrival: none by 0.9 s, one of 33 by 1.1 s and all three
		// by 3.1 s, after which the flower is spent and the sheep runs again.
		Engine.Run(0.9f);
		Assert.Empty(wool);
		Engine.Run(0.2f);
		Assert.Equal(new[] { 33 }, wool);
		Engine.Run(2);
		Assert.Equal(new[] { 33, 33, 33 }, wool);
		Assert.False(fl.renderer.enabled);
		Assert.False(fl.transform.Find("Glow").gameObject.activeSelf);
		Assert.Equal(State.RUNNING, s.State);
		// The wool model reaches scale 1.3 by 4.1 s, and the flower object is destroyed by 4.6 s.
		Engine.Run(1);
		Near(Vector3.one * 1.3f, w.localScale);
		Engine.Run(0.5f);
		Assert.True(fl == null);
	}

	[Theory]
	[InlineData(100, 1.5f, 10f, false, false, "2 4 6")]
	[InlineData(99, 1.5f, 10f, true, false, "2 6 10")]
	[InlineData(99, 1.5f, 0.75f, false, false, "2 4 8")]
	[InlineData(99, 1.5f, 10f, false, true, "4 6 8")]
	// The later bites land while the first bite's growth still runs: the growths add up.
	[InlineData(99, 0.3f, 10f, false, true, "4 5 5")]
	// Bites in quarter seconds after the sheep arrives.
	public void FlowerSpeedChangeAltersBiteTimer(int total, float speed, float revert, bool reset, bool late, string bites)
	{
		// Without a speed change the bites land at 4 8 12. The 0.75 s revert brings the third bite
		// back to the old pace (2 4 8). A timer reset after the change makes the gaps 4 quarters
		// (2 6 10), and a late change leaves the first bite at 4.
		var fl = Flo(out Sheep s);
		fl.totalWool = total;
		Play();
		// t0 is read before the late wait, so bite times count from arrival; Round((t - t0) * 4)
		// turns a bite at 1.5 s into 6.
		float t0 = Time.time;
		fl.SendMessage(In, s.collider);
		if (late) Engine.Run(1.05f);
		LevelEvents.FireOnFlowerSpeedChange(speed, revert);
		if (reset) LevelEvents.FireOnResetFlowerTimer();
		Engine.Run(4.75f);
		// Whatever the timing, three bites of 33 arrive within 4.75 s, also when totalWool is 100.
		Assert.Equal(new[] { 33, 33, 33 }, wool);
		Assert.Equal(bites, string.Join(" ", woolAt.Select(t => System.Math.Round((t - t0) * 4))));
		Near(Vector3.one * 1.3f, s.transform.Find("WoolModel").localScale);
	}

	[Theory]
	[InlineData("roll", State.ROLLING)]
	[InlineData("stray", State.RUNNING)]
	[InlineData("leave", State.EATING)]
	[InlineData("away", State.RUNNING)]
	public void FlowerLetsSheepGo(string how, State state)
	{
		var fl = Flo(out Sheep s);
		Play();
		// Rolling, being moved to z -3 or facing away all end with no wool; an exit message also
		// stops the bites but leaves the state EATING.
		if (how == "away") s.transform.rotation = Quaternion.Euler(0, 180, 0);
		fl.SendMessage(In, s.collider);
		if (how == "roll") s.ChangeState(State.ROLLING);
		if (how == "stray") s.transform.position = new Vector3(0, 0, -3);
		if (how == "leave") fl.SendMessage(Out, s.collider);
		Engine.Run(2);
		Assert.Empty(wool);
		Assert.Equal(state, s.State);
	}

	// 4 by 10 at z 50
	Mud MudAt(float sz, float sx)
	{
		var g = Go("Mud");
		g.transform.position = new Vector3(0, 0, 50);
		g.transform.localScale = new Vector3(4, 1, 10);
		g.AddComponent<BoxCollider>();
		var m = g.AddComponent<Mud>();
		m.GetComponent<SoundRepeater>().audioClips = new[] { Clip("squelch") };
		// The Z elevation curve rises from 0 to 1, while the X elevation and both speed curves are
		// constants.
		m.sheepElevationZ = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		m.sheepElevationX = C(1);
		m.sheepSpeedZ = C(sz);
		m.sheepSpeedX = C(sx);
		return m;
	}

	Sheep MudSheep()
	{
		// Puts the sheep at the mud centre, with the root_ctrl child the mud raises and the
		// BlobShadow renderer it hides.
		var s = Sh();
		s.transform.position = new Vector3(0, 0, 50);
		Go("root_ctrl", s.gameObject);
		Add<Renderer>("BlobShadow", s.gameObject);
		return s;
	}

	[Fact]
	public void MudSlowsLiftsAndScalesThenRestores()
	{
		var m = MudAt(0.5f, 0.5f);
		var s = MudSheep();
		var b = Sh("Ball");
		var bc = b.GetComponent<SphereCollider>();
		var rb = b.rigidbody;
		bc.radius = 1;
		rb.mass = 2;
		rb.angularDrag = 0.5f;
		b.transform.position = new Vector3(0, 0, 50);
		Play();
		var rep = m.GetComponent<SoundRepeater>();
		var anim = s.GetComponent<Animator>();
		Transform model = s.transform.Find("root_ctrl"), shadow = s.transform.Find("BlobShadow");
		// The repeater is muted while the mud is empty and unmuted as soon as anything enters.
		Assert.True(rep.mute);
		m.SendMessage(In, s.collider);
		m.SendMessage(In, b.collider);
		Assert.False(rep.mute);
		Assert.Equal((int)Anim.SCARED, anim.GetInteger("State"));
		Assert.False(shadow.renderer.enabled);
		Engine.Run(1);
		// The multiplier 0.25 is 0.5 × 0.5 from the two speed constants. Moving 0.25 in that
		// second puts the sheep at z 50.25, which is (50.25 - 45) / 10 = 0.525 of the way through
		// mud spanning z 45 to 55. That is the height read from the rising Z curve times the X
		// constant 1.
		Assert.Equal(0.25f, s.SpeedMultiplier, 0.001f);
		Assert.Equal(50.25f, s.transform.position.z, 0.02f);
		Assert.Equal(0.525f, model.position.y, 0.01f);
		// The ball's radius halves and its angular drag and mass grow fourfold; its exit restores
		// 1, 0.5 and 2.
		Assert.Equal(0.5f, bc.radius, 0.001f);
		Assert.Equal(2f, rb.angularDrag, 0.001f);
		Assert.Equal(8f, rb.mass, 0.001f);
		// HOLD inside the mud keeps the SCARED animation. Leaving resets height, animation, speed
		// and shadow, while the repeater stays on for the ball still inside.
		s.ChangeState(State.HOLD);
		Assert.Equal((int)Anim.SCARED, anim.GetInteger("State"));
		m.SendMessage(Out, s.collider);
		Assert.Equal(0f, model.position.y);
		Assert.Equal((int)Anim.RUNNING, anim.GetInteger("State"));
		Assert.False(s.LockAnimationState);
		Assert.Equal(1f, s.SpeedMultiplier);
		Assert.True(shadow.renderer.enabled);
		Assert.False(rep.mute);
		m.SendMessage(Out, b.collider);
		Assert.Equal(1f, bc.radius);
		Assert.Equal(0.5f, rb.angularDrag);
		Assert.Equal(2f, rb.mass);
		Assert.True(rep.mute);
		// A sheep destroyed in the mud sends no exit: the mud lets it go and falls silent.
		m.SendMessage(In, s.collider);
		Object.Destroy(s.gameObject);
		Engine.Run(0.1f);
		Assert.True(rep.mute);
	}

	[Theory]
	[InlineData(-0.5f, -2f, -1f)]
	[InlineData(-0.5f, 2f, -1f)]
	[InlineData(0.5f, 2f, 1f)]
	public void MudSignRule(float z, float x, float expected)
	{
		// Each row has magnitude |z × x| = 1, and the sign follows the Z curve alone: (-0.5, -2)
		// gives -1 though the product is positive. Height and speed both follow this rule.
		var m = MudAt(z, x);
		m.sheepElevationZ = C(z);
		m.sheepElevationX = C(x);
		var s = MudSheep();
		Play();
		m.SendMessage(In, s.collider);
		Engine.Step();
		Assert.Equal(expected, s.SpeedMultiplier, 0.001f);
		Assert.Equal(expected, s.transform.Find("root_ctrl").position.y, 0.001f);
	}

	RisingWall Wall()
	{
		var g = Go("RisingWall");
		g.AddComponent<AudioSource>();
		var r = g.AddComponent<RisingWall>();
		r.wallWithAnimation = Add<BoxCollider>("Wall", g).gameObject;
		r.wallWithAnimation.AddComponent<WallCollision>();
		r.dustParticle = Go("Dust", g);
		r.wallRise = Clip("rise");
		return r;
	}

	[Fact]
	public void LevelEndRaisesWallAndFadesMusic()
	{
		var r = Wall();
		var music = Add<AudioSource>("Music");
		music.volume = 0.8f;
		music.gameObject.AddComponent<FadeOutAtLevelEnd>().fadeOutTime = 2;
		var s = Sh();
		Play();
		Assert.False(r.wallWithAnimation.activeSelf || r.dustParticle.activeSelf);
		// A level end raises the wall only with collected sheep; the next test has none.
		LevelEvents.FireOnLevelEnd(new ScoreScreen.ScoreScreenInfo { sheepCollected = 2 });
		Assert.True(r.wallWithAnimation.activeSelf && r.dustParticle.activeSelf);
		Assert.Equal(1, Plays("rise"));
		// The volume falls from 0.8 over fadeOutTime 2: half by 1 s and 0 by 2.1 s.
		Engine.Run(1);
		Assert.Equal(0.4f, music.volume, 0.03f);
		Engine.Run(1.1f);
		Assert.Equal(0f, music.volume, 0.001f);
		// A sheep hitting the raised wall is held, with the STUCK animation.
		r.wallWithAnimation.SendMessage("OnCollisionEnter", new Collision(s.collider));
		Assert.Equal(State.HOLD, s.State);
		Assert.Equal((int)Anim.STUCK, s.GetComponent<Animator>().GetInteger("State"));
	}

	[Fact]
	public void WallStaysDownWithoutCollectedSheep()
	{
		var r = Wall();
		Play();
		LevelEvents.FireOnLevelEnd(new ScoreScreen.ScoreScreenInfo());
		Assert.False(r.wallWithAnimation.activeSelf || r.dustParticle.activeSelf);
		Assert.Equal(0, Plays("rise"));
	}

	[Fact]
	public void FeedbackElementsShowHideAndSwitchOff()
	{
		var t = Add<Animator>("Toggle").gameObject.AddComponent<FeedbackElementToggle>();
		var g = Add<Animator>("Trigger").gameObject.AddComponent<FeedbackElementTrigger>();
		t.gameObject.SetActive(false);
		g.gameObject.SetActive(false);
		Play();
		var ta = t.GetComponent<Animator>();
		t.Show();
		Assert.True(t.gameObject.activeSelf);
		Assert.False(ta.GetBool("shouldVanish"));
		t.Hide();
		Assert.True(ta.GetBool("shouldVanish"));
		// The toggle switches itself off once its animator is in Disappear; a later Show brings it
		// back, and it is still on 1.1 s later.
		ta.Play("Disappear");
		Engine.Run(1.1f);
		Assert.False(t.gameObject.activeSelf);
		t.Show();
		Engine.Run(1.1f);
		Assert.True(t.gameObject.activeSelf);
		// The trigger variant shows, fires TriggerFeedback and switches itself off within 1.1 s.
		g.Show();
		Assert.True(g.gameObject.activeSelf);
		Assert.True(g.GetComponent<Animator>().GetTrigger("TriggerFeedback"));
		Engine.Run(1.1f);
		Assert.False(g.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(true, "Disappear", 0.4f, true)]
	[InlineData(true, "Idle", 2f, true)]
	[InlineData(false, "Idle", 0.6f, false)]
	public void FeedbackSwitchesOffPastThreshold(bool toggle, string state, float seconds, bool stays)
	{
		// With threshold 0.5, a toggle stays on after 0.4 s of Disappear and after 2 s of Idle,
		// while a trigger goes off after 0.6 s of Idle.
		var g = Add<Animator>("Feedback").gameObject;
		if (toggle) g.AddComponent<FeedbackElementToggle>().animationThreshold = 0.5f;
		else g.AddComponent<FeedbackElementTrigger>().animationThreshold = 0.5f;
		Play();
		g.GetComponent<Animator>().Play(state);
		Engine.Run(seconds);
		Assert.Equal(stays, g.activeSelf);
	}

	SoundRepeater Repeater(float probability)
	{
		var r = Add<SoundRepeater>("Repeater");
		r.audioClips = new[] { Clip("baa") };
		// 60 per minute; tests see the first play between 0.9 and 1.1 s.
		r.soundPerMinute = 60;
		r.soundProbability = probability;
		return r;
	}

	[Fact]
	public void SoundHelpersPlay()
	{
		var pool = Add<AudioPool>("Audio");
		// poolSize 2 and poolCount 1 give two shared sources followed by the locked pool's source,
		// so src[2] serves locked pool 0.
		pool.poolSize = 2;
		pool.poolCount = 1;
		var rep = Repeater(1);
		var feet = Add<AudioSource>("Feet");
		feet.gameObject.AddComponent<Footsteps>().footStepone = Clip("step");
		var star = Add<AudioSource>("Star");
		star.clip = Clip("star");
		star.gameObject.AddComponent<StarSheepAudio>();
		Collider grass = Add<BoxCollider>("Grass"), terrain = Add<BoxCollider>("Ground");
		grass.tag = "Grass";
		terrain.tag = "Terrain";
		// The seed makes the random pitches and the repeater's draws repeatable.
		Random.InitState(3);
		Play();
		var src = pool.GetComponentsInChildren<AudioSource>();
		Assert.Equal(0, pool.LockPool(Clip("music")));
		// A locked index plays the locked clip, not the one passed, with the given volume and
		// pitch.
		pool.PlaySound(0, 0.5f, Clip("x"), 1.2f);
		Assert.True(src[2].isPlaying && src[2].clip.name == "music" && src[2].volume == 0.5f && src[2].pitch == 1.2f);
		// With two shared sources, the third clip takes the source the first one used, leaving c
		// and b.
		foreach (string c in new[] { "a", "b", "c" }) pool.PlaySound(-1, 1, Clip(c));
		Assert.Equal("c", src[0].clip.name);
		Assert.Equal("b", src[1].clip.name);
		Engine.Run(0.9f);
		var ra = rep.GetComponent<AudioSource>();
		Assert.False(ra.isPlaying);
		Engine.Run(0.2f);
		Assert.True(ra.isPlaying && ra.clip.name == "baa");
		Assert.InRange(ra.pitch, 0.75f, 1.25f);
		// Footsteps play on Terrain but not on Grass.
		feet.SendMessage(In, grass);
		Assert.False(feet.isPlaying);
		feet.SendMessage(In, terrain);
		Assert.True(feet.isPlaying && feet.clip.name == "step");
		Assert.InRange(feet.pitch, 0.9f, 1.2f);
		star.SendMessage("PlayStarSheepClip");
		Assert.True(star.isPlaying);
	}

	[Fact]
	public void AudioPoolOutOfLockedPoolsUsesShared()
	{
		// By default two pools can be locked; a third lock returns -1, and PlaySound with -1 uses
		// the first shared source.
		var pool = Add<AudioPool>("Audio");
		Play();
		var src = pool.GetComponentsInChildren<AudioSource>();
		Assert.Equal(0, pool.LockPool(Clip("m0")));
		Assert.Equal(1, pool.LockPool(Clip("m1")));
		int i = pool.LockPool(Clip("m2"));
		Assert.Equal(-1, i);
		pool.PlaySound(i, 1, Clip("m2"));
		Assert.True(src[0].isPlaying && src[0].clip.name == "m2");
		Assert.Equal(0, src.Count(a => a.isPlaying && a.clip.name != "m2"));
	}

	[Theory]
	[InlineData(0f, false)]
	[InlineData(1f, true)]
	public void SoundRepeaterSilentWhenUnlikelyOrMuted(float probability, bool mute)
	{
		// Neither a zero probability nor two muted seconds give a sound, and unmuting plays
		// nothing in the 0.9 s after.
		var rep = Repeater(probability);
		rep.mute = mute;
		Play();
		Engine.Run(2);
		rep.mute = false;
		Engine.Run(0.9f);
		Assert.False(rep.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void EmberPulsesAndRotationStaysFixed()
	{
		var cam = Cam();
		var e = Add<Renderer>("Ember");
		e.material.color = new Color(0.5f, 0.2f, 0.1f);
		e.gameObject.AddComponent<EmberFire>();
		var p = Go("Parent");
		p.transform.rotation = Quaternion.Euler(0, 0, 45);
		var fix = Add<FixedGlobalRotation>("Fixed", p);
		fix.eulerRotation = new Vector3(0, 90, 0);
		var face = Add<FixedGlobalRotation>("Face", p);
		face.faceCamera = true;
		Play();
		var reds = new List<float>();
		// Starting from red 0.5, the first step gives 0.51. Over 400 steps red swings between
		// about 0.05 and 0.95 and is rising at the end, while green and blue stay unchanged.
		for (int i = 0; i < 400; i++) { Engine.Step(); reds.Add(e.material.color.r); }
		Assert.Equal(0.51f, reds[0], 0.001f);
		Assert.InRange(reds.Max(), 0.95f, 0.956f);
		Assert.InRange(reds.Min(), 0.044f, 0.05f);
		Assert.True(reds[399] > reds[398]);
		Assert.True(e.material.color.g == 0.2f && e.material.color.b == 0.1f);
		// Euler (0, 90, 0) gives world forward (1, 0, 0) although the parent is rolled 45 degrees;
		// faceCamera points forward opposite the camera's forward.
		Near(new Vector3(1, 0, 0), fix.transform.forward);
		Near(-cam.transform.forward, face.transform.forward);
	}
}
