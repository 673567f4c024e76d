/*
 * Makes a pickup fly into the bike after contact. A trigger hit from the bike or invincible layer
 * plays the clip, reports the coin to GameGUIFSM, shows the effect and starts Update's movement.
 * After 1.5 s, VisibleItAgain puts the pickup back at its saved local position. GasCanMove starts
 * the same movement without a trigger.
 */
using UnityEngine;

public class CoinSensor : MonoBehaviour {
	public GameObject CoinPickEffect;
	public AudioClip coinPickSound;
	public bool GasCan;

	Vector3 pos;
	Vector3 Offsetpos;
	private bool Move;
	private int count=15;
	

	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer==LayerMask.NameToLayer("BikeLayer")||
	    	other.gameObject.layer==LayerMask.NameToLayer("InvincibleLayer"))
		{
		
			AudioSource.PlayClipAtPoint(coinPickSound,transform.position);
			
			GameGUIFSM.Instance.CoinCollectedMethod();
		
			Invoke("VisibleItAgain",1.5f);
		
			Offsetpos=transform.localPosition;
			
			Move=true;
			
			CoinPickEffect.SetActive(true);
		
		}
	} 
	
    public void GasCanMove()
    {
        Move = true;
    }
	
	void Update () {
		if (Move) {
		
		pos = GameGUIFSM.Instance.bike.transform.position;
			
		if(!GasCan)
		{
			count--;
			transform.position = Vector3.MoveTowards(transform.position,pos,1f);
		}else{
			// Within 50 units ahead of the bike, the target height is lowered by one and clamped
			// between 0.2 and 2.
			if(transform.position.z<(pos.z+50))
			{
			pos.y-=1;
			pos.y=Mathf.Clamp(pos.y,0.2f,2f);
			}
			transform.position=Vector3.MoveTowards(transform.position,pos,1.5f);
		}		
		
		// Movement ends once the pickup is behind the bike in z. A gas can is then deactivated,
		// while a coin only hides.
		if (transform.position.z<pos.z) {
			Move=false;
			count=15;
			if(GasCan){
				gameObject.SetActive(false);
			}else{
				this.renderer.enabled=false;
				CoinPickEffect.SetActive(false);
			}
			}
		}
	}
	private void VisibleItAgain()
	{
		Move=false;
		transform.localPosition=Offsetpos;
		if(!GasCan)
			this.renderer.enabled=true;
	}
}
