/*
 * Acts as an enemy's vision trigger and puts the parent enemy onto the player or a fixed target.
 * Front, Camera and RunOnSight triggers only arm a per-physics-step linecast while the player is
 * inside. AlertEnemy runs when that line's first hit is tagged Player. RearVision triggers instead
 * fire on OnTriggerStay when the player is standing and not named PoliceDisguise. Every branch
 * that fires deactivates this trigger object, so each trigger detects once.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

public class PlayerDetectedAnimal : MonoBehaviour {
	public enum VisionType{FrontVision, RearVision, Camera, RunOnSight};
	public VisionType visionType;
	public GameObject parentEnemyObject;
	public GameObject[] enemiesAll;
	private PlayerScript playerScript;
	public bool castLine;
	/// <summary>
	/// Filled by the linecast; AlertEnemy reads hit.collider from it, so that method assumes a
	/// linecast has just hit the player.
	/// </summary>
	public RaycastHit hit;
	public GameObject caughtText;
	public Transform runOnSightTarget;
	
	void Start () {
		playerScript = GameObject.Find("GameManager").GetComponent<GameManager>().player.GetComponent<PlayerScript>();
	}
	
	void FixedUpdate(){
		if (castLine) {
			// The line runs from 1.3 units above the enemy's pivot to 0.6 units above the
			// player's; any collider in between blocks detection.
			if(Physics.Linecast(new Vector3(parentEnemyObject.transform.position.x, parentEnemyObject.transform.position.y + 1.3f, parentEnemyObject.transform.position.z),
			                    new Vector3(playerScript.gameObject.transform.position.x, playerScript.gameObject.transform.position.y+0.6f, playerScript.gameObject.transform.position.z),
			                    out hit)){
				if(hit.collider.CompareTag("Player")){
					AlertEnemy();
				}
			}
		}
	}
	
	public void AlertEnemy(){
		// Front vision stops circling, restoring the agent's stopping distance from
		// RunCirclesNavMesh, then chases the player and alerts partners.
		if (visionType == VisionType.FrontVision) {
			if (parentEnemyObject.GetComponent<RunCirclesNavMesh> () && parentEnemyObject.GetComponent<RunCirclesNavMesh> ().enabled) {
				parentEnemyObject.GetComponent<NavMeshAgent> ().stoppingDistance = parentEnemyObject.GetComponent<RunCirclesNavMesh> ().nmaStoppingDistance;
				parentEnemyObject.GetComponent<RunCirclesNavMesh> ().enabled = false;
			}
			parentEnemyObject.GetComponent<Animator> ().SetBool ("StartAnim", false);
			parentEnemyObject.GetComponent<AICharacterControl> ().target = hit.collider.gameObject.transform;
			parentEnemyObject.GetComponent<EnemyAI_Alternate> ().playerDetected = true;
			
			parentEnemyObject.GetComponent<EnemyAI_Alternate> ().AlertPartners ();
			
			gameObject.SetActive(false);
		} else if (visionType == VisionType.Camera) {
			GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailed", 1f);
			caughtText.SetActive(true);
			Debug.Log (parentEnemyObject.name);
			if (parentEnemyObject.GetComponent<AICharacterControl>()) {
				if (parentEnemyObject.GetComponent<RunCirclesNavMesh> () && parentEnemyObject.GetComponent<RunCirclesNavMesh> ().enabled) {
					parentEnemyObject.GetComponent<NavMeshAgent> ().stoppingDistance = parentEnemyObject.GetComponent<RunCirclesNavMesh> ().nmaStoppingDistance;
					parentEnemyObject.GetComponent<RunCirclesNavMesh> ().enabled = false;
				}
				parentEnemyObject.GetComponent<Animator> ().SetBool ("StartAnim", false);
				parentEnemyObject.GetComponent<AICharacterControl> ().target = hit.collider.gameObject.transform;
				parentEnemyObject.GetComponent<EnemyAI_Alternate>().playerDetected = true;
				parentEnemyObject.GetComponent<EnemyAI_Alternate>().AlertPartners();
				parentEnemyObject.GetComponent<NavMeshAgent> ().speed = 0.8f;
				gameObject.SetActive(false);
			}else {
				gameObject.SetActive(false);
			}
		} else if (visionType == VisionType.RunOnSight) {
			GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailed", 2f);
			caughtText.SetActive(true);
			Debug.Log (parentEnemyObject.name);
			if (parentEnemyObject.GetComponent<AICharacterControl>()) {
				parentEnemyObject.GetComponent<Animator> ().SetBool ("StartAnim", false);
				parentEnemyObject.GetComponent<AICharacterControl> ().target = runOnSightTarget;
				parentEnemyObject.GetComponent<NavMeshAgent> ().speed = 1f;
				gameObject.SetActive(false);
			}else {
				gameObject.SetActive(false);
			}
		}
		} void OnTriggerEnter(Collider col){
			if (col.gameObject.CompareTag ("Player") 
			    && visionType != VisionType.RearVision) {
				castLine = true;
			}
		}
		
		void OnTriggerExit(Collider col){
			if (col.gameObject.CompareTag ("Player") 
			    && visionType != VisionType.RearVision) {
				castLine = false;
			}
		}
		
		/// <summary>
		/// Rear detection needs no line of sight; crouching or being named PoliceDisguise avoids
		/// it.
		/// </summary>
		void OnTriggerStay(Collider col){
			if (col.gameObject.CompareTag ("Player") 
			    && visionType == VisionType.RearVision 
			    && playerScript.vtdc.crouch == false
			    && col.gameObject.name != "PoliceDisguise") {
				if (parentEnemyObject.GetComponent<RunCirclesNavMesh> () && parentEnemyObject.GetComponent<RunCirclesNavMesh> ().enabled) {
					parentEnemyObject.GetComponent<NavMeshAgent> ().stoppingDistance = parentEnemyObject.GetComponent<RunCirclesNavMesh> ().nmaStoppingDistance;
					parentEnemyObject.GetComponent<RunCirclesNavMesh> ().enabled = false;
				}
				parentEnemyObject.GetComponent<Animator> ().SetBool ("StartAnim", false);
				parentEnemyObject.GetComponent<AICharacterControl> ().target = col.gameObject.transform;
				parentEnemyObject.GetComponent<EnemyAI_Alternate> ().playerDetected = true;
				parentEnemyObject.GetComponent<EnemyAI_Alternate> ().AlertPartners ();
				
				gameObject.SetActive (false);
			}
		}
	}
