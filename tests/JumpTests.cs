/*
 * Tests the jump button: the car rises in the Jump state, and 70 frames later it is Running again
 * at ground level.
 */
using Xunit;

public class JumpTests
{
	[Fact]
	public void JumpButtonLiftsTheCarAndItRunsAgainAtGroundLevelAfterOnePointFourSeconds()
	{
		Play play = new Play().StartRun();
		play.Run("call GameGUI PlayJumpShift", "frames 10");
		Assert.Equal(BikeFSM.BikeState.Jump, play.Bike.State);
		Assert.True(play.Bike.transform.position.y > 1);
		play.Run("frames 60");
		Assert.Equal(BikeFSM.BikeState.Running, play.Bike.State);
		Assert.Equal(0f, play.Bike.transform.position.y, 3);
	}
}
