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
}
