/*
 * Checks story rules below the screens. Scoring and stage clearing are called straight on
 * GameMain's private members through Private. Hidden animals and chip sliding are checked through
 * seeded saves and host scripts. Each chip prefab's route is compared with Solver.Exit, so the
 * solver and the game agree on how every chip turns the rabbit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryRuleTests
{
	public StoryRuleTests() => Play.FreshSave();

	/// <summary>
	/// Boots the game and runs two frames before looking up the GameMain that the boot scene holds.
	/// </summary>
	static GameMain Booted()
	{
		Engine.Boot("SceneBoot");
		Engine.Frames(2);
		return (GameMain)Object.FindObjectOfType(typeof(GameMain));
	}

	/// <summary>
	/// stageNo is zero-based. ResultNormalCalc also keeps the stage's best result, so a later call
	/// on the same stage is compared against earlier ones.
	/// </summary>
	static RESULTNORMALDATA Result(GameMain gm, int stageNo, int moves, float time, int score)
	{
		Private.Set(gm, "stageNo", stageNo);
		Private.Set(gm, "stageMoveCount", moves);
		Private.Set(gm, "timeNow", time);
		Private.Set(gm, "score_data", score);
		return (RESULTNORMALDATA)Private.Call(gm, "ResultNormalCalc");
	}

	[Fact]
	public void MoveBonusTimeBonusStarsAndBestScore()
	{
		// 2 moves give a 10,000 move bonus and 5 moves give 8,500. 30.9 seconds count as 30 for a
		// 6,000 time bonus, and 0.5 seconds count as 0. The first total is 10,000 + 6,000 + 6,000
		// = 22,000, for three stars and a record. The second is 8,500 + 0 + 1,000 = 9,500, for one
		// star and no record, and the stored best with its three stars stays.
		var gm = Booted();
		var r = Result(gm, 0, 2, 30.9f, 6000);
		Assert.Equal((10000, 30, 6000, 22000, 3, true, 22000), (r.moveBonus, r.clearTime, r.timeBonus, r.totalScore, r.star, r.newRecord, r.bestScore));
		r = Result(gm, 0, 5, 0.5f, 1000);
		Assert.Equal((8500, 0, 9500, 1, false, 22000), (r.moveBonus, r.timeBonus, r.totalScore, r.star, r.newRecord, r.bestScore));
		Assert.Equal(3, gm.ScoreNormalGet()[0].star);
		// At 30 moves the move bonus is 0, so the score alone sets the stars: 16,000 gives two,
		// 12,000 one and 8,000 none.
		Assert.Equal(0, Result(gm, 0, 30, 0f, 16000).moveBonus);
		Assert.Equal(2, Result(gm, 0, 30, 0f, 16000).star);
		Assert.Equal(1, Result(gm, 0, 30, 0f, 12000).star);
		Assert.Equal(0, Result(gm, 0, 30, 0f, 8000).star);
	}

	[Fact]
	public void ClearingTheLastStageOpensNoStagePastTheEnd()
	{
		// Index 35 is the last of 36 stages: clearing it must mark it cleared without opening a
		// stage beyond.
		var gm = Booted();
		Private.Set(gm, "stageNo", 35);
		Private.Call(gm, "ScoreNormalClearSet");
		Assert.Equal(SCORENORMALSTATUS.CLEAR, gm.ScoreNormalGet()[35].status);
	}

	/// <summary>
	/// Fills stages from the first, three stars each, until the total runs out. For example, 98
	/// gives 3 to stages 0 to 31, 2 to stage 32 and 0 to the rest.
	/// </summary>
	static string Stars(int total) =>
		string.Concat(Enumerable.Range(0, 36).Select(i => $",\"normal star{i}\":{System.Math.Clamp(total - 3 * i, 0, 3)}"));

	static string StageStart(int stage, int stars, int flags)
	{
		// The 1-based stage's state key is stage - 1. flagData is a JSON string held inside the
		// save JSON, hence the escaped quotes.
		Seed.Save($",\"normal state{stage - 1}\":1" + Stars(stars) + ",\"flagData\":\"{\\\"data\\\":[" + flags + "]}\"");
		return Play.Looks(Play.Run(Play.Stage(stage) + "look\n"))[0];
	}

	[Fact]
	public void HiddenAnimalsOfStages34And36NeedTheirStarsAndTheOtherAnimals()
	{
		// The stage 34 animal appears from 99 stars. The stage 36 animal needs 108 stars and a
		// flag value of 510, since 254 still hides it.
		Assert.DoesNotContain("pAnimal8", StageStart(34, 98, 0));
		Assert.Contains("pAnimal8", StageStart(34, 99, 0));
		Assert.DoesNotContain("pAnimal9", StageStart(36, 107, 510));
		Assert.DoesNotContain("pAnimal9", StageStart(36, 108, 254));
		Assert.Contains("pAnimal9", StageStart(36, 108, 510));
	}

	[Fact]
	public void OnlyAChipBesideTheGapSlidesNeitherTheGapNorTheRabbitsChip()
	{
		// As the asserts show, the columns sit at x 174, 320 and 466. The four drags go like this:
		// a chip beside the gap slides in; a drag that ends below the chip leaves it in place; a
		// short drag toward the gap still slides it; and the rabbit's start chip at 174,568 stays
		// put even beside the gap.
		var looks = Play.Looks(Play.Run(Play.Stage(1) +
			"down 466 714\nwait 2\nmove 320 714\nwait 2\nup\nwait 10\nlook\n" +
			"down 320 714\nwait 2\nmove 340 714\nwait 2\nmove 320 760\nwait 2\nup\nwait 10\nlook\n" +
			"down 320 714\nwait 2\nmove 372 714\nwait 2\nup\nwait 10\nlook\n" +
			"down 174 714\nwait 2\nmove 320 714\nwait 2\nup\nwait 10\ndown 174 568\nwait 2\nmove 174 714\nwait 2\nup\nwait 10\nlook\n"));
		Assert.Contains("ChipSH [chip_sh] @(320,714)", looks[0]);
		Assert.Contains("ChipSH [chip_sh] @(320,714)", looks[1]);
		Assert.Contains("ChipSH [chip_sh] @(466,714)", looks[2]);
		Assert.Contains("ChipB [chip_blank] @(174,714)", looks[3]);
		Assert.Contains("ChipLLB [chip_llb] @(174,568)", looks[3]);
	}

	[Fact]
	public void EveryChipRoutesTheRabbitThroughItsOwnPoints()
	{
		// The prefab names run in the order of Solver.Exit's rows, so type picks the matching row.
		// A route enters at the entered side's point, passes within 0.3 of the centre and leaves
		// at the exit side's point. An exit of -1 must give RETURN, and the blank chip gives PIT.
		Engine.Reset();
		string[] names = { "SV", "SH", "LLT", "LRT", "LRB", "LLB", "C", "L2L", "L2R", "Rock" };
		for (int type = 0; type < names.Length; type++)
		{
			var chip = ((GameObject)Object.Instantiate(Resources.Load("Chip" + names[type]))).GetComponent<Chip>();
			Transform[] side = { chip.tL, chip.tT, chip.tR, chip.tB };
			for (int enter = 0; enter < 4; enter++)
			{
				var r = chip.RouteGet((ENTER)enter);
				int exit = Solver.Exit[type][enter];
				Assert.Equal(exit < 0 ? ROUTESTATE.RETURN : ROUTESTATE.ROUTE, r.state);
				if (exit < 0) continue;
				Assert.Equal(side[enter].position, r.pos[0]);
				Assert.Equal(side[exit].position, r.pos[2]);
				Assert.True(Vector3.Distance(r.pos[1], chip.tC.position) < 0.3f);
			}
		}
		var gap = ((GameObject)Object.Instantiate(Resources.Load("ChipB"))).GetComponent<Chip>().RouteGet(ENTER.L);
		Assert.Equal(ROUTESTATE.PIT, gap.state);
	}
}
