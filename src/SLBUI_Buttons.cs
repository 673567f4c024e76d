/*
 * Turns clicks on world-space buttons into calls on SLBManager. A press plays the shared button
 * clip and shrinks the button to 0.8 of its scale. A release multiplies the scale by 1.25, which
 * restores the earlier size because 0.8 × 1.25 = 1, and then acts on the button type chosen in the
 * inspector.
 */
using UnityEngine;

public class SLBUI_Buttons : MonoBehaviour {
	
	/// <summary>
	/// Player_0 to Player_9 match the ten profile rows by index.
	/// </summary>
	public enum UIButtonType
	{  
		None,
		Play,
		PlayNew,
		NameGo,
		Player_0,
		Player_1,
		Player_2,
		Player_3,
		Player_4,
		Player_5,
		Player_6,
		Player_7,
		Player_8,
		Player_9,
	}
	
	public UIButtonType button;
	
	public SLBManager slbm;
	
	/// <summary>
	/// Holds the scale read at each press and at each release; the release scales up from the
	/// current, shrunken value.
	/// </summary>
	Vector3 buttonScale=Vector3.zero;
	void OnMouseDown() {
		
		AudioSource.PlayClipAtPoint(GameGUIFSM.Instance.buttonClip, transform.position);
		
		buttonScale=transform.localScale;
		transform.localScale=buttonScale*0.8f;
		
	}
	
	void OnMouseUp() {
		buttonScale=transform.localScale; 
		transform.localScale=buttonScale*1.25f;
		// None does nothing. Play and NameGo both call PlayButtonPushEvent, and PlayNew validates
		// and saves a new name before starting.
		switch (button) {
			
		case UIButtonType.None:
			
			
			
			break;
		case UIButtonType.Play:
			
			slbm.PlayButtonPushEvent();
			
			break;
		case UIButtonType.PlayNew:
			slbm.PlayButtonPushEventByNewPlayer();
			
			break;
		// Each row moves the glow marker onto itself and passes the text of its first child's
		// TextMesh, along with its row index. SLBManager treats that text either as "New Player"
		// or as a profile name.
		case UIButtonType.Player_0:
			slbm.GlowUi.transform.position=transform.position;
			slbm.GlowUi.SetActive(true);
			slbm.PlayuerListUIButtonHitEvent(transform.GetChild(0).GetComponent<TextMesh>().text,0);
			
			
			break;
		case UIButtonType.Player_1:
			slbm.GlowUi.transform.position=transform.position;
			slbm.GlowUi.SetActive(true);
			slbm.PlayuerListUIButtonHitEvent(transform.GetChild(0).GetComponent<TextMesh>().text,1);
			
			break;
		case UIButtonType.Player_2:
			slbm.GlowUi.transform.position=transform.position;
			slbm.GlowUi.SetActive(true);
			slbm.PlayuerListUIButtonHitEvent(transform.GetChild(0).GetComponent<TextMesh>().text,2);
			
			break;
		case UIButtonType.Player_3:
			slbm.GlowUi.transform.position=transform.position;
			slbm.GlowUi.SetActive(true);
			slbm.PlayuerListUIButtonHitEvent(transform.GetChild(0).GetComponent<TextMesh>().text,3);
			
			break;
		case UIButtonType.Player_4:
			slbm.GlowUi.transform.position=transform.position;
			slbm.GlowUi.SetActive(true);
			slbm.PlayuerListUIButtonHitEvent(transform.GetChild(0).GetComponent<TextMesh>().text,4);
			
			break;
		case UIButtonType.Player_5:
			slbm.GlowUi.transform.position=transform.position;
			slbm.GlowUi.SetActive(true);
			slbm.PlayuerListUIButtonHitEvent(transform.GetChild(0).GetComponent<TextMesh>().text,5);
			
			break;
		case UIButtonType.Player_6:
			slbm.GlowUi.transform.position=transform.position;
			slbm.GlowUi.SetActive(true);
			slbm.PlayuerListUIButtonHitEvent(transform.GetChild(0).GetComponent<TextMesh>().text,6);
			
			break;
		case UIButtonType.Player_7:
			slbm.GlowUi.transform.position=transform.position;
			slbm.GlowUi.SetActive(true);
			slbm.PlayuerListUIButtonHitEvent(transform.GetChild(0).GetComponent<TextMesh>().text,7);
			
			break;
		case UIButtonType.Player_8:
			slbm.GlowUi.transform.position=transform.position;
			slbm.GlowUi.SetActive(true);
			slbm.PlayuerListUIButtonHitEvent(transform.GetChild(0).GetComponent<TextMesh>().text,8);
			
			break;
		case UIButtonType.Player_9:
			slbm.GlowUi.transform.position=transform.position;
			slbm.GlowUi.SetActive(true);
			slbm.PlayuerListUIButtonHitEvent(transform.GetChild(0).GetComponent<TextMesh>().text,9);
			
			break;
			
		case UIButtonType.NameGo:
			
			slbm.PlayButtonPushEvent();
			
			break;						
		}
		
	}
	
	
}
