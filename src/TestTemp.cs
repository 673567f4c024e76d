/*
 * Holds inspector references and private fields but defines no behaviour.
 */
using UnityEngine;

public class TestTemp : MonoBehaviour {

private bool tmpBool =false;
public Light mylight;
public GameObject myGo;

private float rF;
private float gF;
private float bF;
	
}
