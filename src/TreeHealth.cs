using UnityEngine;

/// <summary>
/// A choppable tree. It loses one health per hit, and when health reaches zero it gives wood, falls
/// and is later hidden.
/// </summary>
public class TreeHealth : MonoBehaviour {

	public float CurrentHealth;
	[HideInInspector]
	public float TotalHealth;
	private GameManager gm;
	private UIController uicontroller;
	public GameObject audioManager;

	void Start () {
		gm = GameObject.Find("GameManager").GetComponent<GameManager> ();
		uicontroller = GameObject.Find("UIController").GetComponent<UIController> ();
		audioManager = GameObject.Find ("AudioManager");
		TotalHealth = CurrentHealth;
	}

	public void GetHit(){
		if (CurrentHealth <= 0) return;
		uicontroller.StopCoroutine ("ShowTreeHealth");
		CurrentHealth--;
		audioManager.transform.FindChild ("TreeHit").GetComponent<AudioSource> ().Play ();
		uicontroller.StartCoroutine ("ShowTreeHealth", gameObject);
		if (CurrentHealth <= 0) {
			gm.AddWood(1);
			audioManager.transform.FindChild ("TreeFall").GetComponent<AudioSource> ().Play ();
			// Untagged, so the player's hits no longer reach it while it falls.
			transform.tag = "Untagged";
			gameObject.AddComponent<Rigidbody>();
			Invoke("DisableTree", 5f);
		}
	}

	public void DisableTree(){
		gameObject.SetActive(false);
	}
}
