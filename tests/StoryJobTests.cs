/*
 * Plays story mode end to end through the host. Each test builds a command script, runs it with
 * Play.Run, cuts the printed output into looks and checks texts in them. xUnit makes a new
 * instance for each test, so the constructor gives every test an empty prefs file, and Seed.Save
 * opens later stages where a test needs them. A further Run boots again on the same file, so what
 * one run saved shows in the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryJobTests
{
	public StoryJobTests() => Play.FreshSave();

	[Fact]
	public void ClearingStageOneShowsTheResultAndOpensStageTwo()
	{
		// Solve(1) slides the chips into a path during the countdown, and the 900 frames let the
		// run reach the result screen. The total adds up as 5,800 score + 10,000 time bonus for 50
		// seconds left + 10,000 move bonus for 2 moves = 25,800.
		string o = Play.Run(Play.Solve(1) + "wait 900\nlook\nclick buttonNext\nwait 100\nlook\n");
		var looks = Play.Looks(o);
		Assert.Contains("score \"5,800\"", looks[0]);
		Assert.Contains("strStage \"ステージ1\"", looks[0]);
		Assert.Contains("strClearTime \"50\"\n        strTimeBonus \"10,000\"\n        strMoveCount \"2\"\n        strMoveBonus \"10,000\"\n        strTotalScore \"25,800\"", looks[0]);
		Assert.Contains("star2 [star]", looks[0]);
		Assert.Contains("newRecord", looks[0]);
		Assert.Contains("strStageNum \"2\"", looks[1]);
		Assert.Contains("pUIStart", looks[1]);
		// Booting again on the same prefs file shows the stage select as the clear saved it: 3
		// stars for stage 1, stage 2 open and stage 3 still disabled.
		var select = Play.Looks(Play.Run(Play.ToMenu + "click eventLevel1\nwait 60\nlook\n"))[0];
		Assert.Contains("serStarTotal \"3\"", select);
		Assert.Contains("eventSelButton00\n          label \"1\"\n          star0 [star]\n          star1 [star]\n          star2 [star]", select);
		Assert.Contains("eventSelButton01\n          label \"2\"\n", select);
		Assert.Contains("eventSelButton02 (disabled)", select);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseResumeFastForwardRetryAndQuit()
	{
		// After 240 frames the clock reads 58. 120 frames in pause leave both time and score
		// unchanged, and 60 frames with speedUp held take the clock on to 56. Retry restarts at 60
		// with the start panel, and ending from pause goes back to the menu.
		var looks = Play.Looks(Play.Run(Play.Stage(1) + "wait 240\nlook\nclick eventPausePress\nwait 120\nlook\n" +
			"click eventPauseReturnGame\npress speedUp\nwait 60\nrelease speedUp\nlook\nclick eventPausePress\nclick eventPauseRetryGame\nwait 60\nlook\n" +
			"click eventPausePress\nclick eventPauseEndGame\nwait 60\nlook\n"));
		Assert.Contains("strTime \"58\"", looks[0]);
		Assert.Contains("score \"100\"", looks[0]);
		Assert.Contains("eventPauseReturnGame", looks[1]);
		Assert.Contains("strTime \"58\"", looks[1]);
		Assert.Contains("score \"100\"", looks[1]);
		Assert.Contains("strTime \"56\"", looks[2]);
		Assert.Contains("strTime \"60\"", looks[3]);
		Assert.Contains("pUIStart", looks[3]);
		Assert.Contains("scene SceneMenu", looks[4]);
		// Pausing and fast-forward must leave the time scale at 1 once the run has been quit.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void FallAndTimeUpEndTheRunAndEveryThirdGameOverShowsAPopup()
	{
		// One slide of cell 1 into the gap makes the rabbit fall on stage 1, and the 800 frames
		// let the fall play out.
		var fall = Solver.Commands(Solver.Stage(1), new System.Collections.Generic.List<int> { 1 }) + "wait 800\n";
		var retry = "click eventButtonClick\nwait 100\nclick eventButtonRetry\nwait 100\n";
		// The script has six falls with a retry after each of the first five, then a seventh run
		// held on speedUp until the clock runs out, for seven game overs in all.
		string o = Play.Run(Play.Stage(1) + fall + "look\n" + retry + fall + retry + fall + retry + fall + retry + fall + retry + fall +
			"click eventButtonClick\nwait 100\nclick eventButtonRetry\nwait 100\npress speedUp\nwait 2000\nrelease speedUp\nwait 100\nlook\n" +
			"click eventButtonClick\nwait 100\nlook\nclick eventButtonEnd\nwait 60\nlook\n");
		var looks = Play.Looks(o);
		Assert.Contains("fall [fall]", looks[0]);
		Assert.Contains("timeup [timeup]", looks[1]);
		Assert.Contains("strTime \"0\"", looks[1]);
		Assert.Contains("eventButtonRetry", looks[2]);
		Assert.Contains("scene SceneMenu", looks[3]);
		// Banner lines are left out, so only the two popups count: the third and the sixth game
		// over each show one, and the seventh does not.
		var ads = o.Split('\n').Where(l => l.StartsWith("ad: ") && !l.Contains("banner")).ToList();
		Assert.Equal(new[] { "ad: movie reward shown (Adfurikun)", "ad: interstitial shown (AdMob)" }, ads);
		// Counting the retry clicks before the first popup ties it to a game over: two retries
		// mean it came on the third.
		Assert.Equal(2, o.Substring(0, o.IndexOf(ads[0])).Split("> click eventButtonRetry").Length - 1);
	}

	[Fact]
	public void AnimalOnStageFiveIsRecordedWhenTheStageIsCleared()
	{
		// State index 4 is stage 5, so this seed opens it.
		Seed.Save(",\"normal state4\":1");
		var looks = Play.Looks(Play.Run(Play.Stage(5) + "look\n"));
		Assert.Contains("pAnimal1", looks[0]);
		// Passing true routes the path through the chip with the item, so the rabbit meets the
		// animal before the goal.
		looks = Play.Looks(Play.Run(Play.Solve(5, true) + "wait 900\nlook\nclick pUIResultAnimal/eventButton\nwait 100\nlook\n"));
		Assert.Contains("strName \"アンゴラウサギ\"", looks[0]);
		Assert.Contains("score \"5,800\"", looks[0]);
		Assert.Contains("strStage \"ステージ5\"", looks[1]);
		looks = Play.Looks(Play.Run(Play.ToMenu + "click eventButton0\nwait 60\nlook\n"));
		Assert.Contains("labelPar \"11%\"", looks[0]);
		Assert.Contains("eventAnimal1 [animal1]", looks[0]);
	}

	[Fact]
	public void AnimalCaughtOnAFailedRunIsNotRecorded()
	{
		Seed.Save(",\"normal state4\":1");
		// The look comes 610 frames in, after the animal is caught but before any clear screen;
		// quitting from pause then leaves the collection at 0%.
		var looks = Play.Looks(Play.Run(Play.Solve(5, true) + "wait 610\nlook\nclick eventPausePress\nclick eventPauseEndGame\nwait 60\n" +
			"click eventButton0\nwait 60\nlook\n"));
		Assert.Contains("pEffAnimal", looks[0]);
		Assert.DoesNotContain("pUIStageClearNormal", looks[0]);
		Assert.Contains("labelPar \"0%\"", looks[1]);
	}

	[Fact]
	public void ClearingStageThirtySixPlaysTheEndingThenTheMenu()
	{
		Seed.Save(",\"normal state35\":1");
		// After the last stage's result, buttonNext leads into the ending.
		string clear = Play.Solve(36) + "wait 1200\nclick buttonNext\nwait 200\nlook\n";
		var looks = Play.Looks(Play.Run(clear + "click eventBtn\nwait 100\nlook\n"));
		Assert.Contains("pEnding", looks[0]);
		Assert.Contains("bgm bgmEnding", looks[0]);
		Assert.Contains("scene SceneMenu", looks[1]);
		// Without a click the ending still shows 2900 frames on, and 200 frames later the game is
		// back at the menu on its own.
		looks = Play.Looks(Play.Run(clear + "wait 2900\nlook\nwait 200\nlook\n"));
		Assert.Contains("pEnding", looks[1]);
		Assert.Contains("scene SceneMenu", looks[2]);
	}
}
