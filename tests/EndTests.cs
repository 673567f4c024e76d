/*
 * Tests how a run ends and what follows: the end screen's score, best, coins and cycling
 * highlight, the leaderboard button, pausing and leaving from pause, the back key's quit prompt,
 * and reloading. Runs end through Play.EndRun, and the checks read saved PlayerPrefs values,
 * camera culling masks, time scale and the GameEnd flag.
 */
using System;
using UnityEngine;
using Xunit;

public class EndTests
{
	[Fact]
	public void TheEndScreenShowsScoreAndANewBestCountsTheCoinsUpCyclesTheHighlightAndOpensTheLeaderboard()
	{
		Play play = new Play().StartRun();
		// One coin placed ahead is picked up during the 200 frames, so both the end screen and the
		// saved Coins0 read 1.
		play.Run("place Coin 30", "frames 200");
		Assert.True(play.EndRun());
		int score = int.Parse(Play.Text("ScoreValue"));
		Assert.True(score > 100);
		Assert.Equal(score, PlayerPrefs.GetInt("HiScore0"));
		Assert.Equal(score.ToString(), Play.Text("BestValue"));
		Assert.True(Play.Shown("NewBest"));
		Assert.False(Play.Shown("InGame"));
		Assert.Equal("1", Play.Text("CoinsValue"));
		Assert.Equal(1, PlayerPrefs.GetInt("Coins0"));
		play.Run("frames 5");
		Assert.Equal("1", Play.Text("TotalValue"));
		Vector3 glow = Play.Get("EndGlow").transform.position;
		play.Run("frames 25");
		Assert.NotEqual(glow, Play.Get("EndGlow").transform.position);
		// Each button's renderer is expected to be off only where the glow sits on it, so only the
		// highlighted button is hidden at this moment.
		foreach (string button in new[] { "Next", "Replay", "Cars" })
			Assert.Equal(Play.Get(button).transform.position != Play.Get("EndGlow").transform.position, Play.Get(button).renderer.enabled);
		play.Run("call GameGUI NextButtonHit");
		Assert.True(play.SlbCamera.enabled);
		Assert.False(play.GuiCamera.enabled);
		Assert.Equal("Ann", Play.Get("Row_0").transform.GetChild(0).GetComponent<TextMesh>().text);
		Assert.Equal(score + " m", Play.Get("Row_0").transform.GetChild(1).GetComponent<TextMesh>().text);
		glow = Play.Get("EndGlow").transform.position;
		play.Run("frames 30");
		Assert.Equal(glow, Play.Get("EndGlow").transform.position);
	}

	[Fact]
	public void ABestThatWasNotBeatenIsKept()
	{
		Play play = new Play();
		// A stored best of 100000 is far beyond what 100 frames can reach, so it must be kept and
		// NewBest stays hidden.
		PlayerPrefs.SetInt("HiScore0", 100000);
		play.StartRun();
		play.Run("frames 100");
		Assert.True(play.EndRun());
		Assert.Equal(100000, PlayerPrefs.GetInt("HiScore0"));
		Assert.Equal("100000", Play.Text("BestValue"));
		Assert.False(Play.Shown("NewBest"));
	}

	[Fact]
	public void PauseFreezesTheGameResumeGoesOnAndLeavingFromPauseSavesCoinsAndBest()
	{
		Play play = new Play().StartRun();
		play.Run("place Coin 30", "frames 150", "call GameGUI GamePause");
		Assert.Equal(0f, Time.timeScale);
		// Pausing sets time scale to 0 and switches the GUI camera to the pause mask. Resuming
		// later restores the in-run mask of 0x100.
		Assert.Equal(0x800000, play.GuiCamera.cullingMask);
		Assert.True(Play.Shown("Resume"));
		Assert.False(Play.Shown("Pause"));
		float z = play.Bike.transform.position.z;
		play.Run("frames 20");
		Assert.Equal(z, play.Bike.transform.position.z);
		play.Run("call GameGUI GameResume", "frames 20");
		Assert.Equal(0x100, play.GuiCamera.cullingMask);
		Assert.True(play.Bike.transform.position.z > z);
		Assert.False(GameGUIFSM.GameEnd);
		play.Run("call GameGUI GamePause", "call GameGUI OnPauseGameEnd");
		Assert.Equal(1, PlayerPrefs.GetInt("Coins0"));
		// Leaving from pause saves the run's score as the best, so the shown Score text equals the
		// saved best followed by " m".
		Assert.Equal(Play.Text("Score"), PlayerPrefs.GetInt("HiScore0") + " m");
		play.Run("reload", "frames 1");
		Assert.True(play.Until(() => play.Bike.transform.position.z > 40, 200));
	}

