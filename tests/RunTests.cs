/*
 * Tests driving a run: the start and countdown, tilt steering, speeding up with the pad, coins,
 * health, shield, invincibility, blockers, shooting traffic into the police ending, moving road
 * sections and traffic waves, unlocking cars by distance, and gas cans. Most tests start through
 * Play.StartRun, place objects a set distance ahead with the place command, and step frames until
 * a condition holds.
 */
using System;
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void PlaySetsTheChosenCarCountsDownAndEasesTheCarUpFromTwenty()
	{
		int banners = 0;
		Action banner = () => banners++;
		// The banner-ready event is counted to check that pressing Play requests one banner.
		AdmofiAndroidManager.onAdmAdReadyBannerEvent += banner;
		try
		{
			Play play = new Play().SignIn();
			play.Run("call GameGUI PlayButtonHit");
			Assert.Equal(1, banners);
			Assert.Equal("2", Play.Text("ReadyGo"));
			Assert.True(GameGUIFSM.GameEnd);
			// Right after Play, before the countdown ends, car 0's collider, top speed and health
			// are already set, and speed starts at 20.
			Assert.Equal(new Vector3(2f, 2f, 4.1f), ((BoxCollider)play.Bike.collider).size);
			Assert.Equal(6500f, play.Bike.maxSpeed);
			Assert.Equal(6, play.Bike.HealthCount);
			Assert.Same(Play.Get("Health_0"), play.Gui.HealthIndicator);
			Assert.True(Play.Shown("Health_0"));
			Assert.Equal(20f, play.Bike.speed);
			play.Run("frames 50");
			Assert.Equal("1", Play.Text("ReadyGo"));
			// 50 and then 52 more frames take the countdown from 2 through 1 to the start, after
			// which GameEnd is cleared.
			play.Run("frames 52");
			Assert.False(GameGUIFSM.GameEnd);
			Assert.False(Play.Shown("ReadyGo"));
			Assert.True(play.Gui.uiElements[0].enabled);
			float speed = play.Bike.speed;
			play.Run("frames 20");
			// Over 20 frames the speed must grow by at least 1 while staying under 5000, the speed
			// the car cruises at after a release.
			Assert.InRange(play.Bike.speed, speed + 1, 5000f);
		}
		finally
		{
			AdmofiAndroidManager.onAdmAdReadyBannerEvent -= banner;
		}
	}

	[Fact]
	public void TiltSteersWithinTheRoadTheWallsFollowTheTyresTurnAndTheScoreReadsMetres()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("Cars0", 4);
		play.StartRun(car: 4);
		Transform car = play.Bike.transform, front = Play.Get("FrontTyre").transform, back = Play.Get("BackTyre").transform;
		play.Run("tilt 0.6", "frames 20");
		Assert.True(car.position.x > 3);
		// While steering right, the front tyres turn to about 24 degrees and the back tyres only
		// roll.
		Assert.Equal(24f, front.localRotation.eulerAngles.y, 1);
		Assert.Equal(0f, back.localRotation.eulerAngles.y, 1);
		Assert.NotEqual(0f, back.localRotation.eulerAngles.x);
		play.Run("frames 60");
		// Holding the tilt 60 frames longer keeps x between 5.5 and 6.4 instead of growing, so
		// steering is bounded.
		Assert.InRange(car.position.x, 5.5f, 6.4f);
		play.Run("tilt -0.6", "frames 40");
		Assert.True(car.position.x < 0);
		Assert.InRange(Play.Get("Walls").transform.position.z, car.position.z - 3, car.position.z);
		// The score is the car's z minus 33, rounded, in metres; for example, z 533.4 reads "500
		// m".
		Assert.Equal(Mathf.RoundToInt(car.position.z - 33) + " m", Play.Text("Score"));
	}

	[Fact]
	public void HoldingThePadSpeedsTowardTopSpeedWidensTheViewAndReleaseCruisesAgain()
	{
		Play play = new Play().StartRun();
		play.Run("frames 140");
		Assert.True(Play.Shown("TapToSpeed"));
		Assert.Equal("Tap & Hold \n to \n Accelerate", Play.Text("TapToSpeed"));
		play.Run("hold", "frames 150");
		// Holding for 150 frames brings speed into 5500–6500, near car 0's top speed of 6500.
		// Releasing drops it straight back to 5000.
		Assert.InRange(play.Bike.speed, 5500f, 6500f);
		Assert.True(Camera.main.fieldOfView > 58);
		Assert.True(Play.Shown("SpeedEffect"));
		play.Run("release", "frames 5");
		Assert.Equal(5000f, play.Bike.speed);
		Assert.False(Play.Shown("SpeedEffect"));
		Assert.True(Camera.main.fieldOfView < 60);
	}

	[Fact]
	public void ACoinMetCountsOneFliesAtTheCarAndGoesBack()
	{
		Play play = new Play().StartRun();
		Transform coin = Play.Get("Coin").transform;
		play.Run("place Coin 40");
		Assert.True(play.Until(() => play.Gui.CoinsCollected == 1, 100));
		Assert.Equal("1", Play.Text("CoinsText"));
		Vector3 met = coin.position;
		// Once met, the coin hides and moves behind the car. 75 frames later it is back near where
		// it was met and visible again, and the count is still 1.
		Assert.True(play.Until(() => !coin.GetComponent<Renderer>().enabled, 20));
		Assert.True(coin.position.z < play.Bike.transform.position.z);
		play.Run("frames 75");
		Assert.True(Vector3.Distance(met, coin.position) < 1.5f);
		Assert.True(coin.GetComponent<Renderer>().enabled);
		Assert.Equal(1, play.Gui.CoinsCollected);
	}

	[Fact]
	public void HealthRefillsTheCarAndTheShieldPutsTheBumperUpForFifteenSeconds()
	{
		Play play = new Play().StartRun();
		Material body = Play.Get("Car_0").GetComponent<Renderer>().material;
		Texture clean = body.mainTexture;
		play.HitBlocker();
		play.HitBlocker();
		// Two blockers take health from 6 to 4 and swap the body texture. A health pickup then
		// restores 6 and the clean texture.
		Assert.Equal(4, play.Bike.HealthCount);
		Assert.NotSame(clean, body.mainTexture);
		play.Run("place Health 5");
		Assert.True(play.Until(() => play.Bike.HealthCount == 6, 200));
		Assert.True(Play.Get("Health_0").transform.GetChild(5).gameObject.activeSelf);
		Assert.Same(clean, body.mainTexture);
		Assert.False(Play.Shown("Health"));
		play.Run("place Shield 5");
		Assert.True(play.Until(() => play.Bike.BumperActive, 200));
		Assert.True(Play.Shown("Bumper"));
		// 755 frames after the shield came up it has ended and the bumper is hidden.
		play.Run("frames 755");
		Assert.False(play.Bike.BumperActive);
		Assert.False(Play.Shown("Bumper"));
	}

	[Fact]
	public void ABlockerCostsOneHealthAndWithTheShieldUpItIsThrownOffAndReset()
	{
		Play play = new Play().StartRun();
		GameObject blocker = Play.Get("Blocker");
		play.HitBlocker();
		Assert.Equal(5, play.Bike.HealthCount);
		// A hit also drops speed to 100 and hides the health indicator's sixth child, at index 5.
		Assert.Equal(100f, play.Bike.speed);
		Assert.False(Play.Get("Health_0").transform.GetChild(5).gameObject.activeSelf);
		Assert.True(Play.Shown("Vee_1"));
		Assert.Same(blocker.transform, Play.Get("VeeGo_1").transform.parent);
		bool blink = false;
		// Love is sampled each frame for 20 frames and counts as blinking if it was hidden at
		// least once.
		for (int i = 0; i < 20; i++) { play.Run("frames 1"); blink |= !Play.Shown("Love"); }
		Assert.True(blink);
		play.Run("frames 100");
		Assert.True(Play.Shown("Love"));

		play.Run("place Shield 5", "frames 40");
		Assert.True(play.Bike.BumperActive);
		play.Run("place Blocker 5");
		// With the bumper up, the blocker is knocked away: its collider turns off, health is
		// unchanged, and it flies off faster than 5.
		Assert.True(play.Until(() => !blocker.collider.enabled, 100));
		Assert.Equal(5, play.Bike.HealthCount);
		Assert.True(blocker.rigidbody.velocity.magnitude > 5);
		// After 101 frames the blocker is hidden and reset, with its collider on and its velocity
		// and rotation at zero, ready to be placed again.
		play.Run("frames 101");
		Assert.False(blocker.activeSelf);
		Assert.True(blocker.collider.enabled);
		Assert.Equal(Vector3.zero, blocker.rigidbody.velocity);
		Assert.Equal(Vector3.zero, blocker.transform.rotation.eulerAngles);
	}

	[Fact]
	public void EachCarHasItsHealthAndShowsDamageAtItsOwnCountsAndAtZeroThePoliceEndTheRun()
	{
		// Each car's starting health and the health at which its damaged texture appears; for
		// example, car 2 starts at 10 and shows Damaged2 at 7.
		int[] health = { 6, 8, 10, 10, 12 };
		int[] damagedAt = { 4, 6, 7, 7, 8 };
		for (int c = 0; c < 5; c++)
		{
			Play play = new Play();
			PlayerPrefs.SetInt("Cars0", 4);
			play.StartRun(car: c);
			Assert.Equal(health[c], play.Bike.HealthCount);
			GameObject car = Play.Get("Car_" + c);
			while (play.Bike.HealthCount > damagedAt[c] + 1) play.HitBlocker();
			Assert.Equal("Car" + c, car.renderer.material.mainTexture.name);
			play.HitBlocker();
			Assert.Equal("Damaged" + c, car.renderer.material.mainTexture.name);
			if (c == 4)
			{
				Assert.Equal("Car4Dent1", car.GetComponent<MeshFilter>().mesh.name);
				while (play.Bike.HealthCount > 5) play.HitBlocker();
				Assert.Equal("Car4Dent2", car.GetComponent<MeshFilter>().mesh.name);
				while (play.Bike.HealthCount > 3) play.HitBlocker();
				Assert.Equal("Car4Dent3", car.GetComponent<MeshFilter>().mesh.name);
			}
			if (c == 0)
			{
				while (play.Bike.HealthCount > 0) play.HitBlocker();
				Assert.True(play.Bike.BrokeTheLaw);
				// At zero health the law is broken. The one coin set here must reach Coins0 after
				// the police ending.
				play.Gui.CoinsCollected = 1;
				play.Run("place TrafficCar_0 5", "frames 40");
				Assert.True(play.Until(() => Play.Shown("Police")));
				Assert.True(play.Until(() => Play.Shown("ScoreLabel")));
				play.Run("frames 200");
				Assert.Equal(1, PlayerPrefs.GetInt("Coins0"));
			}
		}
	}

	[Fact]
	public void InvincibilityGhostsTheCarPassesThroughTrafficAndEndsAfterItsSeconds()
	{
		Play play = new Play().StartRun();
		GameObject car = Play.Get("Car_0");
		Material own = car.renderer.material;
		play.Run("call Bike ActivateInvinciblity");
		Assert.Equal("InvincibleLayer", LayerMask.LayerToName(play.Bike.gameObject.layer));
		Assert.Same(play.Bike.Invmaterial, car.renderer.material);
		play.Run("place TrafficCar_0 8", "frames 40");
		Assert.True(Play.Get("TrafficCar_0").transform.position.z < play.Bike.transform.position.z);
		Assert.Equal(6, play.Bike.HealthCount);
		play.Run("frames 150");
		Assert.Equal("BikeLayer", LayerMask.LayerToName(play.Bike.gameObject.layer));
		Assert.Same(own, car.renderer.material);
	}

	[Fact]
	public void ShieldAndInvincibilityWaitForEachOther()
	{
		Play play = new Play().StartRun();
		// A shield picked up during invincibility waits until invincibility ends. Invincibility
		// activated during the shield waits until the bumper drops.
		play.Run("call Bike ActivateInvinciblity", "place Shield 5", "frames 20");
		Assert.False(play.Bike.BumperActive);
		Assert.True(play.Until(() => play.Bike.BumperActive, 300));
		Assert.Equal("BikeLayer", LayerMask.LayerToName(play.Bike.gameObject.layer));
		play.Run("call Bike ActivateInvinciblity", "frames 20");
		Assert.Equal("BikeLayer", LayerMask.LayerToName(play.Bike.gameObject.layer));
		Assert.True(play.Until(() => !play.Bike.BumperActive, 800));
		Assert.Equal("InvincibleLayer", LayerMask.LayerToName(play.Bike.gameObject.layer));
	}

	[Fact]
	public void ThreeTrafficCarsShotBringThePoliceWhoseMissileBlowsUpTheCarAndEndsTheRun()
	{
		Play play = new Play().StartRun();
		play.ShootCar("TrafficCar_0");
		play.Gui.CoinsCollected = 1;
		// The second shot hits; the third missile flies to a car far ahead and meets it only after
		// the third hit below has started the ending.
		play.Run("place TrafficCar_1 40", "tap 400 240", "frames 10", "place TrafficCar_0 300", "place TrafficCar_1 320", "tap 400 240", "frames 10");
		Assert.False(play.Bike.BrokeTheLaw);
		play.ShootCar("TrafficCar_3");
		Assert.True(play.Bike.BrokeTheLaw);
		play.Run("frames 55");
		Assert.Equal(4, play.Gui.CiviliansShootCount);
		Transform police = Play.Get("Police").transform;
		Assert.True(police.gameObject.activeSelf);
		float behind = play.Bike.transform.position.z - police.position.z;
		// The police car appears 20 to 40 behind and then keeps the same gap, compared to the
		// nearest unit, over 20 frames.
		Assert.InRange(behind, 20f, 40f);
		play.Run("frames 20");
		Assert.Equal(behind, play.Bike.transform.position.z - police.position.z, 0);
		Assert.True(play.Until(() => Play.Shown("ExploreEffect")));
		Assert.Equal("Burnt", Play.Get("Car_0").renderer.material.mainTexture.name);
		// The police missile burns the car's texture and throws it upward faster than 50.
		Assert.True(play.Bike.rigidbody.velocity.y > 50);
		Assert.True(play.Until(() => Play.Shown("ScoreLabel")));
		Assert.True(GameGUIFSM.GameEnd);
		play.Run("frames 200");
		Assert.Equal(1, PlayerPrefs.GetInt("Coins0"));
	}

	[Fact]
	public void PassingASensorMovesASectionAheadAndPassingAWavesLastCarPlacesTheNext()
	{
		Play play = new Play().StartRun();
		play.Bike.godTests = true;
		// The name with the _LastVehicle$ prefix marks the current wave's last car. Passing it
		// renames it back to TrafficCar_2 and gives TrafficCar_5 the mark for the next wave.
		GameObject last = Play.Get("_LastVehicle$TrafficCar_2");
		Assert.True(last.transform.position.z > play.Bike.transform.position.z);
		// Three gas refills and a held pad let the car drive far without running dry.
		play.Run("call GameGUI GasCountAdd", "call GameGUI GasCountAdd", "call GameGUI GasCountAdd", "hold");
		Assert.True(play.Until(() => last.name == "TrafficCar_2"));
		Assert.True(Play.Shown("TrafficCar_3") && Play.Shown("TrafficCar_4"));
		Assert.True(Play.Get("_LastVehicle$TrafficCar_5").transform.position.z > play.Bike.transform.position.z);
		Assert.True(play.Until(() => play.Bike.transform.position.z > 9000, 4000));
		float z = play.Bike.transform.position.z;
		bool onRoad = false;
		for (int i = 0; i < 3; i++)
		{
			float start = Play.Get("Road_" + i).transform.position.z;
			// Each road section spans 2900 from its start. At z above 9000 the car must lie on one
			// of the three, which holds only if sections have been moved ahead.
			onRoad |= start <= z && z < start + 2900;
		}
		Assert.True(onRoad);
	}

	[Fact]
	public void BeatingTheBestPastTheUnlockDistanceUnlocksACarAndSavesIt()
	{
		Play play = new Play().StartRun();
		play.Bike.godTests = true;
		play.Gui.GasCount = 100000;
		play.Run("hold");
		Assert.True(play.Until(() => GameGUIFSM.CarsUnlockNum == 1, 10000));
		// Car 1 unlocks when the distance, z minus 33, reaches 15000, and car 2 at 30000, each
		// within 5 m.
		Assert.InRange(play.Bike.transform.position.z - 33, 15000, 15005);
		Assert.Equal(1, PlayerPrefs.GetInt("Cars0"));
		Assert.Equal("Car \n Unlocked", Play.Text("TapToSpeed"));
		Assert.True(Play.Shown("TapToSpeed"));
		Assert.True(play.Until(() => GameGUIFSM.CarsUnlockNum == 2, 10000));
		Assert.InRange(play.Bike.transform.position.z - 33, 30000, 30005);
	}

	[Fact]
	public void AGasCanFliesAtTheCarAndAFullBarIsAdded()
	{
		Play play = new Play().StartRun();
		float z = play.Bike.transform.position.z + 40;
		// The last argument places the can at a z 40 ahead of the car.
		play.Run("call GameGUI GiveGasCan 0,1," + z);
		GameObject can = Play.Get("GasCan_0");
		Assert.True(can.activeSelf);
		play.Run("frames 3");
		Assert.True(can.transform.position.z < z);
		Assert.True(play.Until(() => play.Gui.CoinsCollected == 1, 100));
		play.Run("call GameGUI GasCountAdd");
		Assert.Equal(5000, play.Gui.GasCount);
		Assert.Equal(0.055f, play.Gui.MoveSideSpeedofPolice, 4);
	}
}
