/*
 * Recycles terrain pieces by picking a random sensor other than the one passed in. It moves that
 * sensor's parent terrainHeight further along z than the passed sensor's parent, for example from
 * z 0 to 2900.
 */
using UnityEngine;

public class EnvironmentManager : MonoBehaviour {
	
	public NextTerrainSensor[] terrainSensors;
	public float terrainHeight=2900;
	
	Vector3 nextPoint=Vector3.zero;
	
	public void SwapRandomTerrain(NextTerrainSensor terrainSen){
		try {
			NextTerrainSensor randomTerrain;
			// This retry loop needs at least two distinct entries to finish.
			do {
				randomTerrain=terrainSensors[Random.Range(0,terrainSensors.Length)];
			} while (randomTerrain==terrainSen);
			
			nextPoint=terrainSen.transform.parent.position;
			nextPoint.z+=terrainHeight;
			
			randomTerrain.transform.parent.position=nextPoint;
			} catch (System.Exception e) {
				Debug.Log(e.Message+" @ error happen while swapping the terrain!");
			}
	}
	
}
