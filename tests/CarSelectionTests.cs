/*
 * Tests browsing the car selection screen. Moving right and left slides between cars, and cars
 * past the unlocked count show a lock and their unlock distance. The stat bars grow, the base
 * turns, and the arrows hide at the ends.
 */
using UnityEngine;
using Xunit;

public class CarSelectionTests
{
	[Fact]
	public void BrowsingSlidesToALockedCarWithItsUnlockDistanceGrowsTheBarsAndTurnsTheBase()
	{
		Play play = new Play().SignIn();
		Assert.False(Play.Shown("Left"));
		play.Run("call GameGUI MoveRight", "frames 40");
		Assert.True(Play.Shown("SelectCar_1"));
		Assert.False(Play.Shown("SelectCar_0"));
		Assert.True(Play.Shown("Lock"));
		Assert.False(Play.Shown("Go"));
		Assert.Equal("Unlock at 15000 m", Play.Text("UnlockText"));
		play.Run("frames 20");
		Assert.True(Play.Get("HealthBar").transform.localScale.x >= 0.4f);
		Assert.True(Play.Get("TopSpeedBar").transform.localScale.x >= 0.425f);
		Vector3 turn = Play.Get("Base").transform.localRotation.eulerAngles;
		play.Run("frames 10");
		// Two readings ten frames apart must differ, which shows the base keeps turning.
		Assert.NotEqual(turn.z, Play.Get("Base").transform.localRotation.eulerAngles.z);
		play.Run("call GameGUI MoveLeft", "frames 40");
		Assert.True(Play.Shown("SelectCar_0"));
		Assert.False(Play.Shown("Lock"));
		Assert.Equal("    Unlocked", Play.Text("UnlockText"));
	}

	[Fact]
	public void ACarIsLockedOnlyPastTheUnlockedCountAndTheLastCarHidesTheRightArrow()
	{
		Play play = new Play();
		// A Cars0 value of 1 marks car 1 as unlocked for profile 0. Starting on car 1 therefore
		// shows Go, and only car 2 onward is locked.
		PlayerPrefs.SetInt("Cars0", 1);
		play.SignIn(car: 1);
		Assert.False(Play.Shown("Lock"));
		Assert.True(Play.Shown("Go"));
		play.Run("call GameGUI MoveRight", "frames 40");
		Assert.True(Play.Shown("Lock"));
		Assert.Equal("Unlock at 30000 m", Play.Text("UnlockText"));
		play.Run("call GameGUI MoveRight", "frames 40", "call GameGUI MoveRight", "frames 40");
		Assert.Equal(4, GameGUIFSM.ActiveCarNum);
		Assert.Equal("Unlock at 60000 m", Play.Text("UnlockText"));
		Assert.False(Play.Shown("Right"));
		Assert.True(Play.Shown("Left"));
	}
}
