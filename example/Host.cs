/*
 * Turns text commands into player input and engine frames. Run splits each line into words, then
 * either changes Input, the holding flag or scene objects directly, or runs frames through Frames.
 * Frames builds each frame's touch list and hands EngineHost.Frame an action to run mid-frame. The
 * holding flag set by one command stays in force for the frames of every later command until it is
 * released. Objects are found by name for click, call and place, and the player's car by its
 * Player tag, while Show only reads the scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Plays the host's part: runs frames and turns the commands of ../shared/JOBS.md into the
/// player's input. Each command is printed as it runs.
/// </summary>
public class Host
{
	public static readonly Vector2 PadPoint = new Vector2(700, 60);
	readonly TextWriter output;
	/// <summary>
	/// Set by hold and cleared by release; while it is set, every frame that Frames runs carries a
	/// stationary touch at PadPoint.
	/// </summary>
	bool holding;

	public Host(TextWriter output)
	{
		this.output = output;
	}

	/// <summary>
	/// Invariant culture makes "1.5" read the same under every locale; text that is not a number
	/// makes float.Parse throw.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Three comma-separated parts become a Vector3 ("0,1,2" gives (0, 1, 2)); otherwise the text
	/// becomes a float if it parses ("3" gives 3f) and stays a string if not.
	/// </summary>
	static object Argument(string text)
	{
		string[] parts = text.Split(',');
		float number;
		if (parts.Length == 3) return new Vector3(Number(parts[0]), Number(parts[1]), Number(parts[2]));
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : text;
	}

	/// <summary>
	/// Looked up on each use, so after reload it finds the car of the rebuilt scene.
	/// </summary>
	static BikeFSM Bike { get { return GameObject.FindWithTag("Player").GetComponent<BikeFSM>(); } }

	/// <summary>Runs one command line; false once the game has quit.</summary>
	public bool Run(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with # are not echoed and run no frame.
		if (line.Length == 0 || line.StartsWith("#")) return !EngineHost.quitRequested;
		output.WriteLine("> " + line);
		// At most four words, so the fourth keeps any spaces: "call Ads Show a b" gives word[3] as
		// "a b".
		string[] word = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		switch (word[0])
		{
			case "frames": Frames(int.Parse(word[1])); break;
			case "tilt": Input.acceleration = new Vector3(Number(word[1]), 0, 0); break;
			case "hold": holding = true; break;
			case "release": holding = false; break;
			case "tap": Frames(1, new Touch(new Vector2(Number(word[1]), Number(word[2])), TouchPhase.Ended)); break;
			case "type":
				// Takes the raw text after "type " rather than the words, so its spaces survive;
				// each backslash followed by b becomes a backspace character.
				Input.inputString = line.Substring(5).Replace("\\b", "\b");
				Frames(1);
				break;
			case "key":
				// Whatever word follows, key always presses Escape.
				Input.keysDown.Add(KeyCode.Escape);
				Frames(1);
				break;
			case "click":
				// The press runs inside the frame, so OnMouseDown and OnMouseUp arrive together in
				// that one frame.
				GameObject button = GameObject.Find(word[1]);
				if (button == null) output.WriteLine(word[1] + " is not on screen");
				else Frames(1, null, () => { button.SendMessage("OnMouseDown"); button.SendMessage("OnMouseUp"); });
				break;
			case "call":
				GameObject target = EngineHost.FindAny(word[1]);
				if (target == null) output.WriteLine("no object " + word[1]);
				else Frames(1, null, () => target.SendMessage(word[2], word.Length > 3 ? Argument(word[3]) : null));
				break;
			case "place":
				// dz is measured from the car's z, and x is optional.
				GameObject placed = EngineHost.FindAny(word[1]);
				if (placed == null) output.WriteLine("no object " + word[1]);
				else Place(placed, Number(word[2]), word.Length > 3 ? Number(word[3]) : (float?)null);
				break;
			case "reload":
				// "reload cars" sets the static flag before the scene is rebuilt; the time scale
				// goes back to 1 so a paused game runs again.
				if (word.Length > 1 && word[1] == "cars") GameGUIFSM.carselectionEnd = true;
				Time.timeScale = 1;
				EngineHost.LoadLevel(Scene.Build);
				break;
			case "show": Show(); break;
			case "gizmos":
				// Calls OnDrawGizmos on each behaviour of every active object without running a
				// frame.
				foreach (GameObject go in EngineHost.AllObjects)
					if (go.activeInHierarchy)
						foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) EngineHost.Call(mb, "OnDrawGizmos");
				break;
			default: output.WriteLine("unknown command: " + word[0]); break;
		}
		return !EngineHost.quitRequested;
	}

	/// <summary>
	/// Runs frames; the tap, if any, and the button press, if any, come in the first. While the
	/// finger holds the pad and its collider is enabled, the pad sets bike.Speeding.
	/// </summary>
	void Frames(int count, Touch? tap = null, Action press = null)
	{
		for (int i = 0; i < count && !EngineHost.quitRequested; i++)
		{
			List<Touch> touches = new List<Touch>();
			if (tap != null) touches.Add(tap.Value);
			// The tap goes first, then the pad touch; the list is rebuilt every frame.
			if (holding) touches.Add(new Touch(PadPoint, TouchPhase.Stationary));
			Input.touches = touches.ToArray();
			EngineHost.Frame(() =>
			{
				GameGUIFSM gui = GameGUIFSM.Instance;
				// uiElements[3] is the Accelerate collider that Scene builds; Speeding is set
				// after physics and before the press and Update, in every frame the pad is held.
				if (holding && gui != null && gui.uiElements[3].enabled) gui.bike.Speeding = true;
				if (press != null) press();
			});
			// Typed text, keys, the tap and the press last for the first frame only: with count 5,
			// only frame 1 sees them.
			Input.inputString = "";
			Input.keysDown.Clear();
			tap = null;
			press = null;
		}
		// No touch outlives the command; count 0 runs no frame and only clears the touches.
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// Activates the object, then sets y to 0 and z to the car's z plus dz, with x taken from the
	/// car unless given: with the car at z 33, "place X 50" puts X at z 83 in the car's lane.
	/// </summary>
	void Place(GameObject go, float dz, float? x)
	{
		Vector3 bike = Bike.transform.position;
		go.SetActive(true);
		Vector3 pos = go.transform.position;
		pos.x = x ?? bike.x;
		pos.y = 0;
		pos.z = bike.z + dz;
		go.transform.position = pos;
	}

	/// <summary>What each enabled camera shows, then a line for the bike.</summary>
	public void Show()
	{
		foreach (Camera camera in Camera.allCameras)
		{
			List<string> texts = new List<string>();
			foreach (GameObject shown in EngineHost.AllObjects)
			{
				TextMesh mesh = shown.GetComponent<TextMesh>();
				// A text counts for a camera only when its object is active, its layer is in the
				// camera's mask and it is not blank; runs of whitespace collapse to one space.
				if (mesh != null && shown.activeInHierarchy && (camera.cullingMask & 1 << shown.layer) != 0 && mesh.text.Trim() != "")
					texts.Add(Regex.Replace(mesh.text.Trim(), @"\s+", " "));
			}
			// Cameras that show no text print nothing.
			if (texts.Count > 0) output.WriteLine(camera.gameObject.name + " shows: " + string.Join(" | ", texts));
		}
		BikeFSM bike = Bike;
		Vector3 p = bike.transform.position;
		output.WriteLine(string.Format(CultureInfo.InvariantCulture, "bike: z {0:F1}, x {1:F2}, speed {2:F0}, state {3}, health {4}, layer {5}, EmptyGas {6}, isCrashed {7}",
			p.z, p.x, bike.speed, bike.State, bike.HealthCount, LayerMask.LayerToName(bike.gameObject.layer), bike.EmptyGas, bike.isCrashed));
	}
}
