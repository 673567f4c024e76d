using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// A fresh scene from the start (example/), with fresh PlayerPrefs and static state, driven by the
/// start's own host with the commands of a player's session.
/// </summary>
public class Play
{
	public readonly Host Host;

	public Play()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		Debug.output = TextWriter.Null;
		Random.seed = 1;
		GameGUIFSM.GameEnd = true;
		GameGUIFSM.first = true;
		GameGUIFSM.copMesSessionCount = 3;
		GameGUIFSM.carselectionEnd = false;
		GameGUIFSM.ActiveCarNum = 0;
		GameGUIFSM.CarsUnlockNum = 0;
		SLBManager.PlayerId = 0;
		SLBManager.PlayerName = null;
		AdmofiUIManager.Onstart = true;
		AdmofiUIManager.isInterstitialReady = false;
		Scene.Build();
		Host = new Host(TextWriter.Null);
		Run("frames 2");
	}

	public void Run(params string[] lines)
	{
		foreach (string line in lines) Host.Run(line);
	}

	public GameGUIFSM Gui { get { return GameGUIFSM.Instance; } }
	public BikeFSM Bike { get { return GameGUIFSM.Instance.bike; } }
	public static GameObject Get(string name) { return EngineHost.FindAny(name); }
	public static string Text(string name) { return Get(name).GetComponent<TextMesh>().text; }
	public static bool Shown(string name) { return Get(name).activeInHierarchy; }
	public GameObject[] ActiveMissiles { get { return Gui.Missilescollection.Where(m => m.activeSelf).ToArray(); } }

	public static string Slot(int i) { return Get("Player_" + i).transform.GetChild(0).GetComponent<TextMesh>().text; }
	public Camera GuiCamera { get { return Get("GameGUI").camera; } }
	public Camera SlbCamera { get { return Get("SLB").camera; } }

	/// <summary>Signs in a new player, the first profile, and browses right to the given car.</summary>
	public Play SignIn(string name = "Ann", int car = 0)
	{
		Run("call SLB ShowSignInScreen", "click Player_0", "type " + name, "click PlayNew");
		for (int i = 0; i < car; i++) Run("call GameGUI MoveRight", "frames 40");
		return this;
	}

	/// <summary>Signs in, picks the car and plays until the run has started.</summary>
	public Play StartRun(string name = "Ann", int car = 0)
	{
		SignIn(name, car);
		Run("call GameGUI PlayButtonHit", "frames 110");
		return this;
	}

	/// <summary>Places the blocker just ahead and waits until the car has met it.</summary>
	public void HitBlocker()
	{
		int health = Bike.HealthCount;
		Run("place Blocker 5");
		Until(() => Bike.HealthCount != health);
	}

	/// <summary>Places the named car or blocker ahead and shoots at it; the missile meets it within the frames.</summary>
	public void ShootCar(string name)
	{
		Run("place " + name + " 40", "tap 400 240", "frames 15");
	}

	/// <summary>The law ending: three traffic cars shot, then frames until the end screen shows.</summary>
	public bool EndRun()
	{
		ShootCar("TrafficCar_0");
		ShootCar("TrafficCar_1");
		ShootCar("TrafficCar_3");
		return Until(() => Shown("ScoreLabel"));
	}

	/// <summary>Frames until the condition holds; false if it never does within the limit.</summary>
	public bool Until(System.Func<bool> condition, int limit = 5000)
	{
		for (int i = 0; i < limit; i++)
		{
			if (condition()) return true;
			Run("frames 1");
		}
		return condition();
	}
}