	[Fact]
	public void TheBackKeyShowsTheQuitPromptWithAnAdAndNoGoesBackToTheRun()
	{
		// Counts completed-ad events so the test can check that the quit prompt shows one ad. The
		// handler is removed in finally so that later tests don't count it.
		int ads = 0;
		Action shown = () => ads++;
		AdmofiAndroidManager.onAdmCompletedEvent += shown;
		try
		{
			Play play = new Play().StartRun();
			play.Run("frames 20", "key escape");
			Assert.Equal(0x100000, play.GuiCamera.cullingMask);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(GameGUIFSM.GameEnd);
			Assert.Equal(1, ads);
			play.Run("call GameGUI QuitNoHit");
			Assert.Equal(0x100, play.GuiCamera.cullingMask);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(GameGUIFSM.GameEnd);
			Assert.False(EngineHost.quitRequested);
		}
		finally
		{
			AdmofiAndroidManager.onAdmCompletedEvent -= shown;
		}
	}

	[Fact]
	public void ASecondBackOrYesQuitsAndNoKeepsAPauseFrozenOrGivesTheLeaderboardBack()
	{
		Play play = new Play().StartRun();
		play.Run("key escape", "key escape");
		Assert.True(EngineHost.quitRequested);

		play = new Play().StartRun();
		// Pressing No on a quit prompt opened over a pause keeps the pause: time stays frozen and
		// GameEnd stays true.
		play.Run("call GameGUI GamePause", "key escape", "call GameGUI QuitNoHit");
		Assert.Equal(0x800000, play.GuiCamera.cullingMask);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameGUIFSM.GameEnd);
		play.Run("key escape", "call GameGUI QuitYesHit");
		Assert.True(EngineHost.quitRequested);

		play = new Play();
		// From the leaderboard, the back key switches to the GUI camera for the prompt, and No
		// gives the screen back to the leaderboard camera.
		play.Run("call SLB ShowLeaderBoardScreen", "key escape");
		Assert.True(play.GuiCamera.enabled);
		Assert.False(play.SlbCamera.enabled);
		play.Run("call GameGUI QuitNoHit");
		Assert.True(play.SlbCamera.enabled);
		Assert.False(play.GuiCamera.enabled);
	}

	[Fact]
	public void AReloadAfterARunStartsTheNextAtOnceOrCarSelectionWhenAsked()
	{
		Play play = new Play().StartRun();
		Assert.True(play.EndRun());
		// A plain reload after a finished run goes straight to the countdown with the same player,
		// and the run starts within 200 frames.
		play.Run("reload", "frames 2");
		Assert.Equal(0x100, play.GuiCamera.cullingMask);
		Assert.True(Play.Shown("ReadyGo"));
		Assert.Equal("Ann", Play.Text("PlayerName"));
		Assert.True(play.Until(() => !GameGUIFSM.GameEnd, 200));

		Assert.True(play.EndRun());
		// The cars argument sends the reload to car selection instead, leaving GameEnd set and
		// carselectionEnd cleared.
		play.Run("reload cars", "frames 2");
		Assert.Equal(0x200000, play.GuiCamera.cullingMask);
		Assert.False(GameGUIFSM.carselectionEnd);
		Assert.True(Play.Shown("SelectCar_0"));
		Assert.True(GameGUIFSM.GameEnd);
	}
}
