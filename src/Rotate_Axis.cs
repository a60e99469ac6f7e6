/*
 * When an object whose name contains "Cousin" enters, it can set that object's local rotation to
 * x, y, z and make its Rigidbody kinematic. It can also clear that object's AnimalScript
 * levelFailIfKilled flag.
 */
using UnityEngine;

public class Rotate_Axis : MonoBehaviour {

	public float x, y, z;
	public bool isNPCAlone;
	public bool changeRotation;
	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.name.Contains ("Cousin")) {
			if (changeRotation) {
				col.gameObject.transform.localEulerAngles = new Vector3 (x, y, z);
				col.gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			}
			if (isNPCAlone) {
				col.gameObject.GetComponent<AnimalScript> ().levelFailIfKilled = false;
			}
		}
	}
}
