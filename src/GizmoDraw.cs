/*
 * Draws an editor wire box of size cube, centred at world pos.
 */
using UnityEngine;

public class GizmoDraw : MonoBehaviour {
	public Vector3 cube= Vector3.zero;
	public Vector3 pos= Vector3.zero;
	void OnDrawGizmos(){
		Gizmos.DrawWireCube(pos,cube);
	}
}
