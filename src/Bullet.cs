using UnityEngine;

/// <summary>
/// A missile: the player's, from the pool, or the police's.
/// </summary>
public class Bullet : MonoBehaviour {
	
	// Faster than the fastest car, 8500 a step or 170 units a second.
	private float speed = 300f;
	
	public void BulletTrig () {
		rigidbody.velocity = Vector3.forward * speed;
	}
	
	public void BulletReset () {
		rigidbody.velocity = Vector3.zero;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// One of the player's missiles that meets a traffic car counts a civilian shot, shows the
	/// warning and goes back to the pool. The blocker, the police car and the police's missile
	/// count nothing.
	/// </summary>
	void OnCollisionEnter (Collision col) {
		GameGUIFSM gui = GameGUIFSM.Instance;
		Vehicle vehicle = col.gameObject.GetComponent<Vehicle>();
		if (vehicle != null && !vehicle.Blocker && vehicle != gui.bike.Police_ref && System.Array.IndexOf(gui.Missilescollection, gameObject) >= 0) {
			gui.CivilianShooted();
			gui.DonotShoot.SetActive(true);
			BulletReset();
		}
	}
}
