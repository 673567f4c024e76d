/*
 * Empty behaviour whose Start and Update callbacks do nothing.
 */
using UnityEngine;
public class CodeTest : MonoBehaviour {
	
	void Start () {
	
	}
	void Update () {
	
	}

}
