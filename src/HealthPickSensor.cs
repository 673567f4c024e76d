/*
 * Spinning pickup that hides itself when touched by the bike or invincible layer. It then either
 * gives Player a bumper shield or resets HealthCount to HealthCountValue.
 */
using UnityEngine;

public class HealthPickSensor : MonoBehaviour {

	public BikeFSM Player;
	public bool BumperGift=false;
	
	
	void Update () {
		transform.Rotate(0,200*Time.deltaTime,0);
	}
		
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer==LayerMask.NameToLayer("BikeLayer")||
	    	other.gameObject.layer==LayerMask.NameToLayer("InvincibleLayer")){
			gameObject.SetActive(false);
			if(BumperGift){
				this.Player.AddBumperShield();
			}else{
				this.Player.HealthCount=this.Player.HealthCountValue;
				this.Player.SetHealthyTexture();
			}
		
		}
	}
}
