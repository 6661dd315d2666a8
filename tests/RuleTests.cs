// The rules, branches and error paths that the jobs rest on.
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts with Play.Start or Play.Game, because LevelManager keeps its state in static
/// fields that would otherwise carry over from the test before.
/// </summary>
public class RuleTests
{
	[Fact]
	public void AddScoreCountsTheChainUpToTenAndRaisesOneLevelPerCall()
	{
		Play.Start("Title");
		LevelManager.lv = 2;
		LevelManager.chain = 11;
		// With the chain at 11, this call raises it to 12 and records 12 as maxChain. The score at
		// level 2 is still the 2000 that a chain of ten gives.
		LevelManager.addScore();
		Assert.Equal(2000, LevelManager.score);
		Assert.Equal(12, LevelManager.maxChain);

		LevelManager.lv = 1;
		LevelManager.score = 100000;
		// A score of 100000 at level 1 would qualify for more than one level, yet the call raises
		// the level by exactly one.
		LevelManager.addScore();
		Assert.Equal(2, LevelManager.lv);

		LevelManager.lv = LevelManager.maxLv;
		LevelManager.addScore();
		Assert.Equal(LevelManager.maxLv, LevelManager.lv);
	}

	[Fact]
	public void AddEnergyIsCappedAtMaxEnergy()
	{
		Play.Start("Title");
		LevelManager.energy = 195;
		LevelManager.addEnergy(10);
		Assert.Equal(LevelManager.maxEnergy, LevelManager.energy);
		// 195 + 10 stops at maxEnergy, and 150 after taking 50 shows that maxEnergy is 200.
		LevelManager.addEnergy(-50);
		Assert.Equal(150, LevelManager.energy);
	}

	/// <summary>
	/// Returns the energy lost during 2.5 seconds of frames in a fresh game with the given level,
	/// chain and mode.
	/// </summary>
	static int Drain(int lv, int chain, bool free)
	{
		Play.Game();
		LevelManager.lv = lv;
		LevelManager.chain = chain;
		LevelManager.free = free;
		int energy = LevelManager.energy;
		Play.Frames(2.5f);
		return energy - LevelManager.energy;
	}

	[Fact]
	public void EnergyDrainPeriodScalesWithTheChainAboveLevelOneWithinItsBoundsAndStopsInFreeMode()
	{
		// At level 2, a chain of 5 loses 4 or 5 points and a chain of 0 loses 11 to 13. A chain of
		// 40 loses just one, because the drain period has an upper bound. The ranges absorb frame
		// rounding.
		Assert.InRange(Drain(2, 5, false), 4, 5);
		Assert.InRange(Drain(2, 0, false), 11, 13);
		Assert.Equal(1, Drain(2, 40, false));
		Assert.Equal(0, Drain(2, 0, true));
	}

	[Fact]
	public void JetCostsHalfWithTheAuraNothingInFreeModeAndLeavesNoNegativeEnergy()
	{
		Play.Game();
		LevelManager.chain = LevelManager.auraChain;
		LevelManager.energy = 100;
		// With the aura, one boost frame costs 5 of 100.
		Play.Press("Boost");
		Assert.Equal(95, LevelManager.energy);
		Play.Game();
		LevelManager.energy = 3;
		Play.Press("Boost");
		Assert.Equal(0, LevelManager.energy);
		Play.Game();
		// Play.Game leaves energy at startEnergy, so an unchanged value means the boost cost
		// nothing.
		LevelManager.free = true;
		Play.Press("Boost");
		Assert.Equal(LevelManager.startEnergy, LevelManager.energy);
	}

	[Fact]
	public void GaugeShowsMaxThePercentageOfStartEnergyAndEmpty()
	{
		Play.Game();
		// Free mode stops the drain, so only the values set below move the gauge.
		LevelManager.free = true;
		EnergyGauge gauge = Play.Get<EnergyGauge>("EnergyGauge");
		LevelManager.energy = LevelManager.maxEnergy;
		Engine.Frame();
		Assert.Equal("Max", gauge.ratio.text);
		LevelManager.energy = 75;
		Play.Frames(5);
		// Five seconds pass first, so the gauge has settled by the time its text is read.
		Assert.InRange(float.Parse(gauge.ratio.text.TrimEnd('%')), 50, 51.5f);
		Assert.True(gauge.mask.enabled);
		LevelManager.energy = 0;
		Engine.Frame();
		Assert.Equal("Empty", gauge.ratio.text);
	}

	[Fact]
	public void AlarmPlaysThreeTimesAndRearmsOnlyMoreThanTwentyAbove()
	{
		Play.Game();
		LevelManager.free = true;
		AudioSource alarm = Play.Get<AudioSource>("EnergyGauge");
		LevelManager.energy = 30;
		int plays = 0;
		// Counts the frames where the alarm starts, not the frames where it is playing.
		for (int i = 0; i < 250; i++) {
			bool was = alarm.isPlaying;
			Engine.Frame();
			if (alarm.isPlaying && !was) plays++;
		}
		Assert.Equal(3, plays);
		// Rising to 50, which is 20 above 30, does not rearm the alarm. Rising to 51 does.
		LevelManager.energy = 50;
		Engine.Frame();
		LevelManager.energy = 30;
		Engine.Frame();
		Assert.False(alarm.isPlaying);
		LevelManager.energy = 51;
		Engine.Frame();
		LevelManager.energy = 30;
		Engine.Frame();
		Assert.True(alarm.isPlaying);
	}

