/*
 * Tests buying gas once the tank runs dry. A helper drives a run until the Buy Gas panel shows and
 * then sets the run's coins. The tests check how the price is split between the run's coins and
 * the saved total, what a balance that is too small does, and how skipping the buy leads to the
 * police ending.
 */
using UnityEngine;
using Xunit;

public class BuyGasTests
{
	/// <summary>A run whose tank runs dry at once, with the Buy Gas panel up and the coins given.</summary>
	static Play DryRun(int runCoins, int savedCoins)
	{
		Play play = new Play();
		PlayerPrefs.SetInt("Coins0", savedCoins);
		play.StartRun();
		play.Bike.godTests = true;
		// Lowering the gas count to 200 lets the tank run dry soon, so the panel appears within
		// Until's limit.
		play.Gui.GasCount = 200;
		Assert.True(play.Until(() => Play.Shown("BuyGas")));
		// Run coins are set only after the panel shows, so coins picked up while driving don't
		// change the sums below.
		play.Gui.CoinsCollected = runCoins;
		return play;
	}

	/// <summary>Buys gas, then ends the run, and reads the coins saved.</summary>
	static int SavedAfterBuying(int runCoins, int savedCoins)
	{
		Play play = DryRun(runCoins, savedCoins);
		play.Run("call GameGUI BoughtGasContinue", "frames 20");
		Assert.False(Play.Shown("BuyGas"));
		Assert.True(play.EndRun());
		return PlayerPrefs.GetInt("Coins0");
	}

	[Fact]
	public void GasIsPaidFromTheRunsCoinsThenTheTotalAndTooFewCoinsBuyNothing()
	{
		// At the 1000 price, 300 run coins pay part and the other 700 come from the 900 total,
		// leaving 200. With 1500 run coins the run pays it all, and the 500 left are added to the
		// 200 total when the run ends, giving 700.
		Assert.Equal(200, SavedAfterBuying(300, 900));
		Assert.Equal(700, SavedAfterBuying(1500, 200));

		Play play = DryRun(300, 600);
		play.Run("call GameGUI BoughtGasContinue");
		// 300 run coins plus the 600 total make 900, which is below 1000, so nothing is bought and
		// the panel stays.
		Assert.Equal("Less coins \n to \n Buy", Play.Text("BuyGasText"));
		Assert.True(Play.Shown("BuyGas"));
		play.Gui.CoinsCollected = 1000;
		play.Run("call GameGUI BoughtGasContinue");
		Assert.Equal(0, play.Gui.CoinsCollected);
		Assert.Equal(600, play.Gui.TotalCoinsCollected);
	}

	[Fact]
	public void SkippingTheBuyBringsThePoliceAndEndsTheRun()
	{
		Play play = DryRun(0, 0);
		play.Run("call GameGUI SkipGasContinue");
		Assert.False(Play.Shown("BuyGas"));
		Assert.False(play.Gui.GasNillSound.isPlaying);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(play.Bike.EndByGas);
		Assert.True(play.Until(() => Play.Shown("Police"), 60));
		Assert.True(play.Until(() => Play.Shown("ScoreLabel"), 200));
		Assert.True(GameGUIFSM.GameEnd);
	}
}
