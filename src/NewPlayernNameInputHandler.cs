using UnityEngine;

/// <summary>
/// The name field of the new-player screen: typed keys build the name, a backspace takes the last
/// character off, and the first key since the screen opened replaces the placeholder.
/// </summary>
public class NewPlayernNameInputHandler : MonoBehaviour {
	
	public string nameEntered = "Name";
	
	private bool typed;
	
	void OnEnable () {
		Clear();
	}
	
	void Update () {
		// Other screens may hide this one by their camera alone; until it shows again, the field
		// holds the placeholder. Only a typed field needs the look at the cameras.
		if (typed && !Shown()) {
			Clear();
		}
		foreach (char c in Input.inputString) {
			if (!typed) {
				nameEntered = "";
				typed = true;
			}
			if (c == '\b') {
				if (nameEntered.Length > 0) {
					nameEntered = nameEntered.Substring(0, nameEntered.Length - 1);
				}
			} else {
				nameEntered += c;
			}
		}
		GetComponent<TextMesh>().text = nameEntered;
	}
	
	void Clear () {
		nameEntered = "Name";
		typed = false;
	}
	
	bool Shown () {
		foreach (Camera view in Camera.allCameras) {
			if ((view.cullingMask & 1 << gameObject.layer) != 0) {
				return true;
			}
		}
		return false;
	}
}
