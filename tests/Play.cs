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

	/// <summary>Signs in a new player, picks the first car and plays until the run has started.</summary>
	public Play StartRun(string name = "Ann")
	{
		Run("call SLB ShowSignInScreen", "click Player_0", "type " + name, "click PlayNew", "call GameGUI PlayButtonHit", "frames 110");
		return this;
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
