using System.Reflection;
using UnityEngine;
using Xunit;

public class EndlessRuleTests
{
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	static object Get(object o, string f) => o.GetType().GetField(f, Any).GetValue(o);
	static void Set(object o, string f, object v) => o.GetType().GetField(f, Any).SetValue(o, v);
	static object Call(object o, string m, params object[] a) => o.GetType().GetMethod(m, Any).Invoke(o, a);

	public EndlessRuleTests() => Play.FreshSave();

	static GameMain Game() => (GameMain)Object.FindObjectOfType(typeof(GameMain));

	[Fact]
	public void RankingInsertsAtItsPlaceAndShiftsTheRestDown()
	{
		Engine.Boot("SceneBoot");
		Engine.Frames(2);
		var gm = Game();
		var rank = gm.RankingGet();
		for (int i = 0; i < 10; i++) rank[i] = new RANKINGDATA { score = 1000 - 100 * i, level = 10 - i };
		Assert.Equal(2, Call(gm, "ScoreRankSet", 850, 4));
		Assert.Equal((850, 4), (rank[2].score, rank[2].level));
		Assert.Equal((800, 8), (rank[3].score, rank[3].level));
		Assert.Equal(200, rank[9].score);
		Assert.Equal(1, Call(gm, "ScoreRankSet", 900, 5));
		Assert.Equal((900, 5), (rank[1].score, rank[1].level));
		Assert.Equal((900, 9), (rank[2].score, rank[2].level));
		Assert.Equal(11, Call(gm, "ScoreRankSet", 100, 1));
		Assert.Equal(300, rank[9].score);
	}

	[Fact]
	public void LevelBonusTimeCapAndSpeedUpLevels()
	{
		Play.Run(Play.ToMenu + "click eventLevel2\nwait 60\n");
		var gm = Game();
		var usa = (Usa)Object.FindObjectOfType(typeof(Usa));
		Set(gm, "stageNo", 4);
		Call(gm, "BonusCalc");
		Assert.Equal(50000, Get(gm, "stageBonus"));
		Set(gm, "stageNo", 120);
		Call(gm, "BonusCalc");
		Assert.Equal(990000, Get(gm, "stageBonus"));
		Set(gm, "timeNow", 95f);
		Call(gm, "TimeAdd", 20);
		Assert.Equal(99f, Get(gm, "timeNow"));
		Set(gm, "stageNo", 5);
		Call(gm, "UsaSpeedUp");
		Assert.Equal(0.8f, (float)Get(usa, "speed"), 4);
		Set(gm, "stageNo", 10);
		Call(gm, "UsaSpeedUp");
		Assert.Equal(0.88f, (float)Get(usa, "speed"), 4);
	}
}
