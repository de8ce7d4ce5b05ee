using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class EndlessJobTests
{
	public EndlessJobTests()
	{
		// Every test starts from an empty save and the same Random seed, so the boards and draws
		// repeat from run to run.
		Play.FreshSave();
		UnityEngine.Random.InitState(7);
	}

	/// <summary>
	/// Opens the endless mode from the menu and waits 60 frames for the board before the first
	/// look.
	/// </summary>
	const string Start = Play.ToMenu + "click eventLevel2\nwait 60\nlook\n";
	/// <summary>
	/// Holds fast-forward for 2400 frames so the clock runs out, then clicks through to the
	/// game-over result.
	/// </summary>
	const string TimeUp = "press speedUp\nwait 2400\nrelease speedUp\nclick eventButtonClick\nwait 100\nlook\n";

	/// <summary>
	/// Commas are stripped, and the appended "0" keeps an empty capture parseable before the
	/// division undoes it: "5,800" becomes 58000 and then 5800, and no match gives "0" and then 0.
	/// </summary>
	static int Score(string look) => int.Parse(Regex.Match(look, "score \"([0-9,]*)\"").Groups[1].Value.Replace(",", "") + "0") / 10;

	/// <summary>
	/// Counts only the flowers below bgRoot. A single-digit " xN" suffix counts as N and a bare
	/// entry as 1, so "[bg_flower] x3" adds 3.
	/// </summary>
	static int Flowers(string look) => Regex.Matches(look.Substring(look.IndexOf("bgRoot")), @"\[bg_flower\]( x(\d))?")
		.Sum(m => m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 1);

	[Fact]
	public void EndlessBoardLeadsToTheNextLevelScoredByLevel()
	{
		var start = Play.Looks(Play.Run(Play.ToMenu + "click eventLevel2\nwait 3\nlook\nwait 56\nlook\n"));
		Assert.Contains("bgm bgmMenu volume 0.5", start[0]);
		var first = start[1];
		Assert.Contains("scene SceneGame", first);
		Assert.Contains("strLevel \"LEVEL\"", first);
		Assert.Contains("strStageNum \"1\"", first);
		Assert.Contains("pUIStart", first);
		var looks = Play.Looks(Play.More(Endless.Solve(false) + "wait 300\n" + string.Concat(Enumerable.Repeat("wait 20\nlook\n", 70))));
		int clear = System.Array.FindIndex(looks, l => l.Contains("pUIStageClear"));
		int next = System.Array.FindIndex(looks, l => l.Contains("strStageNum \"2\""));
		Assert.True(clear > 0 && next > clear);
		// Clearing the first endless board adds exactly 10000 between the clear panel and the next
		// level.
		Assert.Equal(Score(looks[clear]) + 10000, Score(looks[next]));
		// This is the first score after the next level appears that rises above its start value.
		// That rise must come in whole steps of 200.
		int walked = looks.Skip(next).Select(Score).First(s => s > Score(looks[next]));
		Assert.Equal(0, (walked - Score(looks[next])) % 200);
		Assert.Equal(6, Flowers(looks.Last()));
		var menu = Play.Looks(Play.More("click pUIGame/eventButton\nwait 100\nlook\n"))[0];
		Assert.Contains("scene SceneMenu", menu);
	}

	[Fact]
	public void GameOverShowsTheResultRanksItAndShares()
	{
		Play.Run(Start);
		string o = Play.More(Endless.Solve(false) + "wait 1300\n" + TimeUp + "click eventButtonTwi\nclick eventButtonOK\nwait 100\n" +
			"click eventButton1\nwait 60\nlook\n");
		var looks = Play.Looks(o);
		Assert.Contains("strStage \"2\"\n        strStageBonus \"20,000\"", looks[0]);
		Assert.Contains("newRecord", looks[0]);
		// The label is renamed to score so that Score's pattern reads this field.
		int total = Score(Regex.Match(looks[0], "strTotalScore \"[0-9,]*\"").Value.Replace("strTotalScore", "score"));
		// Level 2 carries a stage bonus of 20000, and the total is the run score plus that bonus.
		Assert.Equal(Score(Regex.Match(looks[0], "strScore \"[0-9,]*\"").Value.Replace("strScore", "score")) + 20000, total);
		Assert.Contains("OpenURL http://twitter.com/intent/tweet?text=", o);
		Assert.Contains($"line0\n        rank \"1\"\n        level \"2\"\n        score \"{total:#,0}\"", looks[1]);
		Assert.Contains($"line0\n        rank \"1\"\n        level \"2\"\n        score \"{total:#,0}\"",
			Play.Looks(Play.Run(Play.ToMenu + "click eventButton1\nwait 60\nlook\n"))[0]);
	}

	[Fact]
	public void RetryStartsANewRunAndEveryThirdGameOverShowsAPopup()
	{
		string retry = "click eventButtonRetry\nwait 100\n";
		string o = Play.Run(Start + TimeUp + retry + TimeUp + retry + TimeUp + retry + "look\n");
		var ads = o.Split('\n').Where(l => l.StartsWith("ad: ") && !l.Contains("banner")).ToList();
		Assert.Equal(new[] { "ad: movie reward shown (Adfurikun)" }, ads);
		// Three game-over clicks come before the popup, so the popup belongs to the third game
		// over.
		Assert.Equal(3, o.Substring(0, o.IndexOf(ads[0])).Split("> click eventButtonClick").Length - 1);
		var last = Play.Looks(o).Last();
		Assert.Contains("strTime \"60\"", last);
		Assert.Contains("pUIStart", last);
	}

	[Fact]
	public void AnAnimalAppearsInEndlessModeAndCatchingItAddsItsSeconds()
	{
		Seed.Save(",\"flagData\":\"{\\\"data\\\":[1022]}\"");
		UnityEngine.Random.InitState(9);
		Assert.Contains("pAnimal9", Play.Looks(Play.Run(Start))[0]);
		var looks = Play.Looks(Play.More(Endless.Solve(true) + string.Concat(Enumerable.Repeat("wait 10\nlook\n", 150))));
		int at = System.Array.FindIndex(looks, l => l.Contains("pEffTime"));
		Assert.Contains("pAnimal9 [animal9_laugh]", looks[at]);
		int before = int.Parse(Regex.Match(looks[at - 1], "strTime \"([0-9]+)\"").Groups[1].Value);
		int after = int.Parse(Regex.Match(looks[at], "strTime \"([0-9]+)\"").Groups[1].Value);
		// A range is used because the clock may tick in the same frame as the catch, so 29 seconds
		// are accepted as well as 30.
		Assert.InRange(after - before, 29, 30);
	}

	/// <summary>
	/// Every draw comes from just under 1, which puts each random pick at the top of its range.
	/// </summary>
	class Top : System.Random { protected override double Sample() => 1 - 1e-9; }

	[Fact]
	public void EndlessStartsWhenEveryRandomDrawIsTheTop()
	{
		Seed.Save(",\"flagData\":\"{\\\"data\\\":[1022]}\"");
		// Swaps the private static rnd field, so every draw in this test comes from Top.
		typeof(UnityEngine.Random).GetField("rnd", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, new Top());
		try
		{
			var look = Play.Looks(Play.Run(Start))[0];
			Assert.Contains("pAnimal", look);
			Assert.Contains("pItem", look);
			Assert.Empty(UnityEngine.Engine.Errors);
		}
		finally { UnityEngine.Random.InitState(7); }
	}
}
