/*
 * Each physics step until the game ends, spins this tyre about its local x axis in proportion to
 * the bike's speed, and steers the front tyre from device tilt.
 */
using UnityEngine;

public class F1CarTyres : MonoBehaviour
{
	public BikeFSM car;
	
	public bool FrontTyre;
	
	private Transform myTransform;
	
	private Vector3 CurRot = Vector3.zero;
	
	private void Start()
	{
		this.myTransform = transform;
	}
	
	private void FixedUpdate()
	{
		if (!GameGUIFSM.GameEnd)
		{
			if (this.car.isCrashed)
			{
				// After a crash more than 6.4 units sideways from the origin, the steering angle
				// is zeroed and spinning stops.
				if (Mathf.Abs(car.transform.position.x) > 6.4f)
				{
					CurRot = myTransform.localRotation.eulerAngles;
					CurRot.y = 0f;
					myTransform.localRotation = Quaternion.Euler(CurRot);
					
					return ;
				}
			}
			
			CurRot = myTransform.localRotation.eulerAngles;
			CurRot.x += GameGUIFSM.Instance.bike.speed * .003f;
			
			if (CurRot.x >= 90)
			{
				CurRot.x = 0;
			}
			
			if (FrontTyre)
			{
				// Tilt of 0.5 gives a 20 degree steer.
				CurRot.y = Input.acceleration.x * 40;
			}
			
			myTransform.localRotation = Quaternion.Euler(CurRot);
		}
	}
}
