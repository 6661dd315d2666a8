// The host's part: the scenes "Title" (level 0) and "FlySystemTest" (level 1), built in code with
// the objects, names and Inspector values that the scripts look up. Sounds are silent clips with a
// length; art is blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The camera and the generator are sent "endCut" this many seconds after the scene starts.
	/// </summary>
	const float goTiming = 2f;

	/// <summary>
	/// The registration order gives the level indices (Title 0, FlySystemTest 1) that
	/// Application.loadedLevel and Program's sceneNames rely on.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("Title", Title);
		Engine.AddScene("FlySystemTest", FlySystemTest);
	}

	public static void Title()
	{
		Make("GameManager", null, typeof(GameManager)).tag = "GameManager";
		// UI appends a RectTransform after the listed types, so this canvas carries the
		// TitleManager and its sound source.
		GameObject canvas = UI("Canvas", null, typeof(TitleManager), typeof(AudioSource));
		TitleManager title = canvas.GetComponent<TitleManager>();
		title.decideSE1 = new AudioClip("decide1", 1);
		title.decideSE2 = new AudioClip("decide2", 0.5f);
		UI("TitleImage", canvas, typeof(Image));
		// FlashText gets a white, clear, white gradient, which fades out and back in.
		Label("PushText", canvas, "Push any button").AddComponent<FlashText>().gradient = Flash();
		// Program.Click finds these buttons by name, for example "click B_Main", and calls the
		// TitleManager method bound here.
		Button("B_Main", canvas, "Main Game", title.GoToMain);
		Button("B_Free", canvas, "Free Mode", title.GoToFree);
		Button("B_HowTo", canvas, "How to Play", title.HowTo);
		Button("B_Credit", canvas, "Credits", title.Credit);
		UI("HowToImage", canvas, typeof(Image));
		Label("VersionText", canvas, "Ver. 1.0");
		Label("CopyrightText", canvas, "(c) the developers");
		Label("CreditText", canvas, "Programming, art and sound: the developers");
	}

	public static void FlySystemTest()
	{
		Make("LevelManager", null, typeof(LevelManager));

		// Two AudioSource components are added. The engine loop is set on the one that
		// GetComponent returns; the other gets no clip here.
		GameObject player = Make("Player", null, typeof(Rigidbody), typeof(SphereCollider), typeof(Animator),
			typeof(MyCharacterController), typeof(PlayerCharacterController), typeof(PlayerEffect),
			typeof(AudioSource), typeof(AudioSource), typeof(DebugGUI));
		player.tag = "Player";
		player.rigidbody.useGravity = false;
		player.GetComponent<SphereCollider>().radius = 3;
		// When the "Jet" bool is set true, "jet" is sent at once. When "Damage" is set true,
		// "setControl" is sent one second later, and each bool is turned false again as it fires.
		Events(player, "Jet", 0, "jet", "Damage", 1, "setControl");
		player.GetComponent<PlayerCharacterController>().material = new Material("Toon");
		PlayerEffect effect = player.GetComponent<PlayerEffect>();
		effect.contrailMaterial = new Material("Particles/Additive");
		effect.contrailMaterial.SetColor("_TintColor", Color.white);
		effect.contrailAlpha = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		effect.acceleration = new AudioClip("acceleration", 1.5f);
		effect.hitSE = new AudioClip("hit", 0.5f);
		// Prefab takes HitStar and its children out of the scene, so it only serves as a template
		// and never runs on its own.
		effect.hitStar = Engine.Prefab(Make("HitStar", null, typeof(DeletByTime)));
		effect.hitStar.GetComponent<DeletByTime>().deletTime = 1;
		AudioSource engine = player.GetComponent<AudioSource>();
		engine.clip = new AudioClip("engine", 13);
		// AudioSource.Advance starts a playOnAwake clip on its first frame, so the engine sound
		// loops from the start.
		engine.loop = engine.playOnAwake = true;
		// Sonic and Stars do not loop, so ParticleSystem stops them after their one-second
		// duration. Aura keeps the default loop.
		Make("Sonic", player, typeof(ParticleSystem)).particleSystem.loop = false;
		Make("Stars", player, typeof(ParticleSystem)).particleSystem.loop = false;
		Make("Aura", player, typeof(ParticleSystem));
		GameObject auraStart = Make("AuraStart", player, typeof(ParticleSystem), typeof(AudioSource), typeof(AuraStart));
		auraStart.particleSystem.loop = false;
		auraStart.GetComponent<AudioSource>().clip = new AudioClip("aura", 2);

		GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(MyCameraController), typeof(Animator), typeof(DebugGUI));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 8, -10);
		camera.GetComponent<MyCameraController>().target = player;
		// With no parameter, "endCut" fires goTiming seconds after the camera's animator first
		// advances.
		Events(camera, null, goTiming, "endCut");
		// The DebugGUI components on the camera and the generator are switched off, so of the
		// three only the player's stays enabled.
		camera.GetComponent<DebugGUI>().enabled = false;

		GameObject generator = Make("HoopGenerator", null, typeof(HoopGeneratorController), typeof(HoopGenerator),
			typeof(SphereCollider), typeof(Animator), typeof(DebugGUI));
		generator.transform.position = new Vector3(0, 0, 100);
		// The generator has one SphereCollider, so Sensor makes that one a trigger with radius
		// 150.
		Sensor(generator, 150);
		Events(generator, null, goTiming, "endCut");
		generator.GetComponent<DebugGUI>().enabled = false;
		generator.GetComponent<HoopGenerator>().hoop = Hoop();

		Spawner spawner = Make("Spawner", null, typeof(Spawner)).GetComponent<Spawner>();
		// The balloon has two SphereColliders. Body sizes the one GetComponent returns to 10, and
		// Sensor turns the last one into a trigger of radius 40.
		spawner.balloon = Engine.Prefab(Make("Balloon", null, typeof(Balloon), typeof(Rigidbody), typeof(SphereCollider), typeof(SphereCollider)));
		spawner.balloon.tag = "Obstacle";
		Body(spawner.balloon, 10, 40);
		spawner.battleShip = Engine.Prefab(Make("BattleShip", null, typeof(BattleShipController), typeof(Rigidbody),
			typeof(Animator), typeof(AudioSource), typeof(SphereCollider), typeof(SphereCollider)));
		spawner.battleShip.tag = "Enemy";
		spawner.battleShip.GetComponent<AudioSource>().clip = new AudioClip("shot", 1);
		spawner.battleShip.GetComponent<BattleShipController>().bullet = Bullet();
		// The battleship gets a body of radius 30 and a trigger of radius 800.
		Body(spawner.battleShip, 30, 800);

		GameObject canvas = UI("Canvas", null);
		GameObject energy = UI("EnergyGauge", canvas, typeof(EnergyGauge), typeof(Aleat), typeof(AudioSource));
		EnergyGauge gauge = energy.GetComponent<EnergyGauge>();
		// Four children, Gauge0 to Gauge3, are made under the gauge, and their transforms fill the
		// array in that order.
		gauge.gauge = Enumerable.Range(0, 4).Select(i => (RectTransform)UI("Gauge" + i, energy).transform).ToArray();
		gauge.mask = UI("Mask", energy, typeof(Image)).GetComponent<Image>();
		gauge.ratio = Label("Ratio", energy, "").GetComponent<Text>();
		gauge.gaugeMaterial = new Material("UI/Default");
		// The four colours sit at 0, 1/3, 2/3 and 1. At 0.5, f is 1.5 and i is 1, which gives
		// halfway between red and yellow, (1, 0.5, 0).
		gauge.gaugeColor = new Gradient(Color.clear, new Color(1, 0, 0), new Color(1, 1, 0), Color.green);
		energy.GetComponent<Aleat>().aleat = new AudioClip("alert", 1);

		GameObject score = UI("ScoreGauge", canvas, typeof(ScoreGauge));
		Label("Score", score, "");
		Label("Level", score, "");
		Label("Chain", score, "");

		UI("FreeModeText", canvas, typeof(FreeModeText)).GetComponent<FreeModeText>().gradient = Flash();
		// FreeModeText was just made under the canvas, so Find returns it and the label becomes
		// its child.
		Label("Text", canvas.transform.Find("FreeModeText").gameObject, "Free Mode");

		GameObject navigator = UI("Navigator", canvas, typeof(Navigator));
		navigator.GetComponent<Navigator>().target = generator.transform;
		((RectTransform)navigator.transform).rect = new Rect(0, 0, 1200, 660);
		UI("Image", navigator, typeof(Image));

		// The inner call runs first, so GameStart exists as the parent when Go is made.
		GameObject go = UI("Go", UI("GameStart", canvas, typeof(GameStart)), typeof(Go), typeof(Image));
		// The scale rises from 0.5 to 1 over the first second, and the colour fades from white to
		// clear.
		go.GetComponent<Go>().scaleTransition = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 1));
		go.GetComponent<Go>().colorTransition = new Gradient(Color.white, Color.clear);

		Label("Pause", UI("Pause", canvas, typeof(Pause)), "Pause  (Boost: restart, Brake: title)");

		GameObject gameOver = UI("GameOver", canvas, typeof(GameOver), typeof(AudioSource));
		gameOver.GetComponent<GameOver>().whistle = new AudioClip("whistle", 2);
		// The text size grows from 0 to 1 over 0.3 s and stays at 1 after that, since the curve
		// holds flat past its last key.
		gameOver.GetComponent<GameOver>().textSize = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 1));
		UI("Gameover", gameOver, typeof(Image));
		GameObject result = UI("Result", gameOver, typeof(Result), typeof(AudioSource));
		// Result starts inactive. Engine.Frame only sends OnEnable and Start once something
		// activates it.
		result.SetActive(false);
		Result r = result.GetComponent<Result>();
		r.navigator = navigator;
		// Five timings and two sound effects are set.
		r.timing = new float[] { 2, 2.5f, 3, 3.5f, 4 };
		r.SE = new[] { new AudioClip("drumroll", 1), new AudioClip("chime", 1) };
		Label("ResultText", result, "");
		Label("PushText", result, "Boost: play again   Brake: title").AddComponent<FlashText>().gradient = Flash();

		GameObject sound = UI("SoundManager", canvas, typeof(SoundManager), typeof(AudioSource));
		SoundManager music = sound.GetComponent<SoundManager>();
		// Two clips and two captions, given in matching order.
		music.BGM = new[] { new AudioClip("Sky Blue", 240), new AudioClip("Tailwind", 120) };
		music.titleAndComposer = new[] { "Sky Blue / the developers", "Tailwind / the developers" };
		Label("Text", sound, "");
	}

	/// <summary>
	/// Components are added in the order of types, and the parent is set afterwards.
	/// </summary>
	static GameObject Make(string name, GameObject parent, params Type[] types)
	{
		var o = new GameObject(name, types);
		if (parent) o.transform.parent = parent.transform;
		return o;
	}

	static GameObject UI(string name, GameObject parent, params Type[] types)
	{
		return Make(name, parent, types.Concat(new[] { typeof(RectTransform) }).ToArray());
	}

	static GameObject Label(string name, GameObject parent, string text)
	{
		GameObject o = UI(name, parent, typeof(Text));
		o.GetComponent<Text>().text = text;
		return o;
	}

	static void Button(string name, GameObject parent, string text, Action onClick)
	{
		// onClick is a plain Action here, and Program.Click invokes it directly.
		Label(name, parent, text).AddComponent<Button>().onClick = onClick;
	}

	/// <summary>
	/// The keys are white at 0, clear at 0.5 and white at 1. At t 0.25 the colour is white at half
	/// alpha.
	/// </summary>
	static Gradient Flash() { return new Gradient(Color.white, Color.clear, Color.white); }

	// The scene's animator events, three values each: bool parameter (null: from the start), seconds, message.
	static void Events(GameObject o, params object[] e)
	{
		for (int i = 0; i < e.Length; i += 3)
			o.GetComponent<Animator>().events.Add(new AnimationEvent { parameter = (string)e[i], time = Convert.ToSingle(e[i + 1]), functionName = (string)e[i + 2] });
	}

	static void Sensor(GameObject o, float radius)
	{
		// The last SphereCollider becomes the sensor. On an object with only one, that collider is
		// used.
		SphereCollider sensor = o.GetComponents<SphereCollider>().Last();
		sensor.isTrigger = true;
		sensor.radius = radius;
	}

	// A body collider and a trigger sensor, without gravity.
	static void Body(GameObject o, float body, float sensor)
	{
		o.rigidbody.useGravity = false;
		o.GetComponent<SphereCollider>().radius = body;
		Sensor(o, sensor);
	}

	static GameObject Hoop()
	{
		// The hoop's only SphereCollider becomes a trigger of radius 0.5.
		GameObject o = Engine.Prefab(Make("Hoop", null, typeof(Hoop), typeof(Renderer), typeof(SphereCollider), typeof(AudioSource)));
		Hoop hoop = o.GetComponent<Hoop>();
		// The keys fall at 0, 0.5 and 1, so the hoop stays white for the first half and fades to
		// clear in the second.
		hoop.hoopColor = new Gradient(Color.white, Color.white, Color.clear);
		// The scale grows from 0.2 to 1 over the first second.
		hoop.scaleCurve = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1));
		o.renderer.material = new Material("Particles/Alpha Blended");
		Sensor(o, 0.5f);
		o.GetComponent<AudioSource>().clip = new AudioClip("hoop", 1);
		return o;
	}

	static GameObject Bullet()
	{
		// The bullet's single collider gets no Sensor call, so it stays a solid collider of radius
		// 2.
		GameObject o = Engine.Prefab(Make("Bullet", null, typeof(Bullet), typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource), typeof(Renderer)));
		o.rigidbody.useGravity = false;
		o.GetComponent<SphereCollider>().radius = 2;
		o.GetComponent<AudioSource>().clip = new AudioClip("explosion", 2);
		o.renderer.material = new Material("Standard");
		// The explosion is kept as a template, set to be deleted two seconds after it is spawned.
		o.GetComponent<Bullet>().explosion = Engine.Prefab(Make("Explosion", null, typeof(DeletByTime)));
		o.GetComponent<Bullet>().explosion.GetComponent<DeletByTime>().deletTime = 2;
		return o;
	}
}
