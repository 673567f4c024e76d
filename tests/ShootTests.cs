/*
 * Tests shooting. Taps fire pooled missiles ahead with a short cooldown. A missile that meets
 * traffic counts a civilian hit and shows the warning, while one that meets the blocker counts
 * nothing.
 */
using Xunit;

public class ShootTests
{
	[Fact]
	public void TapOnShootFiresAMissileFromThePoolAheadAndNoSecondWithinAFifthOfASecond()
	{
		Play play = new Play().StartRun();
		// Two taps in the same frame fire only one missile. After 10 frames a third tap fires
		// again, making two active.
		play.Run("tap 400 240", "tap 400 240");
		Assert.Single(play.ActiveMissiles);
		UnityEngine.Transform missile = play.ActiveMissiles[0].transform;
		float z = missile.position.z;
		Assert.True(z > play.Bike.transform.position.z);
		play.Run("frames 10");
		Assert.True(missile.position.z > z + 50);
		Assert.True(missile.position.z > play.Bike.transform.position.z);
		play.Run("tap 400 240");
		Assert.Equal(2, play.ActiveMissiles.Length);
	}

	[Fact]
	public void AMissileThatMeetsATrafficCarAheadShowsTheWarningAndGoesBackToThePool()
	{
		Play play = new Play().StartRun();
		Assert.False(Play.Shown("DonotShoot"));
		play.ShootCar("TrafficCar_0");
		Assert.Equal(1, play.Gui.CiviliansShootCount);
		Assert.True(Play.Shown("DonotShoot"));
		Assert.Empty(play.ActiveMissiles);
	}

	[Fact]
	public void AMissileThatMeetsTheBlockerCountsNothing()
	{
		Play play = new Play().StartRun();
		play.ShootCar("Blocker");
		Assert.Equal(0, play.Gui.CiviliansShootCount);
		Assert.False(Play.Shown("DonotShoot"));
		Assert.Single(play.ActiveMissiles);
	}
}
