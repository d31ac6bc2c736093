/*
 * Drives the menu through the shared GameTest host with taps, holds, waits and a back press, then
 * checks scene objects, stored settings and the text the game writes to Output. Tests that skip
 * StartGame act on the menu directly.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void PlayLoadsTheGame()
	{
		StartGame();

		Assert.NotNull(Host.Find(Pigeon.Name));
		Assert.Null(Host.Find("BtnPlay"));
		Assert.Equal(MainController.START_TIME_MS, Main.TimeLeftMs);
	}

	[Fact]
	public void SoundButtonTurnsSoundOffAndOn()
	{
		Host.Wait(1);
		AudioSource music = BackgroundMusic.Instance.GetComponent<AudioSource>();
		tk2dSprite icon = Host.Find("BtnSoundMenu").GetComponent<tk2dSprite>();
		Assert.True(music.isPlaying);

		Host.Tap("BtnSoundMenu");
		Assert.False(Constants.IsSoundOn());
		Assert.False(music.isPlaying);
		Assert.Equal("btn_sound_off", icon.CurrentSpriteName);

		Host.Tap("BtnSoundMenu");
		Assert.True(Constants.IsSoundOn());
		Assert.True(music.isPlaying);
		Assert.Equal("btn_sound", icon.CurrentSpriteName);
		// Two music lines are expected, one from before the first tap and one from when sound is
		// turned back on.
		Assert.Equal(2, Regex.Matches(Output, "sound: bg_music").Count);
	}

	[Fact]
	public void AchivementsButtonSignsInAndShowsAchivements()
	{
		// With no network the tap must not sign in, so the player id stays "-2" and nothing about
		// achievements is written.
		Application.internetReachability = NetworkReachability.NotReachable;
		Host.Tap("BtnAchivements");
		Assert.Equal("-2", Constants.GetPlayerId());
		Assert.DoesNotContain("achievement", Output);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		NerdGPG.Instance().incrementAchievement(AchivementsCtrl.GetAchivementId(Constants.Achivements.ACHIVEMENT_5), 2, null);
		Host.Tap("BtnAchivements");

		Assert.Equal(Social.localUser.id, Constants.GetPlayerId());
		// The step count from the direct increment is expected twice in the output once the tap
		// signs in.
		Assert.Equal(2, Regex.Matches(Output, "achievement YOUR_ACHIEVEMENT_ID_5: 2 steps").Count);
	}

	[Fact]
	public void LeaderboardShowsTheSubmittedBestScore()
	{
		StartGame();
		Host.Hold(5);
		Main.points = 42;
		// A one millisecond remainder lets the run's countdown finish within the next frames, so
		// the end screen is reached.
		Main.TimeLeftMs = 1;
		Host.Wait(2);
		Host.Tap("BtnFinishGame");
		Host.Wait(1);

		Assert.True(Host.Tap("BtnLeaderboard"));
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: best score 42", Output);
	}

	[Fact]
	public void InfoOpensTheStudioPage()
	{
		Host.Tap("BtnInfo");

		Assert.Contains("open url: http://studio.example/games", Output);
		Assert.NotNull(Host.Find("BtnPlay"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MenuPigeonCoosWithinFortySecondsWhenSoundIsOn(bool soundOn)
	{
		Constants.SetSoundEnabled(soundOn);
		// This waits forty seconds' worth of frames, and the coo must appear only when sound is
		// on.
		Host.Wait(40 * Constants.FPS);

		Assert.Equal(soundOn, Output.Contains("sound: pigeon_coo"));
	}

	[Fact]
	public void BackQuitsFromTheMenu()
	{
		Host.Back();

		Assert.True(Engine.HasQuit);
	}
}
