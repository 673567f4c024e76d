/*
 * On screens narrower than 250 pixels, adds 0.2 to the object's y scale.
 */
using UnityEngine;

public class LoadingScreenResolution : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if (Screen.width<250) {
			
			transform.localScale=new Vector3(transform.localScale.x,transform.localScale.y+0.2f,transform.localScale.z);	
		}
	}
	
}
