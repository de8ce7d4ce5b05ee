using UnityEngine;
using Xunit;

public class EndlessRuleTests
{
	public EndlessRuleTests() => Play.FreshSave();

	static GameMain Game() => (GameMain)Object.FindObjectOfType(typeof(GameMain));

	[Fact]
	public void RankingInsertsAtItsPlaceAndShiftsTheRestDown()
	{
		Engine.Boot("SceneBoot");
		Engine.Frames(2);
		var gm = Game();
		var rank = gm.RankingGet();
		// Ten rows with scores 1000 down to 100 in steps of 100, and levels 10 down to 1.
		for (int i = 0; i < 10; i++) rank[i] = new RANKINGDATA { score = 1000 - 100 * i, level = 10 - i };
		// 850 lands between 900 and 800 at index 2. Later rows shift down one place and 100 falls
		// off, so row 9 becomes 200.
		Assert.Equal(2, Private.Call(gm, "ScoreRankSet", 850, 4));
		Assert.Equal((850, 4), (rank[2].score, rank[2].level));
		Assert.Equal((800, 8), (rank[3].score, rank[3].level));
		Assert.Equal(200, rank[9].score);
		// An equal score goes above the existing 900, so the new entry takes index 1.
		Assert.Equal(1, Private.Call(gm, "ScoreRankSet", 900, 5));
		Assert.Equal((900, 5), (rank[1].score, rank[1].level));
		Assert.Equal((900, 9), (rank[2].score, rank[2].level));
		// A score below all ten rows returns 11 and changes nothing. Row 9 stays 300.
		Assert.Equal(11, Private.Call(gm, "ScoreRankSet", 100, 1));
		Assert.Equal(300, rank[9].score);
	}

	[Fact]
	public void LevelBonusTimeCapAndSpeedUpLevels()
	{
		Play.Run(Play.ToMenu + "click eventLevel2\nwait 60\n");
		var gm = Game();
		var usa = (Usa)Object.FindObjectOfType(typeof(Usa));
		Private.Set(gm, "stageNo", 4);
		// The bonus is (stageNo + 1) * 10000, so stageNo 4 gives 50000. At stageNo 120 it is held
		// at 990000.
		Private.Call(gm, "BonusCalc");
		Assert.Equal(50000, Private.Get(gm, "stageBonus"));
		Private.Set(gm, "stageNo", 120);
		Private.Call(gm, "BonusCalc");
		Assert.Equal(990000, Private.Get(gm, "stageBonus"));
		Private.Set(gm, "timeNow", 95f);
		Private.Call(gm, "TimeAdd", 20);
		// Time is capped at 99: 95 + 20 is held at 99.
		Assert.Equal(99f, Private.Get(gm, "timeNow"));
		Private.Set(gm, "stageNo", 5);
		Private.Call(gm, "UsaSpeedUp");
		Assert.Equal(0.8f, (float)Private.Get(usa, "speed"), 4);
		Private.Set(gm, "stageNo", 10);
		Private.Call(gm, "UsaSpeedUp");
		Assert.Equal(0.88f, (float)Private.Get(usa, "speed"), 4);
	}
}
