using UnityEngine;

public class PooledTrack : MonoBehaviour {

	public int trackSpeed;
	public float moveDelta;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate (transform.forward * trackSpeed * Time.deltaTime);
		// Any overshoot carries over. For example, z -103 gives a moveDelta of -3, and the
		// respawned piece shifts by that much so the spacing is kept.
		if (transform.localPosition.z <= -100) {
			moveDelta = transform.localPosition.z + 100;
			gameObject.SetActive (false);
			PoolingManager.SharedInstance.Shoot (moveDelta, transform.position.x);
		}
	}
}
