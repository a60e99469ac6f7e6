using UnityEngine;
using System.Collections.Generic;
using Invector.CharacterController;

/// <summary>
/// Deals damage to a tagged collider only while the linked EnemyAI_Alternate has its hitting flag set.
/// </summary>
public class AnimalAttack : MonoBehaviour {
	public EnemyAI_Alternate wai;
	public List<string> HitObjectTags;
	public int damage;
	private Damage dmg;

	void Start () {
	}

	void OnTriggerEnter(Collider col){
		if(HitObjectTags.Contains(col.gameObject.tag) && wai && wai.hitting){
			// Assumes every collider with a listed tag carries a vTopDownController.
			if (col.GetComponent<vTopDownController> ().currentHealth > 0) {
				col.GetComponent<vTopDownController> ().CustomDamage (damage);
				// Clearing hitting limits each attack to one hit, even when several trigger
				// entries happen.
				wai.hitting = false;
			}
		}
	}
}
