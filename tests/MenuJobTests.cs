using System.Linq;
using UnityEngine;
using Xunit;

public class MenuJobTests
{
	public MenuJobTests() => Play.FreshSave();

	[Fact]
	public void StartShowsLogoTitleThenMenuWithTheBanner()
	{
		// 30 frames shows the logo. After 300 more the title waits for a click.
		string o = Play.Run("wait 30\nlook\nwait 300\nlook\nclick eventClick\nwait 120\nlook\n");
		var looks = Play.Looks(o);
		Assert.Contains("pUITitleLogo", looks[0]);
		Assert.Contains("eventClick", looks[1]);
		Assert.Contains("bgm bgmTitle volume 1", looks[1]);
		Assert.Contains("scene SceneMenu", looks[2]);
		Assert.Contains("eventLevel1", looks[2]);
		Assert.Contains("ad: banner shown\n> look", o);
		// Moving to the menu hides the banner and shows it again within the 120-frame wait.
		Assert.Contains("> wait 120\nad: banner hidden\nad: banner shown\n", o);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StageSelectPagesLocksAndReturns()
	{
		string o = Play.Run(Play.ToMenu + "click eventLevel1\nwait 60\nlook\nclick eventArrowR\nwait 60\nlook\n" +
			"drag drag 80 0\nwait 60\nlook\nclick eventSelButton01\nclick eventButton\nwait 60\nlook\n");
		var looks = Play.Looks(o);
		Assert.Contains("labelPage \"1/3\"", looks[0]);
		Assert.Contains("serStarTotal \"0\"", looks[0]);
		Assert.Contains("eventSelButton00\n          label \"1\"", looks[0]);
		// A locked stage is disabled and shows a lock.
		Assert.Contains("eventSelButton01 (disabled)\n          label \"2\"\n          lock", looks[0]);
		// The first page has no left arrow.
		Assert.DoesNotContain("eventArrowL", looks[0]);
		Assert.Contains("labelPage \"2/3\"", looks[1]);
		// Page 2 starts at stage 13.
		Assert.Contains("label \"13\"", looks[1]);
		// Dragging right by 80 goes back one page.
		Assert.Contains("labelPage \"1/3\"", looks[2]);
		// The click on the locked button is refused, so the eventButton click that follows returns
		// to the menu.
		Assert.Contains("refused: eventSelButton01 is disabled", o);
		Assert.Contains("eventLevel1", looks[3]);
		Assert.DoesNotContain("gpStageSel", looks[3]);
	}

	[Fact]
	public void RankingShowsTenLinesAndCloses()
	{
		var looks = Play.Looks(Play.Run(Play.ToMenu + "click eventButton1\nwait 40\nlook\nclick eventPress\nwait 40\nlook\n"));
		for (int i = 0; i < 10; i++) Assert.Contains("line" + i, looks[0]);
		// A fresh save fills all ten ranking rows with level 1 and score 0.
		Assert.Equal(10, looks[0].Split("level \"1\"").Length - 1);
		Assert.Equal(10, looks[0].Split("score \"0\"").Length - 1);
		Assert.DoesNotContain("gpRanking", looks[1]);
	}

	[Fact]
	public void PictureBookListsAnimalsPagesAndZooms()
	{
		var looks = Play.Looks(Play.Run(Play.ToMenu + "click eventButton0\nwait 60\nlook\nclick eventAnimal0\nclick eventAnimalBtn\nwait 60\nlook\n" +
			"click eventAnimalBtn\nwait 40\nlook\nclick gpZukanZoomWind\nwait 40\ndrag drag -80 0\nwait 60\nlook\n" +
			"click eventAnimal8\nclick eventLeft\nwait 60\nlook\nclick eventReturn\nwait 40\nclick eventReturn\nwait 40\nlook\n"));
		Assert.Contains("labelPar \"0%\"", looks[0]);
		Assert.Contains("eventAnimal0 [animal0]", looks[0]);
		// Animal 9 shows as a shadow because it has not been caught.
		Assert.Contains("eventAnimal9 [animalShadow9]", looks[0]);
		Assert.Contains("labelName \"うさっち\"", looks[1]);
		Assert.Contains("labelPage \"1/10\"", looks[1]);
		Assert.DoesNotContain("eventLeft", looks[1]);
		Assert.Contains("gpZukanZoomWind", looks[2]);
		Assert.Contains("[animal0ll]", looks[2]);
		// Clicking the zoom window closes it. Dragging left by 80 then turns to the next page.
		Assert.DoesNotContain("gpZukanZoomWind", looks[3]);
		Assert.Contains("labelPage \"2/10\"", looks[3]);
		// The animal on page 2 has not been caught, so its picture is a shadow.
		Assert.Contains("spr [animalShadow1]", looks[3]);
		Assert.Contains("labelPage \"1/10\"", looks[4]);
		Assert.DoesNotContain("gpZukan", looks[5]);
	}

	[Fact]
	public void HowToPlayTurnsFivePagesAndCloses()
	{
		var looks = Play.Looks(Play.Run(Play.ToMenu + "click eventButton2\nwait 40\nlook\ndrag drag -80 0\nwait 60\nlook\n" +
			"click eventArrowR\nwait 60\nclick eventArrowR\nwait 60\nclick eventArrowR\nwait 60\nlook\nclick eventArrowL\nwait 60\nlook\n" +
			"click eventPress\nwait 40\nlook\n"));
		Assert.Contains("labelPage \"1/5\"", looks[0]);
		Assert.DoesNotContain("eventArrowL", looks[0]);
		Assert.Contains("labelPage \"2/5\"", looks[1]);
		Assert.Contains("labelPage \"5/5\"", looks[2]);
		Assert.DoesNotContain("eventArrowR", looks[2]);
		Assert.Contains("labelPage \"4/5\"", looks[3]);
		Assert.DoesNotContain("gpPlayManu", looks[4]);
	}

	[Fact]
	public void SettingsSwitchSoundsAndSurviveARestart()
	{
		var looks = Play.Looks(Play.Run(Play.ToMenu + "click eventButton3\nwait 40\ndrag thumbSE -60 0\ndrag thumbBGM -60 0\nlook\n" +
			"click eventPress\nwait 40\nlook\n"));
		// Dragging a thumb 60 to the left turns that sound off.
		Assert.Contains("thumbSE\n        label \"OFF\"", looks[0]);
		Assert.Contains("bgm bgmMenu volume 0", looks[0]);
		// With SE off, the next sound effect plays at volume 0.
		Assert.Contains("se se_maoudamashii_system07 volume 0", looks[1]);
		// Run starts again from boot, so these checks show the sound settings were loaded from the
		// save.
		looks = Play.Looks(Play.Run(Play.ToMenu + "look\nclick eventButton3\nwait 40\ndrag thumbSE 60 0\nlook\n"));
		Assert.Contains("bgm bgmMenu volume 0", looks[0]);
		Assert.Contains("se se_maoudamashii_onepoint09 volume 0", looks[0]);
		Assert.Contains("thumbSE\n        label \"ON\"", looks[1]);
		Assert.Contains("thumbBGM\n        label \"OFF\"", looks[1]);
	}

	[Fact]
	public void DataResetAsksDeletesOnOkAndKeepsOnCancel()
	{
		Play.Run(Play.ToMenu + "click eventButton3\nwait 40\ndrag thumbBGM -60 0\n");
		string o = Play.Run(Play.ToMenu + "click eventButton3\nwait 40\nclick eventDataReset\nwait 40\nlook\nclick eventButtnCancel\nwait 40\n");
		Assert.Contains("データを消去しますか？", Play.Looks(o)[0]);
		// Cancel keeps the saved BGM volume at 0 under the key ValumeBGM.
		Assert.Equal(0f, PlayerPrefs.GetFloat("ValumeBGM", 1f));
		o = Play.Run(Play.ToMenu + "click eventButton3\nwait 40\nclick eventDataReset\nwait 40\nclick eventButtonOK\nwait 40\nlook\n" +
			"click eventButtonOK\nwait 40\n");
		Assert.Contains("データを消去しました", Play.Looks(o)[0]);
		// OK empties the "play" key, and after a restart the BGM is back at volume 1.
		Assert.Equal("", PlayerPrefs.GetString("play"));
		Assert.Contains("bgm bgmMenu volume 1", Play.Looks(Play.Run(Play.ToMenu + "look\n"))[0]);
	}

	[Fact]
	public void ShareOpensTheUrlOncePerThreeSeconds()
	{
		string o = Play.Run(Play.ToMenu + "click eventTweet\nclick eventTweet\nwait 200\nclick eventTweet\n");
		var urls = o.Split('\n').Where(l => l.StartsWith("OpenURL http://twitter.com/intent/tweet?text=")).ToList();
		// The second click, made right after the first, opens nothing. Only the first and third
		// open the URL.
		Assert.Equal(2, urls.Count);
		// The hashtag is matched in its percent-encoded form.
		Assert.Contains("%23%E3%81%86%E3%81%95%E3%81%BE%E3%81%A3%E3%81%B7", urls[0]);
		// No output line appears between the second click and the wait, which confirms that click
		// did nothing.
		Assert.Contains("> click eventTweet\n> wait 200", o);
	}
}