	static string Rank(int score, int maxChain)
	{
		Play.Game();
		LevelManager.score = score;
		LevelManager.maxChain = maxChain;
		LevelManager.energy = 0;
		Play.Frames(2.1f);
		// Zeroing every timing lets each result step follow at once.
		Play.Get<Result>("Result").timing = new float[5];
		Text text = Play.Get<Text>("ResultText");
		// Sleeps between frames, so the result advances in real time. It gives up after 100 tries,
		// and the rank is then the last character of the text.
		for (int i = 0; i < 100 && !text.text.Contains("Rank"); i++) {
			Thread.Sleep(20);
			Engine.Frame();
		}
		return text.text.Trim().Substring(text.text.Trim().Length - 1);
	}

	[Fact]
	public void ResultRankNeedsBothScoreAndMaxChain()
	{
		Assert.Equal("S", Rank(150000, 30));
		// The same score drops from S to A when maxChain is one short.
		Assert.Equal("A", Rank(150000, 29));
		Assert.Equal("B", Rank(99999, 15));
		Assert.Equal("C", Rank(50000, 9));
		Assert.Equal("D", Rank(10000, 4));
	}

	[Fact]
	public void HoopChecksItsShaderAndResetsTheChainOnceWhenItExpires()
	{
		Play.Game();
		GameObject prefab = Play.Get<HoopGenerator>("HoopGenerator").hoop;
		// The first hoop exists after 3.1 seconds. Its chain is still intact 4.6 seconds later and
		// cleared by 4.9 seconds.
		Play.Frames(3.1f);
		GameObject hoop = Play.All("Hoop(Clone)")[0];
		LevelManager.chain = 3;
		Play.Frames(4.6f);
		Assert.Equal(3, LevelManager.chain);
		Play.Frames(0.3f);
		Assert.Equal(0, LevelManager.chain);
		Assert.False(hoop.GetComponent<Collider>());
		LevelManager.chain = 2;
		// Its collider is gone, so a new chain survives further frames.
		Play.Frames(0.5f);
		Assert.Equal(2, LevelManager.chain);
		prefab.renderer.material = new Material("Standard");
		string log = Play.Log(() => {
			// Spawned high up, away from the player, only to check the shader warning.
			Play.Spawn(prefab, new Vector3(0, 1000, 0));
			Engine.Frame();
		});
		Assert.Contains("Use 'Particles/Alpha Blended' shader.", log);
	}

	[Fact]
	public void ScenesWithoutAGameManagerSayItAndTheGameStillRuns()
	{
		string log = Play.Log(() => Play.Game());
		Assert.Contains("'GameManager' is not exits.", log);
		// Even without a GameManager, the opening releases its cut and energy starts at
		// startEnergy.
		Assert.False(LevelManager.cut);
		Assert.Equal(LevelManager.startEnergy, LevelManager.energy);
		Play.Start("Title");
		Play.Find("GameManager").SetActive(false);
		log = Play.Log(() => Engine.Frame());
		Assert.Contains("Not exit 'GameManager'.", log);
	}

	[Fact]
	public void ResultCountsTheScoreUpButShowsItAtOnceBelowAThousand()
	{
		foreach (int score in new[] { 50000, 500 }) {
			Play.Game();
			LevelManager.score = score;
			LevelManager.energy = 0;
			Play.Frames(2.1f);
			// The first step waits one second and the rest wait nine. After 300 milliseconds only
			// the counting step runs.
			Play.Get<Result>("Result").timing = new float[] { 1, 9, 9, 9, 9 };
			Engine.Frame();
			Thread.Sleep(300);
			Engine.Frame();
			int shown = int.Parse(Play.Get<Text>("ResultText").text.Split(':')[1]);
			if (score < 1000) Assert.Equal(score, shown);
			else Assert.InRange(shown, 1, score - 1);
		}
	}

	[Fact]
	public void GeneratorAndShipsTurnAwayFromObstaclesAheadAndBalloonsPushApart()
	{
		Play.Game();
		Transform generator = Play.Find("HoopGenerator").transform;
		GameObject balloon = Play.Get<Spawner>("Spawner").balloon;
		// A balloon 100 ahead of the generator and 10 to its right makes it turn left.
		Play.Spawn(balloon, generator.position + new Vector3(10, 0, 100));
		GameObject ship = Play.Spawn(Play.Get<Spawner>("Spawner").battleShip, new Vector3(0, 0, 5000));
		// A ship heads along -forward and keeps that heading when new.
		Play.Spawn(balloon, ship.transform.position + new Vector3(-20, 0, -200));
		// Two balloons only 30 apart have to end more than 31 apart.
		Transform a = Play.Spawn(balloon, new Vector3(0, -500, 0)).transform, b = Play.Spawn(balloon, new Vector3(30, -500, 0)).transform;
		Play.Frames(1);
		Assert.True(generator.forward.x < -0.01f);
		Assert.True(ship.transform.forward.x < -0.01f);
		Assert.True(ship.transform.forward.z > 0.99f);
		Assert.True((a.position - b.position).magnitude > 31);
	}
}
