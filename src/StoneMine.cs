using UnityEngine;

/// <summary>
/// A minable rock. It loses one health per hit, and when health reaches zero it gives stone and is
/// hidden.
/// </summary>
public class StoneMine : MonoBehaviour {

	public float _stoneHealth;
	[HideInInspector]
	public float TotalHealth;
	private GameManager gm;
	private UIController uicontroller;
	public GameObject audioManager;

	void Start () {
		gm = GameObject.Find("GameManager").GetComponent<GameManager> ();
		uicontroller = GameObject.Find("UIController").GetComponent<UIController> ();
		audioManager = GameObject.Find ("AudioManager");
		TotalHealth = _stoneHealth;
	}

	public void GetHit(){
		if (_stoneHealth <= 0) return;
		uicontroller.StopCoroutine ("ShowStoneHealth");
		_stoneHealth--;
		audioManager.transform.FindChild ("TreeHit").GetComponent<AudioSource> ().Play ();
		uicontroller.StartCoroutine ("ShowStoneHealth", gameObject);
		if (_stoneHealth <= 0) {
			gm.AddStone(1);
			transform.tag = "Untagged";
			gameObject.SetActive(false);
		}
	}
}
