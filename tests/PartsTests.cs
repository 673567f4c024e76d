/*
 * Tests smaller pieces: ad requests and the ad manager's ready, completed and no-ad messages,
 * scaling on a narrow screen, the gizmo drawing, the radio volume and scrolling car materials.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PartsTests
{
	[Fact]
	public void FourSlotsAreAskedForOnceAtLaunchAndShowingOneAsksAgainWhileThePluginsMessagesSetTheReadyFlag()
	{
		int ready = 0, shown = 0, none = 0;
		// The handlers count each event and are removed in finally, so later tests start from
		// zero.
		Action onReady = () => ready++, onShown = () => shown++, onNone = () => none++;
		AdmofiAndroidManager.onAdmAdReadyInterstitialEvent += onReady;
		AdmofiAndroidManager.onAdmCompletedEvent += onShown;
		AdmofiAndroidManager.onAdmNoAdEvent += onNone;
		try
		{
			Play play = new Play();
			Assert.Equal(4, ready);
			Assert.True(AdmofiUIManager.isInterstitialReady);
			play.Run("call Ads ShowAdd");
			Assert.Equal(1, shown);
			Assert.Equal(5, ready);
			// A reload must not ask for ads again, so the ready count stays at 5.
			play.Run("reload", "frames 2");
			Assert.Equal(5, ready);
			play.Run("call AdmofiAndroidManager onAdmCompleted x");
			Assert.False(AdmofiUIManager.isInterstitialReady);
			play.Run("call AdmofiAndroidManager onAdmNoAd x");
			Assert.Equal(1, none);
		}
		finally
		{
			AdmofiAndroidManager.onAdmAdReadyInterstitialEvent -= onReady;
			AdmofiAndroidManager.onAdmCompletedEvent -= onShown;
			AdmofiAndroidManager.onAdmNoAdEvent -= onNone;
		}
	}

	[Fact]
	public void SmallThingsStretchANarrowScreenDrawTheGizmoPlayTheRadioAndScrollTheMaterials()
	{
		// The narrow width must be set before the scene is built. It is put back at once, so only
		// construction sees it.
		Screen.width = 200;
		Play play;
		try { play = new Play(); }
		finally { Screen.width = 800; }
		Assert.Equal(1.2f, Play.Get("Loading").transform.localScale.y, 4);

		StringWriter log = new StringWriter();
		Debug.output = log;
		play.Run("gizmos");
		Assert.Contains("Gizmo: wire cube at (0.0, 0.0, 50.0) size (12.0, 1.0, 1.0)", log.ToString());

		play.StartRun();
		play.Run("frames 720");
		Assert.NotEqual(0.8f, play.Bike.audio.volume);
		Assert.True(Play.Get("Car_0").renderer.material.mainTextureOffset.y > 10);
	}
}
