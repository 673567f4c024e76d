using UnityEngine;

/// <summary>
/// Trigger on a road section, whose parent is the section: the player's car passing it moves
/// another section ahead.
/// </summary>
public class NextTerrainSensor : MonoBehaviour {
	
	public EnvironmentManager environmentManager;
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.layer == LayerMask.NameToLayer("BikeLayer") ||
			other.gameObject.layer == LayerMask.NameToLayer("InvincibleLayer")) {
			environmentManager.SwapRandomTerrain(this);
		}
	}
}
