/*
 * Gives a fence a hit counter. Each GetHit lowers it by one, plays a hit sound and shows the new
 * value. When it reaches zero, the fence may award wood, falls under a temporary Rigidbody, fires
 * its configured enable/disable lists, and is deactivated five seconds later. The GameManager,
 * UIController and AudioManager are looked up by name in Start, so GetHit relies on Start having
 * run.
 */
using UnityEngine;

public class FenceHealth : MonoBehaviour {

	public float FenceHealth1;
	public bool isIncrementWood;
	private GameManager gm;
	private UIController uicontroller;
	private Rigidbody r;
	public GameObject audioManager;
	public enum DisableAfter {RequiredFencesChopped = -1 , ThisFenceChopped = 0, NumberOfFencesChopped = 1 };
	public GameObject[] disableobject;
	public DisableAfter[] disableAfter;
	public int[] numberOfFences1;
	
	public enum EnableAfter {RequiredFencesChopped = -1 , ThisFenceChopped = 0, NumberOfFencesChopped = 1 };
	public GameObject[] enableObject;
	public EnableAfter[] enableAfter;
	public int[] numberOfFences;
	
	void Start () {
		gm = GameObject.Find("GameManager").GetComponent<GameManager> ();
		uicontroller = GameObject.Find("UIController").GetComponent<UIController> ();
		audioManager = GameObject.Find ("AudioManager");
	}
	
	public void GetHit(){
		// Untagged when it falls, so the weapons' hits stop there; a fallen fence takes no more
		// hits.
		if (FenceHealth1 <= 0) return;
		// Stopping before restarting leaves only the newest health display coroutine running.
		uicontroller.StopCoroutine ("ShowFenceHealth");
		FenceHealth1--;
		audioManager.transform.FindChild ("TreeHit").GetComponent<AudioSource> ().Play ();
		uicontroller.StartCoroutine ("ShowFenceHealth", FenceHealth1);
		if (FenceHealth1 <= 0) {
			
			if (isIncrementWood) {
				gm.AddWood(1);
			}
			
			audioManager.transform.FindChild ("TreeFall").GetComponent<AudioSource> ().Play ();
			// Drag of 10 slows the first second of the fall; ReleaseEnergy then sets both drags to
			// 0 so the fence drops freely.
			r = gameObject.AddComponent<Rigidbody>();
			r.drag = 10;
			r.angularDrag = 10;
			Invoke("ReleaseEnergy",1.0f);
			transform.tag = "Untagged";
			// Moved to layer 20 as it falls.
			gameObject.layer = 20;
			for(int i = 0; i < enableObject.Length; i++){
				if(enableAfter[i] == EnableAfter.RequiredFencesChopped){
					Debug.Log ("Wood Required Diabled. FenceHealth.CS Line:67");
				} else if (enableAfter[i] == EnableAfter.NumberOfFencesChopped) {
					// AddWood runs first, so this exact-match check sees the wood count including
					// this fence.
					if(gm.woodCount == numberOfFences[i]){
						enableObject[i].SetActive(true);
					}
				} else if (enableAfter[i] == EnableAfter.ThisFenceChopped){
					enableObject[i].SetActive(true);
				}
			}
			
			for(int i = 0; i < disableobject.Length; i++){
				if(disableAfter[i] == DisableAfter.RequiredFencesChopped){
					Debug.Log ("Wood Required Diabled. FenceHealth.CS Line:82");
				} else if (disableAfter[i] == DisableAfter.NumberOfFencesChopped) {
					if(gm.woodCount == numberOfFences1[i]){
						disableobject[i].SetActive(false);
					}
				} else if (disableAfter[i] == DisableAfter.ThisFenceChopped){
					disableobject[i].SetActive(false);
				}
			}
			
			// Deactivates the whole object 5 seconds after it falls, which ends its physics and
			// these scheduled calls.
			Invoke("DisableTree", 5f);
		}
	}
	
	public void DisableTree(){
		gameObject.SetActive(false);
	}
	
	public void ReleaseEnergy(){
		r.drag = 0;
		r.angularDrag = 0;
	}
}
