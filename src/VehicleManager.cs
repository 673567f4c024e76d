using UnityEngine;

/// <summary>
/// Places traffic in waves of trafficDensity cars ahead of the player's car, taking the cars of the
/// pool in turn.
/// </summary>
public class VehicleManager : MonoBehaviour {
	
	public int trafficDensity = 3;
	public Vehicle[] vehicles;
	private float firstDistance = 300f;
	private float spacing = 120f;
	
	private int nextVehicle;
	
	void Start () {
		PlaceNCarsRandomlyOnTrack(trafficDensity);
	}
	
	public void PlaceNCarsRandomlyOnTrack (int n) {
		float z = GameObject.FindWithTag("Player").transform.position.z + firstDistance;
		for (int i = 0; i < n; i++) {
			Vehicle vehicle = vehicles[nextVehicle];
			nextVehicle = (nextVehicle + 1) % vehicles.Length;
			vehicle.transform.position = new Vector3(Random.Range(-5.5f, 5.5f), 0, z + i * spacing);
			vehicle.gameObject.SetActive(true);
			if (i == n - 1) {
				vehicle.name = "_LastVehicle$" + vehicle.name;
			}
		}
	}
}
