/*
 * Builds one whole level in code and wires its parts together. Small helpers create, name and
 * position plain objects. Build then makes the ad manager, the GUI with its camera and screens,
 * the player's car, traffic, pickups, road sections and the sign-in screens, and sets the fields
 * that link GameGUIFSM, BikeFSM, SLBManager and the sensors. Program calls Build at start, and
 * Host passes it to EngineHost.LoadLevel on reload, so Build runs on a cleared scene each time.
 * Names matter, because Host finds objects by name and the car by its Player tag.
 */
using UnityEngine;

/// <summary>
/// Builds the level in code: the objects, their components and the values that the inspector
/// holds. Art is blank: textures, meshes, materials and clips are plain named objects.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Layer numbers: the GUI camera draws only Gui, and the main camera draws layer 0 plus the
	/// other five here.
	/// </summary>
	public const int Gui = 8, BikeLayer = 9, InvincibleLayer = 10, ObstacleLayer = 11, Crossed = 12, BulletLayer = 13;
	/// <summary>
	/// Screen layers; of these, only SignInLayer is in a mask set here (by the SLB camera), and
	/// Host.Show lists texts only for cameras whose mask holds their layer.
	/// </summary>
	public const int MenuLayer = 18, QuitLayer = 20, CarSelectionLayer = 21, PauseLayer = 23, SignInLayer = 24, NewPlayerLayer = 25, BoardLayer = 26;

	/// <summary>
	/// Parents first, then zeroes localPosition so a child sits at its parent's origin; the object
	/// is set active or inactive last.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, int layer = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Returns the same object so creation and placement chain in one expression.
	/// </summary>
	static GameObject At(GameObject go, float x, float y, float z)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static TextMesh Text(string name, Transform parent, int layer, string text, bool active = true)
	{
		TextMesh mesh = Make(name, parent, layer, active).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// Solid unless trigger is true.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Material and texture both carry the name, the only trace of art in this scene.
	/// </summary>
	static Material Look(GameObject go, string name)
	{
		Renderer renderer = go.AddComponent<Renderer>();
		renderer.material = new Material { name = name, mainTexture = new Texture { name = name } };
		return renderer.material;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// Inactive, unparented objects named with an index: Pool("GasCan", 5) gives GasCan_0 to
	/// GasCan_4.
	/// </summary>
	static GameObject[] Pool(string name, int count)
	{
		GameObject[] pool = new GameObject[count];
		for (int i = 0; i < count; i++) pool[i] = Make(name + "_" + i, null, 0, false);
		return pool;
	}

	/// <summary>
	/// A unit box collider plus the button component, with its type and its link back to the
	/// manager.
	/// </summary>
	static SLBUI_Buttons Button(GameObject go, SLBUI_Buttons.UIButtonType type, SLBManager slbm)
	{
		Box(go, Vector3.one);
		SLBUI_Buttons button = go.AddComponent<SLBUI_Buttons>();
		button.button = type;
		button.slbm = slbm;
		return button;
	}

	public static void Build()
	{
		string[] layers = { "Default", "BikeLayer", "InvincibleLayer", "ObstacleLayer", "Crossed", "Bullet" };
		int[] numbers = { 0, BikeLayer, InvincibleLayer, ObstacleLayer, Crossed, BulletLayer };
		// Entry i names layer numbers[i], so 9 becomes BikeLayer and 13 becomes Bullet.
		for (int i = 0; i < layers.Length; i++) EngineHost.layerNames[numbers[i]] = layers[i];
		// The invincible car passes through obstacles and crossed cars without colliding.
		Physics.IgnoreLayerCollision(InvincibleLayer, ObstacleLayer);
		Physics.IgnoreLayerCollision(InvincibleLayer, Crossed);

		// The ad manager asks the plugin for its slots as it wakes, so the plugin's receiver comes first.
		Make("AdmofiAndroidManager").AddComponent<AdmofiAndroidManager>();
		// Made here so GameGUIFSM can be given both below.
		AdmofiUIManager ads = Make("Ads").AddComponent<AdmofiUIManager>();
		ShaderMover mover = Make("ShaderMover").AddComponent<ShaderMover>();

		// The GUI camera, far from the road.
		GameObject guiGo = At(Make("GameGUI", null, Gui), 0, -1000, 0);
		Camera guiCamera = guiGo.AddComponent<Camera>();
		// Only the Gui layer, so road objects never show in this camera.
		guiCamera.cullingMask = 1 << Gui;
		guiGo.AddComponent<AudioSource>();
		GameGUIFSM gui = guiGo.AddComponent<GameGUIFSM>();
		Transform g = guiGo.transform;
		gui.sm = mover;
		gui.AddManager = ads;
		// Values an inspector would otherwise hold.
		gui.GasCount = 2500;
		gui.carUnlockScore = 15000;
		gui.buttonClip = Clip("Button");
		gui.AllUnitsRespondSound = Clip("AllUnitsRespond");
		gui.blastSound = Clip("Blast");
		// Two extra audio sources as children, for the gas and coin sounds.
		gui.GasNillSound = Make("GasNillSound", g, Gui).AddComponent<AudioSource>();
		gui.CoinsCountSound = Make("CoinsCountSound", g, Gui).AddComponent<AudioSource>();
		Text("Menu", g, MenuLayer, "Menu: Play");
		Text("QuitPrompt", g, QuitLayer, "Quit the game? Yes / No");
		Text("Paused", g, PauseLayer, "Paused");

		// In game.
		GameObject inGame = Make("InGame", g, Gui);
		// Everything under InGame is on the Gui layer except the Resume button.
		gui.InGame_UI = inGame;
		gui.scoreText = Text("Score", inGame.transform, Gui, "0 m");
		gui.PlayerNameAtInGame = Text("PlayerName", inGame.transform, Gui, "");
		gui.GasBG = Make("GasGauge", inGame.transform, Gui);
		// Gas text and bar are children of the gauge.
		gui.GasText = Text("GasText", gui.GasBG.transform, Gui, "");
		gui.GasRefill = Make("GasBar", gui.GasBG.transform, Gui);
		gui.CoinsAtBuyGas = Make("Coins", inGame.transform, Gui);
		gui.CoinsCollectedText = Text("CoinsText", gui.CoinsAtBuyGas.transform, Gui, "0");
		gui.DonotShootText = Text("DonotShoot", inGame.transform, Gui, "Don't shoot civilians", false);
		gui.DonotShoot = gui.DonotShootText.gameObject;
		// Order matters: uiElements[3] is Accelerate, which Host checks while the pad is held.
		string[] buttons = { "Shoot", "Pause", "Resume", "Accelerate" };
		// Pause and Resume share one spot.
		Vector3[] places = { Vector3.zero, new Vector3(-4, 2.5f, 0), new Vector3(-4, 2.5f, 0), new Vector3(4, -2.5f, 0) };
		gui.uiElements = new BoxCollider[4];
		for (int i = 0; i < 4; i++)
		{
			// Resume (i == 2) sits on PauseLayer and starts inactive; the other three start
			// active, all at local z 5.
			GameObject button = At(Make(buttons[i], inGame.transform, i == 2 ? PauseLayer : Gui, i != 2), places[i].x, places[i].y, 5);
			gui.uiElements[i] = Box(button, new Vector3(1.5f, 1.5f, 0.1f));
			// Every button collider starts disabled.
			gui.uiElements[i].enabled = false;
		}
		gui.uiElements[0].gameObject.tag = "Shoot";
		gui.ReadyGo = Text("ReadyGo", g, Gui, "", false);
		gui.TapToSpeedText = Text("TapToSpeed", g, Gui, "", false);
		gui.TapToSpeed = gui.TapToSpeedText.gameObject;
		gui.BuyGas = Make("BuyGas", g, Gui, false);
		gui.BuyGasText = Text("BuyGasText", gui.BuyGas.transform, Gui, "");
		gui.BuyGasCoinText = Text("BuyGasPrice", gui.BuyGas.transform, Gui, "");
		gui.TotalCoinsAtBuyGasText = Text("BuyGasCoins", gui.BuyGas.transform, Gui, "");

		// End screen.
		gui.currentScoreBG = Text("ScoreLabel", g, Gui, "Score").gameObject;
		gui.currentScoreMesh = Text("ScoreValue", g, Gui, "");
		gui.highScoreBG = Text("BestLabel", g, Gui, "Best").gameObject;
		gui.hightScoreMesh = Text("BestValue", g, Gui, "");
		gui.newScoreBG = Text("NewBest", g, Gui, "New Best!").gameObject;
		gui.currentCoinseBG = Text("CoinsLabel", g, Gui, "Coins").gameObject;
		gui.currentCoinsMesh = Text("CoinsValue", g, Gui, "");
		gui.TotalCoinseBG = Text("TotalLabel", g, Gui, "Total coins").gameObject;
		gui.TotalCoinsMesh = Text("TotalValue", g, Gui, "");
		gui.GlowUIEndScreen = Make("EndGlow", g, Gui, false);
		gui.GlowUIEndScreenComp = new GameObject[3];
		string[] endButtons = { "Next", "Replay", "Cars" };
		for (int i = 0; i < 3; i++)
		{
			// x = 2i - 2 places Next, Replay and Cars at -2, 0 and 2.
			gui.GlowUIEndScreenComp[i] = At(Make(endButtons[i], g, Gui), i * 2 - 2, -3, 5);
			Look(gui.GlowUIEndScreenComp[i], endButtons[i]);
		}

		// Car selection.
		Transform cars = Make("CarSelection", g, CarSelectionLayer).transform;
		gui.PlayerNameAtCarSel = Text("SelectionName", cars, CarSelectionLayer, "");
		gui.TotalCoinsCarScreen = Text("SelectionCoins", cars, CarSelectionLayer, "0");
		gui.UnlockText = Text("UnlockText", cars, CarSelectionLayer, "");
		// The Lock label starts hidden.
		gui.Lock = Text("Lock", cars, CarSelectionLayer, "Locked", false).gameObject;
		gui.Base = Make("Base", cars, CarSelectionLayer).transform;
		gui.carsToSelect = new GameObject[5];
		// Five car labels under Base, Car 1 to Car 5, all hidden.
		for (int i = 0; i < 5; i++) gui.carsToSelect[i] = Text("SelectCar_" + i, gui.Base, CarSelectionLayer, "Car " + (i + 1), false).gameObject;
		gui.SelcctiobButtons = new GameObject[] {
			Text("Left", cars, CarSelectionLayer, "<").gameObject, Text("Right", cars, CarSelectionLayer, ">").gameObject,
			Text("Go", cars, CarSelectionLayer, "Go").gameObject };
		gui.HealthCarSel = Make("HealthBar", cars, CarSelectionLayer).transform;
		gui.TopSpeedCarSel = Make("TopSpeedBar", cars, CarSelectionLayer).transform;
		gui.AccelerationCarSel = Make("AccelerationBar", cars, CarSelectionLayer).transform;

		// Pools and effects.
		gui.Missile = Make("Missile", null, BulletLayer, false);
		gui.Missile.AddComponent<Rigidbody>();
		Box(gui.Missile, new Vector3(0.5f, 0.5f, 1f));
		gui.Missile.AddComponent<Bullet>();
		// Fifteen empty slots; Bullet counts a civilian shot only for a missile held in this
		// array.
		gui.Missilescollection = new GameObject[15];
		gui.GasCans = Pool("GasCan", 5);
		// Each can is a trigger whose sensor is marked as gas, with a hidden pick effect.
		foreach (GameObject can in gui.GasCans)
		{
			Box(can, Vector3.one, true);
			CoinSensor sensor = can.AddComponent<CoinSensor>();
			sensor.GasCan = true;
			sensor.CoinPickEffect = Make("CanEffect", can.transform, 0, false);
		}
		gui.ChunksPolice = Pool("PoliceChunk", 10);
		gui.Vees = Pool("Vee", 10);
		gui.VeeGos = Pool("VeeGo", 10);
		gui.VehicleExploreEffect = Make("ExploreEffect", null, 0, false);
		gui.Vehicle_Go_ExploreEffect = Make("GoExploreEffect", null, 0, false);
		gui.Vehicle_Health_effect = Make("HealthEffect", null, 0, false);
		// A named texture for burnt vehicles.
		gui.VehicleExploreTexture = new Texture { name = "Burnt" };

		// The player's car.
		GameObject bikeGo = At(Make("Bike", null, BikeLayer), 0, 0, 33);
		bikeGo.tag = "Player";
		bikeGo.AddComponent<Rigidbody>();
		BoxCollider bikeBox = Box(bikeGo, new Vector3(2, 2, 4));
		// Raised by 1, so the 2-high box spans y 0 to 2 and rests on the road.
		bikeBox.center = new Vector3(0, 1, 0);
		bikeGo.AddComponent<AudioSource>();
		BikeFSM bike = bikeGo.AddComponent<BikeFSM>();
		gui.bike = bike;
		bike.loco = bikeGo.AddComponent<Animator>();
		bike.speed = 5000;
		bike.trackChangeSpeed = 1000;
		bike.engineSound = Clip("Engine");
		bike.SpeedengineSound = Clip("SpeedEngine");
		bike.crashSound = Clip("Crash");
		bike.CrashHitSound = Clip("CrashHit");
		bike.PowerUp_Health = Clip("PowerUp");
		bike.GameEndPoliceSound = Clip("Police");
		bike.RadioSounds = new AudioClip[] { Clip("Radio1"), Clip("Radio2") };
		bike.Invmaterial = new Material { name = "Invincible" };
		// Five cars, all hidden, each with a matching damage texture.
		bike.CarstoRide = new GameObject[5];
		bike.HealthDamageTextures = new Texture[5];
		for (int i = 0; i < 5; i++)
		{
			bike.CarstoRide[i] = Make("Car_" + i, bikeGo.transform, BikeLayer, false);
			Look(bike.CarstoRide[i], "Car" + i);
			bike.HealthDamageTextures[i] = new Texture { name = "Damaged" + i };
		}
		// Only car 4 gets a mesh, three dent meshes, a body, and front and back tyres linked to
		// the car.
		Transform car4 = bike.CarstoRide[4].transform;
		bike.CarstoRide[4].AddComponent<MeshFilter>().mesh = new Mesh { name = "Car4" };
		bike.HealthDamageCarMesh = new Mesh[] { new Mesh { name = "Car4Dent1" }, new Mesh { name = "Car4Dent2" }, new Mesh { name = "Car4Dent3" } };
		Look(Make("Body", car4, BikeLayer), "Car4Body");
		for (int i = 0; i < 2; i++)
		{
			GameObject tyre = Make(i == 0 ? "FrontTyre" : "BackTyre", car4, BikeLayer);
			Look(tyre, "Tyre");
			F1CarTyres tyres = tyre.AddComponent<F1CarTyres>();
			tyres.car = bike;
			tyres.FrontTyre = i == 0;
		}
		bike.HealthIndicatorsOfCars = new GameObject[4];
		// Indicator i gets fillers[i] children and then a Love child, so indicator 0 has 6 fillers
		// and indicator 3 has 12.
		int[] fillers = { 6, 8, 10, 12 };
		for (int i = 0; i < 4; i++)
		{
			bike.HealthIndicatorsOfCars[i] = Make("Health_" + i, inGame.transform, Gui, false);
			for (int f = 0; f < fillers[i]; f++) Make("Filler_" + f, bike.HealthIndicatorsOfCars[i].transform, Gui);
			Make("Love", bike.HealthIndicatorsOfCars[i].transform, Gui);
		}
		bike.Bumper = Make("Bumper", bikeGo.transform, BikeLayer, false);
		Look(bike.Bumper, "Bumper");
		bike.HiSpeedParticleEffect = Make("SpeedEffect", bikeGo.transform, BikeLayer, false);
		bike.HiSpeedParticleEffect.AddComponent<ParticleSystem>();
		bike.Walls = Make("Walls").transform;
		// A child of the car, 3 up and 8 behind, so it follows the car.
		GameObject mainCamera = At(Make("MainCamera", bikeGo.transform), 0, 3, -8);
		mainCamera.tag = "MainCamera";
		Camera view = mainCamera.AddComponent<Camera>();
		view.fieldOfView = 50;
		// Layer 0 (mask bit 1) plus the car, invincible, obstacle, crossed and bullet layers.
		view.cullingMask = 1 | 1 << BikeLayer | 1 << InvincibleLayer | 1 << ObstacleLayer | 1 << Crossed | 1 << BulletLayer;

		// Police, traffic, the blocker and the pickups, which wait off the road until placed.
		GameObject police = At(Make("Police", null, ObstacleLayer, false), 100, 0, 0);
		police.AddComponent<Rigidbody>();
		bike.Police_ref = police.AddComponent<Vehicle>();
		GameObject traffic = Make("Traffic");
		VehicleManager manager = traffic.AddComponent<VehicleManager>();
		bike.vehicleManager = manager;
		// Ten traffic cars, inactive, with drag 1, frozen rotation and a box raised like the
		// car's; VehicleManager activates them in waves.
		manager.vehicles = new Vehicle[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject car = Make("TrafficCar_" + i, traffic.transform, ObstacleLayer, false);
			Rigidbody body = car.AddComponent<Rigidbody>();
			body.drag = 1;
			body.constraints = RigidbodyConstraints.FreezeRotation;
			Box(car, new Vector3(2.2f, 2, 4.5f)).center = new Vector3(0, 1, 0);
			Look(car, "Traffic" + i);
			manager.vehicles[i] = car.AddComponent<Vehicle>();
		}
		// Active but at x 100; Blocker is set, so a missile hitting it counts no civilian.
		GameObject blocker = At(Make("Blocker", null, ObstacleLayer), 100, 0, 0);
		blocker.AddComponent<Rigidbody>();
		Box(blocker, new Vector3(3, 2, 1)).center = new Vector3(0, 1, 0);
		blocker.AddComponent<Vehicle>().Blocker = true;
		// Coin, Health and Shield also wait at x 100, y 1.
		GameObject coin = At(Make("Coin"), 100, 1, 0);
		Box(coin, Vector3.one, true);
		Look(coin, "Coin");
		CoinSensor coinSensor = coin.AddComponent<CoinSensor>();
		coinSensor.CoinPickEffect = Make("CoinEffect", coin.transform, 0, false);
		coinSensor.coinPickSound = Clip("CoinPick");
		for (int i = 0; i < 2; i++)
		{
			GameObject pickup = At(Make(i == 0 ? "Health" : "Shield"), 100, 1, 0);
			Box(pickup, new Vector3(1.5f, 1.5f, 1.5f), true);
			HealthPickSensor sensor = pickup.AddComponent<HealthPickSensor>();
			sensor.Player = bike;
			// The second pickup, Shield, is the bumper gift.
			sensor.BumperGift = i == 1;
		}

		// The road: three sections, each with the sensor that moves another one ahead.
		EnvironmentManager environment = Make("Environment").AddComponent<EnvironmentManager>();
		environment.terrainSensors = new NextTerrainSensor[3];
		for (int i = 0; i < 3; i++)
		{
			// Sections start at z 0, H and 2H, where H is terrainHeight read from the new
			// component; with H = 100 they start at 0, 100 and 200, and their sensors sit 50
			// further on.
			GameObject section = At(Make("Road_" + i), 0, 0, i * environment.terrainHeight);
			GameObject sensor = At(Make("Sensor", section.transform), 0, 0, environment.terrainHeight / 2);
			// A trigger 40 wide and 2 deep across the road.
			Box(sensor, new Vector3(40, 20, 2), true);
			environment.terrainSensors[i] = sensor.AddComponent<NextTerrainSensor>();
			environment.terrainSensors[i].environmentManager = environment;
		}

		// Sign-in, new player and leaderboard screens.
		GameObject slbGo = At(Make("SLB", null, SignInLayer), 0, -2000, 0);
		SLBManager slb = slbGo.AddComponent<SLBManager>();
		gui.slbm = slb;
		slb.fsm = gui;
		// Both cameras are handed over: the GUI one and its own.
		slb.UICamera_Ref = guiCamera;
		slb.SLBCamera_Ref = slbGo.AddComponent<Camera>();
		slb.SLBCamera_Ref.cullingMask = 1 << SignInLayer;
		Transform signIn = Make("SignIn", slbGo.transform, SignInLayer, false).transform;
		slb.SignInItemsList = new GameObject[] { signIn.gameObject };
		slb.SelectTextAtPlayersList = Text("SelectPlayer", signIn, SignInLayer, "Select Player").gameObject;
		slb.PlayersListItems = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			// Rows run from y 4 down to -5, all hidden.
			slb.PlayersListItems[i] = At(Make("Player_" + i, signIn, SignInLayer, false), 0, 4 - i, 5);
			// Player_0 + i picks the enum value i places after Player_0.
			Button(slb.PlayersListItems[i], SLBUI_Buttons.UIButtonType.Player_0 + i, slb);
			Text("Label", slb.PlayersListItems[i].transform, SignInLayer, "");
		}
		slb.PlayItem = Text("Play", signIn, SignInLayer, "Play", false).gameObject;
		Button(slb.PlayItem, SLBUI_Buttons.UIButtonType.Play, slb);
		// A Go button nested under Play, so it is hidden with it.
		Button(Text("NameGo", slb.PlayItem.transform, SignInLayer, "Go").gameObject, SLBUI_Buttons.UIButtonType.NameGo, slb);
		slb.GlowUi = Make("Glow", signIn, SignInLayer, false);
		// The name field under it runs Update only while this object is active.
		slb.MewPlayerItems = Make("NewPlayer", slbGo.transform, NewPlayerLayer, false);
		Transform newPlayer = slb.MewPlayerItems.transform;
		Text("EnterName", newPlayer, NewPlayerLayer, "Enter your name");
		// Its text matches the handler's placeholder, Name.
		slb.NewPlayernNameInputHandler_ref = Text("NameField", newPlayer, NewPlayerLayer, "Name").gameObject.AddComponent<NewPlayernNameInputHandler>();
		slb.ValidateMessageText = Text("ValidateMessage", newPlayer, NewPlayerLayer, "", false);
		Button(Text("PlayNew", newPlayer, NewPlayerLayer, "Go").gameObject, SLBUI_Buttons.UIButtonType.PlayNew, slb);
		// The leaderboard starts hidden; each of its ten rows has a name text and a score text,
		// all empty.
		Transform board = Make("LeaderBoard", slbGo.transform, BoardLayer, false).transform;
		slb.LeaderBoardItemsList = new GameObject[] { board.gameObject };
		Text("BoardTitle", board, BoardLayer, "Leaderboard");
		slb.LeaderBoardPlayersList = new GameObject[10];
		slb.LeaderBoardPlayersText = new TextMesh[10];
		slb.LeaderBoardScoresText = new TextMesh[10];
		for (int i = 0; i < 10; i++)
		{
			slb.LeaderBoardPlayersList[i] = Make("Row_" + i, board, BoardLayer, false);
			slb.LeaderBoardPlayersText[i] = Text("RowName", slb.LeaderBoardPlayersList[i].transform, BoardLayer, "");
			slb.LeaderBoardScoresText[i] = Text("RowScore", slb.LeaderBoardPlayersList[i].transform, BoardLayer, "");
		}

		// Parts with no job of their own in the level.
		Make("Loading").AddComponent<LoadingScreenResolution>();
		GizmoDraw gizmo = Make("Gizmo").AddComponent<GizmoDraw>();
		// Values set as an inspector would set them.
		gizmo.cube = new Vector3(12, 1, 1);
		gizmo.pos = new Vector3(0, 0, 50);
		Make("CodeTest").AddComponent<CodeTest>();
		Make("SLBCameraControl").AddComponent<SLBCameraControl>();
		Make("TestTemp").AddComponent<TestTemp>();
		Make("TestToolBar").AddComponent<TestToolBar>();
	}
}
