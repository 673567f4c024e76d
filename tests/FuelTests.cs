/*
 * Tests the fuel system. An empty tank slows and stops the car until gas is bought, and the gauge
 * shows cans with a bar clamped to full.
 */
using UnityEngine;
using Xunit;

public class FuelTests
{
	[Fact]
	public void AnEmptyTankStaysEmptySlowsAndStopsTheCarAndAPurchaseDrivesOn()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("Coins0", 5000);
		play.StartRun();
		play.Bike.godTests = true;
		Assert.True(play.Until(() => play.Bike.EmptyGas));
		float speed = play.Bike.speed;
		// The tank is checked on each of 60 frames, so gas must not creep back while it is empty.
		for (int i = 0; i < 60; i++)
		{
			play.Run("frames 1");
			Assert.True(play.Bike.EmptyGas);
		}
		Assert.True(play.Bike.speed < speed);
		Assert.True(play.Until(() => play.Bike.isCrashed));
		Assert.True(Play.Shown("BuyGas"));
		Assert.Equal("x 1000", Play.Text("BuyGasPrice"));
		play.Run("call GameGUI BoughtGasContinue", "frames 100");
		Assert.False(play.Bike.EmptyGas);
		Assert.False(play.Bike.isCrashed);
		Assert.False(Play.Shown("BuyGas"));
		Assert.True(play.Bike.speed > 1000);
	}

	[Fact]
	public void TheGaugeReadsCansWithABarClampedToFullAndNillGasAtTheBottom()
	{
		Play play = new Play().StartRun();
		Transform bar = Play.Get("GasBar").transform;
		Assert.Equal("23 Can", Play.Text("GasText"));
		// The starting gauge reads 23 cans with the bar at 0.92. One GasCountAdd raises it to 48
		// cans, where the bar stops at 1 instead of growing further.
		Assert.Equal(0.92f, bar.localScale.x, 4);
		play.Run("call GameGUI GasCountAdd");
		Assert.Equal("48 Can", Play.Text("GasText"));
		Assert.Equal(1f, bar.localScale.x);
		play.Gui.GasCount = 0;
		play.Run("frames 1");
		Assert.Equal("Nill GAS", Play.Text("GasText"));
		Assert.Equal(0f, bar.localScale.x);
	}
}
