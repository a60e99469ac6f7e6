using UnityEngine;

public class RotateLoading : MonoBehaviour {
	
	public float speed;
	
	// Update is called once per frame
	void Update () {
		// Turns speed/75 degrees each frame, so the spin rate follows the frame rate.
		transform.Rotate (0,0,speed/75);
	}
}
