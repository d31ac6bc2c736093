/*
 * Checks single rules of Constants and AchivementsCtrl. These cover how the highscore, sound flag
 * and player id are stored, and how the next tier and step are chosen. They also cover how tiers
 * map to coded-string positions and ids, and when the thousand-points step completes. The last
 * test checks how a touch sliding between buttons is handled.
 */
using UnityEngine;
using Xunit;
using A = Constants.Achivements;
using S = Constants.SubAchivements;

public class RulesTests : GameTest
{
	[Fact]
	public void HighscoreOnlyRises()
	{
		Assert.True(Constants.SetHighscore(300));
		Assert.False(Constants.SetHighscore(200));
		// An equal score is not a new highscore; only a strictly greater one is kept.
		Assert.False(Constants.SetHighscore(300));
		Assert.Equal(300, Constants.GetHighscore());
	}

	[Fact]
	public void SoundDefaultIsStoredOnFirstRead()
	{
		PlayerPrefs.DeleteKey(Constants.SOUND_IS_ON);
		// With the key deleted, the flag reads as on and that default is written back.
		Assert.True(Constants.IsSoundOn());
		Assert.True(PlayerPrefsX.GetBool(Constants.SOUND_IS_ON));
	}

	[Fact]
	public void PlayerIdIgnoresBlankIds()
	{
		// Blank and null ids are ignored, and the earlier value stays.
		Constants.SetPlayerId(" ");
		Assert.Equal("-2", Constants.GetPlayerId());
		Constants.SetPlayerId("p1");
		Constants.SetPlayerId(null);
		Assert.Equal("p1", Constants.GetPlayerId());
	}

	[Fact]
	public void NextTierIsTheFirstUnfinishedOneAndNextStepItsFirstUndone()
	{
		Assert.Equal(A.ACHIVEMENT_5, Constants.GetNextAchivement());
		ProgressTests.MarkDone(A.ACHIVEMENT_5, 5);
		// Step 2 is done out of order, yet the next step is still step 1, the first undone one.
		Constants.SetAchivementDone(A.ACHIVEMENT_4, S.SUB_ACHIVEMENT_2, true);
		Assert.Equal(S.ALL_DONE, Constants.GetNextSubAchivement(A.ACHIVEMENT_5));
		Assert.Equal(A.ACHIVEMENT_4, Constants.GetNextAchivement());
		Assert.Equal(S.SUB_ACHIVEMENT_1, Constants.GetNextSubAchivement(A.ACHIVEMENT_4));
		foreach (A tier in new[] { A.ACHIVEMENT_4, A.ACHIVEMENT_3, A.ACHIVEMENT_2, A.ACHIVEMENT_1 }) {
			ProgressTests.MarkDone(tier, 5);
		}
		Assert.Equal(A.ALL_DONE, Constants.GetNextAchivement());
	}

	[Fact]
	public void CodedTextPositionsMatchTheNumberedTierAndStep()
	{
		for (int n = 0; n < 25; n++) {
			Constants.SetAchivementDone(AchivementsCtrl.GetAchivementByNumber(n), AchivementsCtrl.GetSubAchivementByNumber(n), true);
			// Number n maps to position n, so after setting n the string has n+1 ones padded with
			// zeros to 25.
			Assert.Equal(new string('1', n + 1).PadRight(25, '0'), AchivementsCtrl.GetAchivementsCodedText());
		}
		// Number 25 lies past the last position and maps to ALL_DONE for both tier and step.
		Assert.Equal(A.ALL_DONE, AchivementsCtrl.GetAchivementByNumber(25));
		Assert.Equal(S.ALL_DONE, AchivementsCtrl.GetSubAchivementByNumber(25));
	}

	[Fact]
	public void IdMapsBackToItsTier()
	{
		// The tier enum runs from ACHIVEMENT_5 up to ALL_DONE, so this loop visits every real
		// tier.
		for (A tier = A.ACHIVEMENT_5; tier < A.ALL_DONE; tier++) {
			Assert.Equal(tier, AchivementsCtrl.GetAchivement(AchivementsCtrl.GetAchivementId(tier)));
		}
		Assert.Equal(A.ALL_DONE, AchivementsCtrl.GetAchivement("unknown"));
	}

	[Fact]
	public void LeftValueIsClampedAndRounded()
	{
		StartGame();
		AchivementsCtrl achivements = AchivementsCtrl.Instance;

		// 20 minus 7.456 is 12.544, which rounds to 12.54. 3 minus 5 is clamped to 0. With false,
		// the first value comes back unchanged.
		Assert.Equal(12.54, achivements.GetLeftValue(20, 7.456, true));
		Assert.Equal(0, achivements.GetLeftValue(3, 5, true));
		Assert.Equal(20, achivements.GetLeftValue(20, 7.456, false));
	}

	[Fact]
	public void ThousandPointsGoalIsDoneAtAThousand()
	{
		ProgressTests.MarkDone(A.ACHIVEMENT_5, 5);
		ProgressTests.MarkDone(A.ACHIVEMENT_4, 4);
		StartGame();
		Main.AddPoints(999, new Vector3());
		Host.Wait(2);
		Assert.False(Constants.IsAchivementDone(A.ACHIVEMENT_4, S.SUB_ACHIVEMENT_5));
		// At 999 points the goal text shows 1 point left, and reaching exactly 1000 completes the
		// step.
		Assert.Equal("Get at least 1 points", ProgressTests.Text("AchivementText"));

		Main.AddPoints(1, new Vector3());
		Host.Wait(1);
		Assert.Equal(1000, Main.points);
		Assert.True(Constants.IsAchivementDone(A.ACHIVEMENT_4, S.SUB_ACHIVEMENT_5));
		Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_4: 1 steps", Output);
	}

	[Fact]
	public void SlidingOffAButtonCancelsItButSlidingOntoAnotherDoesNot()
	{
		Vector2 play = new Vector2(840, 510), sound = new Vector2(840, 360), empty = new Vector2(140, 660);
		Engine.Frame(new[] { new Touch(0, play, TouchPhase.Began) });
		tk2dSprite sprite = Host.Find("BtnPlay").GetComponent<tk2dSprite>();
		Assert.Equal("btn_play_pressed", sprite.CurrentSpriteName);

		// Sliding onto another button keeps play pressed. Only leaving all buttons releases it,
		// and ending the touch there does not start the game.
		Engine.Frame(new[] { new Touch(0, sound, TouchPhase.Moved) });
		Assert.Equal("btn_play_pressed", sprite.CurrentSpriteName);

		Engine.Frame(new[] { new Touch(0, empty, TouchPhase.Moved) });
		Assert.Equal("btn_play", sprite.CurrentSpriteName);
		Engine.Frame(new[] { new Touch(0, empty, TouchPhase.Ended) });
		Host.Wait(1);
		Assert.NotNull(Host.Find("BtnPlay"));
	}
}
