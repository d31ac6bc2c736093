/*
 * Plays whole runs to check achievement progress, the save-me offer, the end-of-run menus and the
 * merge of cloud data with local progress. State is set up before StartGame so the run reads it.
 * Results are read from scene texts, stored prefs and cloud values. RulesTests also uses MarkDone
 * and Text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using A = Constants.Achivements;
using S = Constants.SubAchivements;

public class ProgressTests : GameTest
{
	/// <summary>
	/// Marks the steps with values 0 to steps-1 by casting each index to a step, so steps 3 marks
	/// the first three steps.
	/// </summary>
	internal static void MarkDone(A tier, int steps)
	{
		for (int i = 0; i < steps; i++) {
			Constants.SetAchivementDone(tier, (S)i, true);
		}
	}

	internal static string Text(string name)
	{
		return Host.Find(name).GetComponent<tk2dTextMesh>().text;
	}

	/// <summary>
	/// Stored diamond count; PlayerPrefs.GetInt gives 0 when the key is absent.
	/// </summary>
	static int Diamonds => PlayerPrefs.GetInt(DiamondsCtrl.DIAMONDS);

	/// <summary>Flaps, lets the run's own countdown end it, and opens the end menu.</summary>
	static void EndRun(bool toEndMenu = true)
	{
		Host.Hold(2);
		// With toEndMenu false the run is left at the dead-bird screen, where the save offer
		// shows.
		Main.TimeLeftMs = 1;
		Host.Wait(2);
		if (toEndMenu) {
			Assert.True(Host.Tap("BtnFinishGame"));
			Host.Wait(1);
		}
	}

	[Fact]
	public void AchivementStepsCompleteInOrderAndFinishTheTier()
	{
		MarkDone(A.ACHIVEMENT_5, 3);
		StartGame();
		Host.Wait(1);
		Assert.Equal("Take energy pill", Text("AchivementText"));

		// Points alone cannot finish the last step while the pill step before it is still open.
		Main.AddPoints(400, new Vector3());
		Host.Wait(1);
		Assert.False(Constants.IsAchivementDone(A.ACHIVEMENT_5, S.SUB_ACHIVEMENT_5));

		CookiesController cookies = Host.Find("CookiesController").GetComponent<CookiesController>();
		// The pill is spawned at the bird's position so the bird meets it over the next frames.
		Spawn(cookies.ecstasyPill, Bird.transform.position.x, Bird.transform.position.y);
		Host.Wait(3);
		Assert.True(Constants.IsAchivementDone(A.ACHIVEMENT_5, S.SUB_ACHIVEMENT_4));
		Assert.False(Constants.IsAchivementDone(A.ACHIVEMENT_5, S.SUB_ACHIVEMENT_5));
		Assert.Equal(Constants.NONE, Constants.GetJustFinishedAchivement());

		// The earlier 400 points did not count, so points scored after the pill step are what
		// complete the tier.
		Main.AddPoints(400, new Vector3());
		Host.Wait(3);
		Assert.True(Constants.IsAchivementDone(A.ACHIVEMENT_5, S.SUB_ACHIVEMENT_5));
		Assert.Equal((int)A.ACHIVEMENT_5, Constants.GetJustFinishedAchivement());
		Assert.Equal("Achivement completed!", Text("AchivementText"));
		MatchCollection sent = Regex.Matches(Output, "achievement YOUR_ACHIEVEMENT_ID_5: (\\d+) steps");
		// Progress is expected to be sent twice, first with 1 step and then with 2.
		Assert.Equal("1,2", string.Join(",", sent.Select(m => m.Groups[1].Value)));
	}

	[Fact]
	public void SaveMeSpendsADiamondOrOpensTheBuyMenu()
	{
		StartGame();
		EndRun(false);
		Assert.True(Bird.isDead);
		// With no diamonds the save button leads to the buy menu instead of reviving the bird.
		Assert.True(Host.Tap("BtnSaveMe"));
		Host.Wait(1);
		Assert.Null(Host.Find("BtnSaveMe"));
		Assert.True(Host.Tap("BuyButton"));
		Assert.Contains("billing: diamonds_100000 was not bought", Output);
		Assert.Equal(0, Diamonds);

		// Back closes only the buy menu. Once a diamond is added, the next save tap spends it and
		// revives the bird, which then climbs while held.
		Host.Back();
		Host.Wait(1);
		Assert.Null(Host.Find("BuyButton"));
		Main.GetComponent<DiamondsCtrl>().AddDiamonds(1);
		Assert.True(Host.Tap("BtnSaveMe"));
		Assert.Equal(0, Diamonds);
		Assert.False(Bird.isDead);
		float y = Bird.transform.position.y;
		Host.Hold(3);
		Assert.True(Bird.transform.position.y > y);
		Assert.True(Main.TimeLeftMs < MainController.START_TIME_MS);
		Assert.Null(Host.Find("MenuSave"));
	}

	[Fact]
	public void EndMenuShowsScoresRewardsAndLeads()
	{
		Constants.SetHighscore(500);
		StartGame();
		// 100 is below the stored 500, so no highscore menu appears.
		Main.points = 100;
		EndRun();
		Assert.Equal("Score:\n100", Text("TxtScore"));
		Assert.Equal("Highscore:\n500", Text("TxtHighscore"));
		Assert.Null(Host.Find("MenuHighscore"));
		Assert.True(Host.Tap("BtnRepeatGame"));
		Host.Wait(1);

		Assert.Equal(0, Main.points);
		// 700 beats 500, so the highscore menu opens and shows a reward of 1 diamond.
		Main.points = 700;
		EndRun();
		Assert.NotNull(Host.Find("MenuHighscore"));
		Assert.Equal("1", Text("TxtDiamonds"));
		Assert.Equal("Highscore:\n700", Text("TxtHighscore"));
		Host.Back();
		Assert.Null(Host.Find("MenuHighscore"));
		Assert.True(Host.Tap("BtnMenuGame"));
		Assert.NotNull(Host.Find("BtnPlay"));

		MarkDone(A.ACHIVEMENT_5, 4);
		StartGame();
		Main.AddPoints(400, new Vector3());
		EndRun();
		Assert.Null(Host.Find("MenuHighscore"));
		Assert.Equal("achivement_5", Host.Find("Achivement").GetComponent<tk2dSprite>().CurrentSpriteName);
		Assert.Equal("3", Text("TxtDiamonds"));
		// Positions 0 to 4 of the coded cloud string belong to ACHIVEMENT_5, so finishing that
		// tier sets the first five characters.
		Assert.Equal("11111".PadRight(25, '0'), NerdGPG.Instance().loadFromCloud(Constants.CLOUD_ACHIVEMENTS));
		Assert.Equal(Constants.NONE, Constants.GetJustFinishedAchivement());
		Assert.True(Host.Tap("BtnOk"));
		Assert.Null(Host.Find("MenuAchivement"));
		Host.Back();
		Assert.NotNull(Host.Find("BtnPlay"));
	}

	[Fact]
	public void CloudHighscoreAndAchivementsAreTakenLocally()
	{
		NerdGPG.Instance().saveToCloud(Constants.CLOUD_HIGHSCORE, "9000");
		// The cloud string sets position 5, which is step 1 of ACHIVEMENT_4, and position 24,
		// which is step 5 of ACHIVEMENT_1, as the asserts below confirm.
		NerdGPG.Instance().saveToCloud(Constants.CLOUD_ACHIVEMENTS, "0000010000" + new string('0', 14) + "1");
		MarkDone(A.ACHIVEMENT_5, 4);
		StartGame();
		Main.AddPoints(400, new Vector3());
		EndRun();

		Assert.Equal(9000, Constants.GetHighscore());
		Assert.Equal("Highscore:\n9000", Text("TxtHighscore"));
		Assert.True(Constants.IsAchivementDone(A.ACHIVEMENT_4, S.SUB_ACHIVEMENT_1));
		Assert.True(Constants.IsAchivementDone(A.ACHIVEMENT_1, S.SUB_ACHIVEMENT_5));
		// The saved string merges both sources: the five local characters of ACHIVEMENT_5 plus the
		// two from the cloud.
		Assert.Equal("1111110000" + new string('0', 14) + "1", NerdGPG.Instance().loadFromCloud(Constants.CLOUD_ACHIVEMENTS));

		Assert.True(Host.Tap("BtnOk"));
		Assert.True(Host.Tap("BtnRepeatGame"));
		Host.Wait(1);
		// Step 1 of ACHIVEMENT_4 came from the cloud, so the shown goal is that tier's next step.
		Assert.Equal("Perform backflip", Text("AchivementText"));
	}
}
