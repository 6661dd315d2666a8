using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void AddScoreCountsTheChainUpToTenAndRaisesOneLevelPerCall()
	{
		Play.Start("Title");
		LevelManager.lv = 2;
		LevelManager.chain = 11;
		LevelManager.addScore();
		Assert.Equal(2000, LevelManager.score);
		Assert.Equal(12, LevelManager.maxChain);

		LevelManager.lv = 1;
		LevelManager.score = 100000;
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
		LevelManager.addEnergy(-50);
		Assert.Equal(150, LevelManager.energy);
	}
}
