/*
 * Materials registered through AddMattoMover, each at most once, have their main texture offset
 * moved by (0, 1) per second of scaled time in every Update after MyStart; no member sets moving
 * back, and shadMovInstance points at the last instance to wake.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scrolls the texture of each listed material once the run has started.
/// </summary>
public class ShaderMover : MonoBehaviour {
	
	public static ShaderMover shadMovInstance;
	private Vector2 speed = new Vector2(0f, 1f);
	
	private List<Material> materials = new List<Material>();
	private bool moving;
	
	void Awake () {
		shadMovInstance = this;
	}
	
	public void AddMattoMover (Material mat) {
		if (!materials.Contains(mat)) {
			materials.Add(mat);
		}
	}
	
	public void RemoveMatfromMover (Material mat) {
		materials.Remove(mat);
	}
	
	public void MyStart () {
		moving = true;
	}
	
	void Update () {
		if (moving) {
			foreach (Material mat in materials) {
				mat.mainTextureOffset += speed * Time.deltaTime;
			}
		}
	}
}
