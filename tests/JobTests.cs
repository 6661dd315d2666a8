// One test for each job in JOBS.md, through the scenes as the example program builds them.
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
	/// <summary>
	/// The four title-menu buttons, which Job01, Job04 and Job05 check together for visibility.
	/// </summary>
	static readonly string[] menu = { "B_Main", "B_Free", "B_HowTo", "B_Credit" };

	/// <summary>
	/// Shared start for the menu tests: waits past the 1.1 s at which Job01 sees the prompt, then
	/// presses Boost so the buttons can be clicked.
	/// </summary>
	static void TitleMenu()
	{
		Play.Start("Title");
		Play.Frames(1.1f);
		Play.Press("Boost");
	}

	[Fact]
	public void Job01_TitleScreenFadesInFlashesThePromptAndShowsTheMenu()
	{
		Play.Start("Title");
		Play.Frames(0.5f);
		Assert.InRange(Play.Get<Image>("TitleImage").color.a, 0.3f, 0.7f);
		Assert.False(Play.Find("PushText").activeSelf);
		Play.Frames(0.6f);
		Assert.True(Play.Find("PushText").activeSelf);
		// The flash is checked after 300 ms of wall-clock time and a single frame, not after
		// simulated frames, so its alpha is expected to move with real time.
		Thread.Sleep(300);
		Engine.Frame();
		Assert.True(Play.Get<Text>("PushText").color.a < 0.9f);
		Play.Press("mouse");
		Assert.All(menu, b => Assert.True(Play.Find(b).activeSelf));
		// The prompt is hidden only on the frame after the press, while the buttons show at once.
		Engine.Frame();
		Assert.False(Play.Find("PushText").activeSelf);
	}

	[Fact]
	public void Job02_MainGameLoadsTheGameSceneAfterASecondKeepingOneGameManager()
	{
		TitleMenu();
		GameObject manager = Play.Find("GameManager");
		// Play.Log collects what is logged inside the lambda. Level 0 at 0.9 s and level 1 after
		// 1.1 s pin the delayed load to about one second.
		string log = Play.Log(() => {
			Program.Click("B_Main");
			Play.Frames(0.9f);
			Assert.Equal(0, Application.loadedLevel);
			Play.Frames(0.2f);
		});
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("Main Mode", log);
		Assert.False(LevelManager.free);
		// After going back to the title, the tag search must find only the original manager;
		// destroyed or inactive duplicates don't count, because FindGameObjectsWithTag filters
		// them out.
		LevelManager.returnTitle();
		Play.Frames(0.1f);
		Assert.Equal(new[] { manager }, GameObject.FindGameObjectsWithTag("GameManager"));
	}

	[Fact]
	public void Job03_FreeModeHidesTheGaugesShowsItsTextAndSpendsNoEnergy()
	{
		TitleMenu();
		string log = Play.Log(() => {
			Program.Click("B_Free");
			Play.Frames(3.2f);
		});
		Assert.Contains("Free Mode", log);
		Assert.False(Play.Find("EnergyGauge").activeSelf);
		Assert.False(Play.Find("ScoreGauge").activeSelf);
		Assert.True(Play.Find("FreeModeText").activeSelf);
		Text text = Play.Find("FreeModeText").GetComponentInChildren<Text>();
		// The lowest alpha over 125 frames after Boost must drop below half, showing that the
		// free-mode text pulses.
		float faintest = 1;
		Play.Press("Boost");
		for (int i = 0; i < 125; i++) {
			Engine.Frame();
			faintest = Mathf.Min(faintest, text.color.a);
		}
		Assert.True(faintest < 0.5f);
		// Energy still equals startEnergy after more than 3 s, although Job14 shows a drain by 2.5
		// s in the main mode.
		Assert.Equal(LevelManager.startEnergy, LevelManager.energy);
	}

	[Fact]
	public void Job04_HowToPanelHidesTheMenuUntilBrakeButNotBoost()
	{
		TitleMenu();
		Program.Click("B_HowTo");
		Image howTo = Play.Get<Image>("HowToImage");
		Assert.True(howTo.enabled);
		Assert.All(menu, b => Assert.False(Play.Find(b).activeSelf));
		// Boost must leave the panel open; only Brake closes it and brings the menu back.
		Play.Press("Boost");
		Assert.True(howTo.enabled);
		Play.Press("Brake");
		Assert.False(howTo.enabled);
		Assert.All(menu, b => Assert.True(Play.Find(b).activeSelf));
	}

	[Fact]
	public void Job05_CreditsHideTheMenuUntilPause()
	{
		TitleMenu();
		Program.Click("B_Credit");
		Text credit = Play.Get<Text>("CreditText");
		Assert.True(credit.enabled);
		Assert.False(Play.Find("B_Main").activeSelf);
		Play.Press("Pause");
		Assert.False(credit.enabled);
		Assert.True(Play.Find("B_Main").activeSelf);
	}

	[Fact]
	public void Job06_OpeningHoldsEverythingThenGoGrowsAndFades()
	{
		Play.Start("FlySystemTest");
		// The spawner is switched off so no balloons touch the player. Full forward input is held
		// to show that the opening ignores it: velocity is still zero at 1.9 s.
		Play.Find("Spawner").SetActive(false);
		Input.axes["Vertical"] = 1;
		Play.Frames(1.9f);
		Assert.True(LevelManager.cut);
		Assert.Equal(Vector3.zero, Play.Find("Player").rigidbody.velocity);
		Assert.False(Play.Find("Go").activeSelf);
		Play.Frames(0.2f);
		Assert.False(LevelManager.cut);
		Assert.True(Play.Find("Go").activeSelf);
		// Assert.False on a component relies on the stub's bool conversion, so it passes when the
		// camera has no Animator at all or when it has been destroyed.
		Assert.False(Play.Get<Animator>("Main Camera"));
		Assert.False(Play.Get<Animator>("HoopGenerator"));
		Play.Frames(0.5f);
		Assert.InRange(Play.Get<Image>("Go").color.a, 0.2f, 0.8f);
		Assert.InRange(Play.Find("Go").transform.localScale.x, 0.9f, 1.4f);
		Play.Frames(0.6f);
		// By about 3.2 s the Go object no longer exists at all.
		Assert.Empty(Play.All("Go"));
	}

	[Fact]
	public void Job07_AxesSteerThePlayerWithEffectsAndTheCameraFollows()
	{
		Play.Game();
		GameObject player = Play.Find("Player");
		Transform camera = Play.Find("Main Camera").transform;
		Vector3 cameraStart = camera.position;
		Input.axes["Vertical"] = 1;
		Play.Frames(1.5f);
		Assert.True(player.rigidbody.velocity.magnitude > 5);
		Assert.True(Vector3.Angle(player.transform.up, Vector3.up) > 10);
		Assert.True(player.GetComponent<PlayerEffect>().contrailMaterial.GetColor("_TintColor").a > 0);
		Assert.True(player.GetComponent<AudioSource>().volume > 0);
		// The camera has closed in on the player compared with its starting distance.
		Assert.True((camera.position - player.transform.position).magnitude < (cameraStart - player.transform.position).magnitude);

		// Two physics steps between input updates pitch the same way.
		player.transform.rotation = Quaternion.identity;
		player.rigidbody.velocity = player.rigidbody.angularVelocity = Vector3.zero;
		for (int i = 0; i < 25; i++) {
			Engine.Frame();
			player.SendMessage("FixedUpdate");
		}
		Assert.True(Vector3.Angle(player.transform.up, Vector3.up) > 10);

		Input.axes.Clear();
		// Upside down at a heading of 8 degrees, up.y rounds below -1.
		player.transform.rotation = Quaternion.Euler(0, 8, 180);
		player.rigidbody.velocity = player.rigidbody.angularVelocity = Vector3.zero;
		Play.Frames(0.1f);
		Assert.True(player.rigidbody.velocity.y < 0);
	}

	[Fact]
	public void Job08_HeldBoostHoversLevelAndTurnsTheCamera()
	{
		Play.Game();
		Rigidbody body = Play.Find("Player").rigidbody;
		Transform camera = Play.Find("Main Camera").transform;
		Input.SetButton("Boost", true);
		Play.Frames(1.6f);
		Assert.Contains("Stab: True", GUI.labels);
		float yaw = camera.eulerAngles.y;
		Play.Press("TurnRight");
		Play.Frames(2);
		// Adding 360 before the modulo keeps the difference positive across the wrap. For example,
		// a yaw of 350 turning to 60 gives (60 - 350 + 360) % 360 = 70, which is in range.
		Assert.InRange((camera.eulerAngles.y - yaw + 360) % 360, 60, 120);
		Input.axes["Vertical"] = 1;
		Play.Frames(0.5f);
		// While hovering with forward input, vertical speed stays within ±2 and horizontal speed
		// is above 20.
		Assert.InRange(body.velocity.y, -2, 2);
		Assert.True(new Vector3(body.velocity.x, 0, body.velocity.z).magnitude > 20);
		// Free flight resumes from the level body with no hit: the drain alone takes energy.
		int energy = LevelManager.energy;
		Input.SetButton("Boost", false);
		Input.axes["Vertical"] = 0;
		string log = Play.Log(() => Play.Frames(0.7f));
		Assert.Contains("Stab: False", GUI.labels);
		log += Play.Log(() => Play.Frames(2));
		Assert.DoesNotContain("Damaged", log);
		Vector3 position = body.transform.position;
		Assert.True(float.IsFinite(position.x + position.y + position.z));
		// In 2.7 s of free flight, a drain every two seconds (Job14) allows a loss of 0 to 2.
		Assert.InRange(energy - LevelManager.energy, 0, 2);
		Input.SetButton("Boost", true);
		Play.Frames(1.6f);
		Play.Press("TurnRight");
		Play.Frames(2);
		// Pulled back, the body still faces the camera's way.
		Input.axes["Vertical"] = -1;
		Play.Frames(1);
		Assert.True(Vector3.Angle(body.transform.forward, new Vector3(camera.forward.x, 0, camera.forward.z)) < 10);
	}

	[Fact]
	public void Job09_BoostFiresTheJetAlongTheUpAxisForEnergy()
	{
		Play.Game();
		GameObject player = Play.Find("Player");
		int energy = LevelManager.energy;
		Play.Press("Boost");
		Assert.Equal(energy - 10, LevelManager.energy);
		Assert.True(player.rigidbody.velocity.y > 40);
		// Index 1 is the second AudioSource added to the player; the stub keeps components in the
		// order they were added.
		AudioSource effects = player.GetComponents<AudioSource>()[1];
		Assert.True(effects.isPlaying && effects.clip.name == "acceleration");
		Assert.True(Play.Get<ParticleSystem>("Sonic").isPlaying);
	}

	[Fact]
	public void Job10_BrakeSlowsThePlayerAndPushesItDownWhileHovering()
	{
		Play.Game();
		Rigidbody body = Play.Find("Player").rigidbody;
		// The player starts at 50 forward; one second of Brake must cut the speed by at least
		// half.
		body.velocity = new Vector3(0, 0, 50);
		Play.Hold("Brake", 1);
		Assert.True(body.velocity.magnitude < 25);
		Input.SetButton("Boost", true);
		Play.Frames(0.6f);
		Input.SetButton("Brake", true);
		Play.Frames(1);
		Assert.True(body.velocity.y < -10);
	}

	[Fact]
	public void Job11_FlyingThroughAHoopScoresChainsLevelsAndRefuels()
	{
		Play.Game();
		Transform generator = Play.Find("HoopGenerator").transform;
		generator.rotation = Quaternion.Euler(30, 60, 0);
		// From 4950, the asserted 5050 means one hoop adds 100, and the level moves to 2. Energy
		// is set near the cap so that the refill is clipped.
		LevelManager.score = 4950;
		LevelManager.energy = 195;
		Play.Frames(3.1f);
		GameObject hoop = Play.All("Hoop(Clone)").Single();
		// Equal right axes and up axes 90° apart mean that the hoop is the generator's orientation
		// turned a quarter turn about its right axis.
		Assert.True(Vector3.Angle(hoop.transform.right, generator.right) < 1);
		Assert.InRange(Vector3.Angle(hoop.transform.up, generator.up), 89, 91);
		float scale = hoop.transform.localScale.x;
		// The stub detects touches only between sphere colliders whose centres are closer than
		// their summed world radii, so putting the player at the hoop's position makes them
		// overlap.
		Play.Find("Player").transform.position = hoop.transform.position;
		string log = Play.Log(() => Play.Frames(0.1f));
		Assert.Contains("Get hoop!", log);
		Assert.Equal(5050, LevelManager.score);
		Assert.Equal(2, LevelManager.lv);
		Assert.Equal(1, LevelManager.chain);
		Assert.Equal(1, LevelManager.maxChain);
		// Capped at maxEnergy, then one drain at level 2's short period.
		Assert.Equal(LevelManager.maxEnergy - 1, LevelManager.energy);
		Assert.True(hoop.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0.52f, hoop.GetComponent<AudioSource>().pitch, 3);
		Assert.True(Play.Get<ParticleSystem>("Stars").isPlaying);
		// Here the bool conversion is false only for a missing or destroyed collider; a merely
		// disabled one would still count as true.
		Assert.False(hoop.GetComponent<Collider>());
		Assert.True(hoop.transform.localScale.x > scale);
	}

	[Fact]
	public void Job12_HoopGeneratorIsFasterNearThePlayerAndAtHigherLevels()
	{
		Play.Game();
		Transform generator = Play.Find("HoopGenerator").transform;
		Transform player = Play.Find("Player").transform;
		// Measures how far the generator moves during one second of frames.
		System.Func<float> moved = () => {
			Vector3 from = generator.position;
			Play.Frames(1);
			return (generator.position - from).magnitude;
		};
		// The player is sent far away so the generator moves at its slow, distant rate: 1 to 2.5
		// per second at level 1, and 4 to 6 at level 5.
		player.position = new Vector3(0, 0, -100000);
		Play.Frames(5);
		Assert.InRange(moved(), 1, 2.5f);
		LevelManager.lv = 5;
		Assert.InRange(moved(), 4, 6);
		generator.rotation = Quaternion.Euler(0, 90, 0);
		Vector3 at = generator.position;
		// A single fixed step after turning to yaw 90 must move the generator along its new
		// forward axis.
		Play.Frames(Time.fixedDeltaTime);
		Assert.True(Vector3.Angle(generator.position - at, generator.forward) < 1);
		// With the player on top of it, the generator must move faster than 10 per second.
		player.position = generator.position;
		Assert.True(moved() > 10);
	}

	[Fact]
	public void Job13_NavigatorShowsAnArrowOnTheEdgeOnlyWhileTheGeneratorIsOutOfView()
	{
		Play.Game();
		Transform camera = Play.Find("Main Camera").transform;
		Transform generator = Play.Find("HoopGenerator").transform;
		Image arrow = Play.Get<Image>("Image");
		generator.position = camera.position + camera.forward * 300;
		Engine.Frame();
		Assert.False(arrow.enabled);
		// Placing the generator behind the camera turns the arrow on, and its anchored position
		// must sit on the screen edge at |x| 600 or |y| 330.
		generator.position = camera.position - camera.forward * 300;
		Engine.Frame();
		Assert.True(arrow.enabled);
		Vector2 p = arrow.rectTransform.anchoredPosition;
		Assert.True(Mathf.Abs(Mathf.Abs(p.x) - 600) < 0.1f || Mathf.Abs(Mathf.Abs(p.y) - 330) < 0.1f);
	}

	[Fact]
	public void Job14_EnergyDrainsEveryTwoSecondsAtLevelOneWithGaugeAndAlarm()
	{
		Play.Game();
		Play.Frames(2.5f);
		// Readings of 149 at 2.5 s and 148 at 4.5 s pin the level-one drain to one unit every two
		// seconds.
		Assert.Equal(149, LevelManager.energy);
		Play.Frames(2);
		Assert.Equal(148, LevelManager.energy);
		Assert.EndsWith("%", Play.Get<Text>("Ratio").text);
		Assert.InRange(Play.Get<EnergyGauge>("EnergyGauge").gauge[0].eulerAngles.z, 170, 181);
		// Energy of 30 must start the alert clip on the gauge within one frame.
		LevelManager.energy = 30;
		Engine.Frame();
		AudioSource alarm = Play.Get<AudioSource>("EnergyGauge");
		Assert.True(alarm.isPlaying && alarm.clip.name == "alert");
	}

	[Fact]
	public void Job15_ScorePanelShowsScoreLevelAndChain()
	{
		Play.Game();
		LevelManager.score = 1234;
		LevelManager.lv = 3;
		LevelManager.chain = 7;
		Engine.Frame();
		// Score is padded to eight digits, level to two, and chain is shown as a plain number.
		Assert.Equal("Score: 00001234", Play.Get<Text>("Score").text);
		Assert.Equal("Lv. 03", Play.Get<Text>("Level").text);
		Assert.Equal("7 Chain", Play.Get<Text>("Chain").text);
	}

	[Fact]
	public void Job16_AuraPlaysAtAuraChainWithOneStartBurstAndStopsWhenTheChainDrops()
	{
		Play.Game();
		Material material = Play.Get<PlayerCharacterController>("Player").material;
		ParticleSystem aura = Play.Get<ParticleSystem>("Aura"), burst = Play.Get<ParticleSystem>("AuraStart");
		LevelManager.chain = LevelManager.auraChain;
		Play.Frames(0.1f);
		Assert.True(aura.isPlaying && burst.isPlaying);
		Assert.True(Play.Get<AudioSource>("AuraStart").isPlaying);
		Assert.Equal(1, material.GetFloat("_AmbientInt"));
		Play.Frames(1.5f);
		Assert.False(burst.isPlaying);
		LevelManager.chain = 0;
		Play.Frames(0.1f);
		Assert.False(aura.isPlaying);
		// After the aura stops, the ambient intensity of the material drops back to 0 within about
		// 1.1 s.
		Play.Frames(1.1f);
		Assert.Equal(0, material.GetFloat("_AmbientInt"));
	}

	[Fact]
	public void Job17_SpawnerKeepsBalloonsAndShipsAroundThePlayerAndRefillsBeyondTheFarPlane()
	{
		Play.Game(spawner: true);
		Transform player = Play.Find("Player").transform;
		GameObject[] balloons = Play.All("Balloon(Clone)");
		Assert.Equal(40, balloons.Length);
		Assert.Equal(2, Play.All("BattleShip(Clone)").Length);
		// All balloons lie 95 to 2050 from the player, and at least one is moving vertically.
		Assert.All(balloons, b => Assert.InRange((b.transform.position - player.position).magnitude, 95, 2050));
		Assert.Contains(balloons, b => b.rigidbody.velocity.y != 0);
		LevelManager.lv = 2;
		// Moving the player 100000 away leaves every balloon beyond range. After 8 s, all 40 are
		// refilled 950 to 2050 away, and level 2 raises the ship count from 2 to 4.
		player.position = new Vector3(100000, 0, 0);
		Play.Frames(8);
		Assert.Equal(4, Play.All("BattleShip(Clone)").Length);
		balloons = Play.All("Balloon(Clone)");
		Assert.Equal(40, balloons.Length);
		Assert.All(balloons, b => Assert.InRange((b.transform.position - player.position).magnitude, 950, 2050));
	}

	[Fact]
	public void Job18_BattleshipChasesThePlayerStopsAtMinDistanceAndShoots()
	{
		Play.Game();
		Transform player = Play.Find("Player").transform;
		GameObject ship = Play.Spawn(Play.Get<Spawner>("Spawner").battleShip, new Vector3(0, 0, 600));
		Play.Frames(3.2f);
		// A positive dot product means the ship's velocity has a part aimed at the player.
		Assert.True(Vector3.Dot(ship.rigidbody.velocity, player.position - ship.transform.position) > 0);
		GameObject bullet = Play.All("Bullet(Clone)").Single();
		Assert.Equal(20, bullet.rigidbody.velocity.magnitude, 3);
		Assert.False(ship.GetComponent<BattleShipController>().canPredict);
		LevelManager.lv = 4;
		// At level 4 prediction is on, and a ship 150 away stays almost still, because it is
		// inside its minimum distance.
		ship.transform.position = player.position + new Vector3(0, 0, 150);
		Play.Frames(3);
		Assert.True(ship.GetComponent<BattleShipController>().canPredict);
		Assert.True(ship.rigidbody.velocity.magnitude < 1);
		// A fast player passing ahead is led: the heading swings toward where it will be.
		ship.transform.position = player.position + new Vector3(0, 0, 400);
		ship.transform.rotation = Quaternion.identity;
		player.rigidbody.velocity = new Vector3(150, 0, 150);
		Play.Frames(0.5f);
		Assert.True(ship.transform.forward.x < -0.2f);
	}

	[Fact]
	public void Job19_HitsKnockThePlayerBackCostEnergyAndControlReturnsOnSetControl()
	{
		Play.Game();
		GameObject player = Play.Find("Player");
		MyCharacterController control = player.GetComponent<MyCharacterController>();
		Spawner spawner = Play.Get<Spawner>("Spawner");
		int energy = LevelManager.energy;
		// A balloon 12 units ahead hits within one frame: energy drops by 30, control is lost and
		// the player is thrown back along -z faster than 50.
		GameObject balloon = Play.Spawn(spawner.balloon, new Vector3(0, 0, 12));
		Engine.Frame();
		Assert.Equal(energy - 30, LevelManager.energy);
		Assert.False(control.canControl);
		Assert.True(player.rigidbody.velocity.z < -50);
		Assert.Equal("hit", player.GetComponents<AudioSource>()[1].clip.name);
		Assert.Single(Play.All("HitStar(Clone)"));
		Play.Frames(1.1f);
		Assert.True(control.canControl);

		// The stub's Destroy only queues the object, so a frame passes before the player is reset.
		// The chained assignment zeroes both position and velocity.
		Object.Destroy(balloon);
		Engine.Frame();
		player.transform.position = player.rigidbody.velocity = Vector3.zero;
		energy = LevelManager.energy;
		// A bullet 20 behind at speed 100 covers the gap in about 0.2 s, inside the 0.3 s that is
		// logged.
		GameObject bullet = Play.Spawn(spawner.battleShip.GetComponent<BattleShipController>().bullet, new Vector3(0, 0, -20));
		bullet.rigidbody.velocity = new Vector3(0, 0, 100);
		string log = Play.Log(() => Play.Frames(0.3f));
		Assert.Contains("Hit to Player", log);
		Assert.Equal(energy - 30, LevelManager.energy);
		Assert.True(player.rigidbody.velocity.z > 50);
		Assert.Single(Play.All("Explosion(Clone)"));
		Assert.False(bullet.GetComponent<Collider>());
		// The bullet still exists about 1.8 s after the hit and is gone by 2.3 s.
		Play.Frames(1.5f);
		Assert.True(bullet);
		Play.Frames(0.5f);
		Assert.False(bullet);
	}

	[Fact]
	public void Job20_PauseStopsTimeThenBoostRestartsAndBrakeReturnsToTitle()
	{
		Play.Game();
		Transform player = Play.Find("Player").transform;
		Play.Press("Pause");
		Assert.True(LevelManager.pause);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Find("Pause").transform.Find("Pause").gameObject.activeSelf);
		Play.Press("Pause");
		Assert.False(LevelManager.pause);
		Assert.Equal(1, Time.timeScale);

		LevelManager.score = 500;
		GameObject levelManager = Play.Find("LevelManager");
		// Pause followed by Boost restarts: the old LevelManager object is destroyed, the score
		// resets, the opening cut starts again and time runs at 1.
		Play.Press("Pause");
		Play.Press("Boost");
		Assert.False(levelManager);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(0, LevelManager.score);
		Assert.True(LevelManager.cut);
		Assert.Equal(1, Time.timeScale);
		// Waits past the roughly 2 s opening (see Job06) before pausing and pressing Brake.
		Play.Frames(2.1f);
		Play.Press("Pause");
		Play.Press("Brake");
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(LevelManager.pause);
	}

	[Fact]
	public void Job21_GameOverWhistlesStopsTimeGrowsTheTextThenOpensTheResult()
	{
		Play.Game();
		LevelManager.energy = 0;
		Engine.Frame();
		AudioSource whistle = Play.Get<AudioSource>("GameOver");
		Assert.True(whistle.isPlaying && whistle.clip.name == "whistle");
		Assert.Equal(0, Time.timeScale);
		Assert.True(LevelManager.cut);
		GameObject gameover = Play.Find("Gameover");
		Assert.True(gameover.activeSelf);
		// At 0.3 s the Gameover text is part-way through growing. By 2.1 s it is destroyed and
		// Result is shown.
		Play.Frames(0.3f);
		Assert.InRange(gameover.transform.localScale.y, 0.3f, 0.8f);
		Assert.False(Play.Find("Result").activeSelf);
		Play.Frames(1.8f);
		Assert.True(Play.Find("Result").activeSelf);
		Assert.False(gameover);
	}

	[Fact]
	public void Job22_ResultRevealsScoreLevelChainAndRankThenBrakeReturnsToTitle()
	{
		Play.Game();
		LevelManager.score = 120000;
		LevelManager.lv = 5;
		LevelManager.maxChain = 20;
		LevelManager.energy = 0;
		Play.Frames(2.1f);
		Assert.Empty(Play.All("Navigator"));
		Text text = Play.Get<Text>("ResultText"), prompt = Play.Find("Result").transform.Find("PushText").GetComponent<Text>();
		Play.Press("Boost");
		Assert.False(prompt.enabled);
		// Time scale is 0 after game over (Job21), so the reveal is awaited in wall-clock time: up
		// to 500 polls of 20 ms, about 10 s.
		for (int i = 0; i < 500 && !prompt.enabled; i++) {
			Thread.Sleep(20);
			Engine.Frame();
		}
		Assert.True(prompt.enabled);
		Assert.Equal("          Result\nScore : 00120000\nLv. : 05\nMax Chain : 20\n\nRank : A\n\n", text.text);
		Play.Press("Brake");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void Job23_MusicPlaysARandomTrackWithItsTitleAndTrackZeroRestarts()
	{
		SoundManager music = null;
		// Restarts the scene up to 40 times until the random pick is track 0; the !music test uses
		// the stub's bool conversion for the null case.
		for (int i = 0; i < 40 && (!music || music.audio.clip != music.BGM[0]); i++) {
			Play.Start("FlySystemTest");
			Engine.Frame();
			music = Play.Get<SoundManager>("SoundManager");
		}
		Assert.True(music.audio.isPlaying);
		Assert.Equal("♪ " + music.titleAndComposer[0], music.GetComponentInChildren<Text>().text);
		// Setting the playback time to 218 and running one frame must restart track 0 near zero.
		music.audio.time = 218;
		Engine.Frame();
		Assert.True(music.audio.time < 1);
	}

	[Fact]
	public void Job24_DebugOverlayDrawsWhatThePlayersControllerSends()
	{
		Play.Game();
		Input.axes["Vertical"] = 1;
		Play.Frames(0.5f);
		Rigidbody body = Play.Find("Player").rigidbody;
		// The overlay must show exactly these five labels, in this order, built from the body's
		// current values.
		Assert.Equal(new[] { "x: " + body.angularVelocity.x, "y: " + body.angularVelocity.y, "z: " + body.angularVelocity.z,
			"Stab: False", "Input1: " + body.velocity.magnitude }, GUI.labels);
	}

	[Fact]
	public void Job25_ExplosionsRemoveThemselvesAfterDeletTime()
	{
		Play.Game();
		// The explosion prefab is reached through spawner, ship, bullet and explosion. It lives at
		// 1.9 s and is gone by 2.1 s, so its delete time falls between the two.
		GameObject prefab = Play.Get<Spawner>("Spawner").battleShip.GetComponent<BattleShipController>().bullet.GetComponent<Bullet>().explosion;
		GameObject explosion = Play.Spawn(prefab, Vector3.zero);
		Play.Frames(1.9f);
		Assert.True(explosion);
		Play.Frames(0.2f);
		Assert.False(explosion);
	}
}
