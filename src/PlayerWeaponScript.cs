/*
 * Gives the player three attacks that all start from fireRaycastOrigin: an instant hitscan shot, a
 * thrown blade and a fired arrow. Fire casts a ray forward and, when the first collider hit has a
 * tag listed in enemyTags, passes damage to that object's EnemyAI_Alternate or AnimalScript
 * according to its tag. The blade and arrow variants spawn a prefab at the origin and give its
 * Rigidbody a speed of 20 along its own forward axis.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerWeaponScript : MonoBehaviour {

	public List<string> enemyTags;
	public int damage;

	public AudioClip fireSound;
	public GameObject muzzleFlash;
	public GameObject hitMark;
	public GameObject bladeMesh;
	public GameObject ArrowMesh;
	public Transform fireRaycastOrigin;



	// Use this for initialization
	void Start () {
	}

	public void Fire(){
		// The sound plays before the raycast, so a shot that hits nothing is still heard.
		GetComponent<AudioSource> ().PlayOneShot (fireSound);
		RaycastHit hit;

		if (Physics.Raycast (fireRaycastOrigin.position, fireRaycastOrigin.forward, out hit)) {
			// A tag must appear in enemyTags and also match one of the tag checks below before any
			// damage is applied.
			if (enemyTags.Contains (hit.collider.tag)) {
				//Normal Enemy
				if (hit.collider.CompareTag ("Enemy")) {
					EnemyAI_Alternate eAI = hit.collider.gameObject.GetComponent<EnemyAI_Alternate> ();
					eAI.GetHit (damage, true);
				} 
				//PedestrianAI Enemy
				else if (hit.collider.CompareTag ("Pedestrian")) {
					
				} 
				//NPC Enemy
				else if (hit.collider.CompareTag ("NPC")) {
					hit.collider.gameObject.GetComponent<AnimalScript> ().GetHit (damage, true);
				}
				 
			} else if (!hit.collider.isTrigger) {
				
			}
		}
	}





	public void ThrowBladeAttack(){
		GameObject clone = Instantiate (bladeMesh, fireRaycastOrigin.transform.position, fireRaycastOrigin.transform.rotation) as GameObject;
		// The clone was spawned with the origin's rotation, so its forward is the origin's
		// forward.
		clone.GetComponent<Rigidbody> ().velocity = clone.transform.forward * 20;
	}

	public void BowShoot(){
		GameObject clone = Instantiate (ArrowMesh, fireRaycastOrigin.transform.position, fireRaycastOrigin.transform.rotation) as GameObject;
		clone.GetComponent<Rigidbody> ().velocity = clone.transform.forward * 20;
		GetComponent<AudioSource> ().PlayOneShot (fireSound);
	}

	public void BowShoot(GameObject CurrentTarget){
		GameObject clone = Instantiate (ArrowMesh, fireRaycastOrigin.transform.position, fireRaycastOrigin.transform.rotation) as GameObject;
		// Aims one unit above the target's pivot, so the arrow flies toward the body rather than
		// the feet.
		clone.transform.LookAt (new Vector3 (CurrentTarget.transform.position.x, CurrentTarget.transform.position.y + 1f, CurrentTarget.transform.position.z));
		clone.GetComponent<Rigidbody> ().velocity = clone.transform.forward * 20;
		GetComponent<AudioSource> ().PlayOneShot (fireSound);
	}

}
