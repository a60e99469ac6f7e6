/*
 * Steers a raft from an on-screen stick while the player object is active. Vertical input pushes
 * the raft forward and sets the animator's Speed, and horizontal input turns it. A random splash
 * clip plays while it moves and no other sound is playing. Entering a LevelCompleteTarget trigger
 * reports completion and hides the target.
 */
using UnityEngine;

public class RaftController : MonoBehaviour {

	public int inputMultiplier = 100;
	public TouchController leftStick;

	public GameObject player;
	public AudioClip[] splashAudio;

	private Animator playerAnimator;
	private float speed;
	private Rigidbody myRigidbody;
	private AudioSource myAudio;
	private bool onShore;

	// Use this for initialization
	void Start () {
		myAudio = GetComponent<AudioSource> ();
		playerAnimator = player.GetComponent<Animator> ();
		myRigidbody = GetComponent<Rigidbody> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (player.activeInHierarchy) {
			speed = leftStick.GetAxis ("Vertical");
			playerAnimator.SetFloat ("Speed", speed);
			// Force scales with the frame time. For example, speed 1, multiplier 100 and a 0.02 s
			// frame give 1 × 120 × 100 × 0.02 = 240.
			myRigidbody.AddRelativeForce (0, 0, speed * 120 * inputMultiplier * Time.deltaTime);
			myRigidbody.AddRelativeTorque (0, leftStick.GetAxis ("Horizontal") * 25f * inputMultiplier * Time.deltaTime, 0);
			if (!myAudio.isPlaying && speed != 0) {
				myAudio.PlayOneShot (splashAudio [Random.Range (0, splashAudio.Length)]);
			}
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.CompareTag ("LevelCompleteTarget")) {
			GameObject.Find ("GameManager").GetComponent<GameManager> ().LevelComplete_Direct (1);
			// Hiding the target keeps it from reporting completion a second time.
			col.gameObject.SetActive (false);
		}
	}
}
