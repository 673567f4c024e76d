using UnityEngine;

/// <summary>
/// The name field of the new-player screen: typed keys build the name, a backspace takes the last
/// character off, and the first key since the screen opened replaces the placeholder.
/// </summary>
public class NewPlayernNameInputHandler : MonoBehaviour {
	
	public string nameEntered = "Name";
	
	private bool typed;
	
	void OnEnable () {
		nameEntered = "Name";
		typed = false;
	}
	
	void Update () {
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
}
