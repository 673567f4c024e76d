using UnityEngine;

/// <summary>
/// A traffic car, a road blocker or the police car. Traffic waves are placed by VehicleManager; the
/// last car of a wave is named "_LastVehicle$name" and places the next wave once it is passed.
/// </summary>
public class Vehicle : MonoBehaviour {
	
	public bool Blocker;
	
	private float startDrag;
	private RigidbodyConstraints startConstraints;
	private bool chasing;
	private float chaseDistance;
	
	void Start () {
		startDrag = rigidbody.drag;
		startConstraints = rigidbody.constraints;
	}
	
	void Update () {
		BikeFSM bike = GameGUIFSM.Instance.bike;
		if (name.StartsWith("_LastVehicle") && transform.position.z < bike.transform.position.z) {
			name = name.Split('$')[1];
			bike.vehicleManager.PlaceNCarsRandomlyOnTrack(bike.vehicleManager.trafficDensity);
		}
	}
	
	void FixedUpdate () {
		if (chasing) {
			Vector3 car = GameGUIFSM.Instance.bike.transform.position;
			Vector3 pos = transform.position;
			pos.x = Mathf.MoveTowards(pos.x, car.x, GameGUIFSM.Instance.MoveSideSpeedofPolice);
			pos.z = car.z - chaseDistance;
			transform.position = pos;
		}
	}
	
	public void BlockerHitEffect () {
		GameObject vee = GameGUIFSM.Instance.GetVee();
		vee.transform.position = transform.position + GameGUIFSM.Instance.OffsetveesPos;
		GameObject veeGo = GameGUIFSM.Instance.GetVeeGo();
		veeGo.transform.position = transform.position;
		veeGo.transform.parent = transform;
	}
	
	public void BlockerHitEffectWhenBumperActive () {
		BlockerHitEffect();
	}
	
	/// <summary>
	/// Two seconds after the shield threw it, the vehicle is put back as it was and hidden until it
	/// is placed again.
	/// </summary>
	public void RestVehicleByBumperHit () {
		Invoke("ResetVehicle", 2f);
	}
	
	void ResetVehicle () {
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		transform.rotation = Quaternion.identity;
		collider.enabled = true;
		rigidbody.drag = startDrag;
		rigidbody.constraints = startConstraints;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The police car shows where its caller placed it, behind the player's car, and from then on
	/// closes in on the car's lane at MoveSideSpeedofPolice a physics step.
	/// </summary>
	public void PoliceIntoLane () {
		gameObject.SetActive(true);
		chaseDistance = GameGUIFSM.Instance.bike.transform.position.z - transform.position.z;
		chasing = true;
	}
}
