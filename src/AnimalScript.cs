/*
 * Drives one animal's reaction to being hit. It alerts its partners once, runs to a randomly
 * chosen safe point, loses health, and on its first drop to zero or below runs the death work
 * exactly once. That work spawns, enables or disables configured objects, shuts down its own
 * navigation, physics and collider, and hides its radar sprite. GetHit is the single entry point
 * for damage; the collision and animator hooks both route through it. FixedUpdate ends the flight
 * once the animal reaches its current target.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;
using UnityEngine.AI;

public class AnimalScript : MonoBehaviour {
	
	public GameManager gameManager;
	public bool isFood;
	
	public Transform[] safePoints;
	public int currentSafePoint = -1;
	public bool canBeTargeted = true;
	public bool canBeHit = true;
	public float agentSpeed;
	
	public string startAnim = string.Empty;
	
	/// <summary>
	/// The integer values match those of the other enums of this kind; here, AllEnemiesKilled only
	/// writes a log message when the animal dies.
	/// </summary>
	public enum EnableAfter {AllEnemiesKilled = -1 , ThisEnemyKilled = 0, NumberOfEnemies = 1 };
	/// <summary>
	/// instantiateObject, instantiateAfter and numberOfEnemies1 are parallel arrays read with the
	/// same index, so each after-array needs at least as many entries as its object array. The same
	/// holds for enableObject/enableAfter/numberOfEnemies2 and
	/// disableobject/disableAfter/numberOfEnemies4.
	/// </summary>
	public GameObject[] instantiateObject;
	public EnableAfter[] instantiateAfter;
	public int[] numberOfEnemies1;
	
	public GameObject[] enableObject;
	public EnableAfter[] enableAfter;
	public int[] numberOfEnemies2;
	
	public enum DisableAfter {AllEnemiesKilledDisableAfter = -1 , ThisEnemyKilledDisableAfter = 0, NumberOfEnemiesDisableAfter = 1};
	public GameObject[] disableobject;
	public DisableAfter[] disableAfter;
	public int[] numberOfEnemies4;
	
	public Animator animator;
	
	private NavMeshAgent nma;
	
	private HealthManager hm;
	
	private AICharacterControl aicc;
	
	private SpriteRenderer[] sprites;
	
	public GameObject bloodParticle;
	
	public bool updateArrow;
	public EnableAfter updateAfter;
	public int numberOfEnemies3;
	
	public AudioClip[] getHitAudio;
	
	public bool isDead;
	
	/// <summary>
	/// Each component is cached only if present; the code further down uses animator, aicc, nma and
	/// hm without null checks.
	/// </summary>
	void Start () {
		if (GetComponent<Animator> ()) {
			animator = GetComponent<Animator> ();
		}
		
		if (GetComponent<NavMeshAgent> ()) {
			nma = GetComponent<NavMeshAgent> ();
		}
		
		if (GetComponent<AICharacterControl> ()) {
			aicc = GetComponent<AICharacterControl> ();
		}
		
		if (GetComponent<HealthManager> ()) {
			hm = GetComponent<HealthManager> ();
		}
		
		// A non-empty startAnim plays that state directly and raises StartAnim; GetHit and partner
		// alerts later clear StartAnim.
		if (startAnim != string.Empty) {
			animator.SetBool ("StartAnim", true);
			animator.Play (startAnim);
		}
	}
	
	/// <summary>
	/// Set by the runToSafe coroutine and cleared on arrival in FixedUpdate, on every hit, or when
	/// a hit partner alerts this animal.
	/// </summary>
	public bool isRunToSafe;
	
	void FixedUpdate(){
		if (isRunToSafe) {
			// Arriving within 1 unit of the target ends the flight; if that target is an EnemyAI_Alternate,
			// it is turned onto the player and this animal loses its target.
			if (Vector3.Distance(transform.position, GetComponent<AICharacterControl> ().target.transform.position) < 1.0f){
				isRunToSafe = false;
				if(GetComponent<AICharacterControl>().target.GetComponent<EnemyAI_Alternate>() != null){
					GetComponent<AICharacterControl>().target.GetComponent<EnemyAI_Alternate>().playerDetected = true;
					GetComponent<AICharacterControl>().target.GetComponent<AICharacterControl>().target = gameManager.player.transform;
					GetComponent<AICharacterControl>().target = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Alerted once, on this animal's first hit; AnimalScript partners are handled differently from
	/// the rest, as described in GetHit.
	/// </summary>
	public GameObject[] partners;
	public bool partnersAlerted;
	
	public bool levelFailIfKilled;
	
	public bool isTargeted;
	
	/// <summary>
	/// isTargeted is kept equal to the animator's PanicAfraid flag by this pair of methods.
	/// </summary>
	public void StartPanicAfraid(){
		isTargeted = true;
		animator.SetBool ("PanicAfraid", true);
	}
	
	public void StopPanicAfraid(){
		isTargeted = false;
		animator.SetBool ("PanicAfraid", false);
	}
	
	public void OutOfAim() {
		
		StopPanicAfraid();
	}
	
	/// <summary>
	/// WaitForSeconds(0) defers the flight by at least one frame, so a StopCoroutine("runToSafe")
	/// issued in that frame can still cancel it; starting by name is what makes the string-based
	/// stop work.
	/// </summary>
	IEnumerator runToSafe(){
		yield return new WaitForSeconds(0);
		isRunToSafe = true;
		RunToSafePoint ();
	}
	
	public void RunToSafePoint(){
		//call Aim Out
		canBeTargeted = false;
		animator.SetBool ("PanicStand", false);
		OutOfAim ();
		int i;
		// With several points, draws until the index differs from the previous one. With 3 points
		// and currentSafePoint 1, draws of 1 are repeated until 0 or 2 comes up. With a single
		// point, index 0 is used and currentSafePoint is left as it was.
		if (safePoints.Length > 1) {
			do {
				i = Random.Range (0, safePoints.Length);
			} while (i == currentSafePoint);
			currentSafePoint = i;
		}else {
			i = 0;
		}
		animator.SetBool ("PanicStand", false);
		animator.SetBool ("PanicAfraid", false);
		aicc.SetTarget (safePoints [i]);
		nma.speed = agentSpeed;
	}
	
	/// <summary>
	/// Blocks hits for 0.4 seconds; the coroutine is started by name, matching CanBeHit below.
	/// </summary>
	public void SetCanBeHit(){
		canBeHit = false;
		StartCoroutine("CanBeHit");
	}
	
	IEnumerator CanBeHit(){
		yield return new WaitForSeconds(0.4f);
		canBeHit = true;
	}
	
	public void GetHit(int damage, bool showBlood = true){
		
		
		// Partners are alerted only on the first hit. AnimalScript partners stop and stand in panic,
		// all others chase the player.
		if (!partnersAlerted) {
			for(int i = 0; i<partners.Length; i++){
				
				if (partners [i].GetComponent<AnimalScript> () != null) {
					partners [i].GetComponent<AnimalScript> ().StopCoroutine("runToSafe");
					partners [i].GetComponent<AnimalScript> ().isRunToSafe = false;
					partners [i].GetComponent<AnimalScript> ().animator.SetBool ("StartAnim", false);
					partners [i].GetComponent<AnimalScript> ().animator.SetBool ("PanicStand", true);
				} else {
					partners [i].GetComponent<AICharacterControl> ().target = gameManager.player.transform;
					partners[i].GetComponent<EnemyAI_Alternate>().playerDetected = true;
				}
			}
			partnersAlerted = true;
		}
		// Stopping before starting keeps at most one pending flight, so each hit picks a new safe
		// point one frame later.
		StopCoroutine("runToSafe");
		isRunToSafe = false;
		StartCoroutine("runToSafe");
		animator.SetBool ("StartAnim", false);
		animator.SetBool ("PanicStand", true);
		animator.SetTrigger ("GetHit");
		
		// Damage and effects apply only while health is positive; the blood is spawned at a fixed
		// offset from the pivot.
		if (hm.health > 0) {
			if(showBlood)
				Instantiate(bloodParticle, new Vector3(transform.position.x+0.007f, transform.position.y+1.37f, transform.position.z-0.13f), Quaternion.identity);
			hm.health-=damage;
			
			//Hit SFX
			if (getHitAudio.Length > 0) {
				GetComponent<AudioSource> ().PlayOneShot (getHitAudio[Random.Range(0, getHitAudio.Length)]);
			}
		}
		// isDead makes the death work run only once, even though health stays at or below zero for
		// later hits.
		if (hm.health <= 0) {
			if (!isDead) {
				if (levelFailIfKilled) {
					//show Level Fail
					gameManager.StartCoroutine("LevelFailed", 1f);
				}
				// AddFood runs before the count checks below, so those checks see any change it
				// makes to foodCount.
				if(isFood)
					gameManager.AddFood (1);
				StopCoroutine("runToSafe");
				isDead = true;
				
				// Clearing the tag keeps tag-based lookups and hit checks from picking up the
				// carcass.
				gameObject.tag = "Untagged";
				
				for (int i = 0; i < instantiateObject.Length; i++) {
					if (instantiateAfter [i] == EnableAfter.AllEnemiesKilled) {
						Debug.Log ("Food Required Diabled. AnimalScript.CS Line:244");
					} else if (instantiateAfter [i] == EnableAfter.NumberOfEnemies) {
						
						// Equality, not at-least, so the object appears only when foodCount hits
						// exactly the configured number at this kill.
						if (gameManager.foodCount == numberOfEnemies1 [i]) {
							GameObject g = (GameObject)Instantiate (instantiateObject [i].gameObject);
							g.transform.position = new Vector3 (transform.position.x, transform.position.y + 0.1f, transform.position.z);
							g.SetActive (true);
						}
					} else if (instantiateAfter [i] == EnableAfter.ThisEnemyKilled) {
						GameObject g = (GameObject)Instantiate (instantiateObject [i].gameObject);
						g.transform.position = new Vector3 (transform.position.x, transform.position.y + 0.1f, transform.position.z);
						g.SetActive (true);
					}
				}
				
				for (int i = 0; i < enableObject.Length; i++) {
					if (enableAfter [i] == EnableAfter.AllEnemiesKilled) {
						Debug.Log ("Food Required Diabled. AnimalScript.CS Line:265");
					} else if (enableAfter [i] == EnableAfter.NumberOfEnemies) {
						if (gameManager.foodCount == numberOfEnemies2 [i]) {
							enableObject [i].SetActive (true);
						}
					} else if (enableAfter [i] == EnableAfter.ThisEnemyKilled) {
						enableObject [i].SetActive (true);
					}
				}
				
				for (int i = 0; i < disableobject.Length; i++) {
					if (disableAfter [i] == DisableAfter.AllEnemiesKilledDisableAfter) {
						Debug.Log ("Food Required Diabled. AnimalScript.CS Line:305");
					} else if (disableAfter [i] == DisableAfter.NumberOfEnemiesDisableAfter) {
						if (gameManager.foodCount == numberOfEnemies4 [i]) {
							disableobject [i].SetActive (false);
						}
					} else if (disableAfter [i] == DisableAfter.ThisEnemyKilledDisableAfter) {
						disableobject [i].SetActive (false);
					}
				}
				
				animator.SetBool ("Dead", true);
				if (GetComponent<RunCirclesNavMesh> ()) {
					GetComponent<RunCirclesNavMesh> ().enabled = false;	
				}
				
				if (GetComponent<AICharacterControl> ()) {
					GetComponent<AICharacterControl> ().enabled = false;
				}
				
				if (GetComponent<NavMeshAgent> ()) {
					GetComponent<NavMeshAgent> ().speed = 0;
				}
				
				if (GetComponent<CapsuleCollider> ()) {
					GetComponent<CapsuleCollider> ().enabled = false;
				}
				// This disables this very script, so FixedUpdate stops running after death.
				if (GetComponent<AnimalScript> ()) {
					GetComponent<AnimalScript> ().enabled = false;
				}
				if (GetComponent<NavMeshAgent> ()) {
					GetComponent<NavMeshAgent> ().enabled = false;
				}
				
				if (GetComponent<Rigidbody> ()) {
					GetComponent<Rigidbody> ().isKinematic = true;
				}
				
				// Only children named exactly radarSprite are hidden; other sprites stay visible.
				sprites = gameObject.GetComponentsInChildren<SpriteRenderer> ();
				foreach (SpriteRenderer sr in sprites) {
					if (sr.transform.name == "radarSprite") {
						sr.transform.gameObject.SetActive (false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 1000 damage with no blood: enough to kill from any health up to 1000 in one call.
	/// </summary>
	public void CallGetHitFromAnimator(){
		GetHit(1000, false);
	}
	
	/// <summary>
	/// Contact with a collider tagged PlayerCar kills the animal the same way as the animator call.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if (col.gameObject.CompareTag ("PlayerCar")) {
			GetHit(1000, false);
		}
	}
}
