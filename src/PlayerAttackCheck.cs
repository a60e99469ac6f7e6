/*
 * Deals a melee hit when this collider touches something. OnTriggerEnter lets a contact through
 * only for a listed tag, the specialMelee slot and an open hit window on the player. ApplyDamage
 * then picks a handler, checking components before tags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class PlayerAttackCheck : MonoBehaviour
{
	public HittingObject hittingObject;

	public PlayerScript ps;
	public int damage = 50;
	public bool showBlood = true;

	public enum HittingObject
	{
		rightHand,
		leftHand,
		rightFoot,
		leftFoot,
		specialMelee,
	};

	public List<string> targetTags;
	public bool activateRagdoll;

	/// <summary>
	/// The branches are tested in order and only the first match acts, so an object with
	/// EnemyAI_Alternate counts as an enemy whatever its tag. For enemies and animals, SetCanBeHit
	/// is called before GetHit, and only when canBeHit is true. A landed enemy hit also takes 10
	/// from this object's WeaponHealth when the object is named "Spear".
	/// </summary>
	public void ApplyDamage(Collider col)
	{
		if(col.gameObject.GetComponent<EnemyAI_Alternate>())
		{
			if(col.gameObject.GetComponent<EnemyAI_Alternate>().canBeHit)
			{
				col.gameObject.GetComponent<EnemyAI_Alternate>().SetCanBeHit();
				col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(damage, showBlood);

				if(this.gameObject.name == "Spear")
				{
					GetComponent<WeaponHealth>().DecreaseWeaponHealth(10);
				}
			}
		}
		else if(col.gameObject.GetComponent<AnimalScript>())
		{
			if(col.gameObject.GetComponent<AnimalScript>().canBeHit)
			{
				col.gameObject.GetComponent<AnimalScript>().SetCanBeHit();
				col.gameObject.GetComponent<AnimalScript>().GetHit(damage, showBlood);
				Debug.Log("Player hit");
			}
		}
		else if(col.gameObject.CompareTag("Tree"))
		{
			col.gameObject.GetComponent<TreeHealth>().GetHit();
		}
		else if(col.gameObject.CompareTag("Rock"))
		{
			col.gameObject.GetComponent<StoneMine>().GetHit();
		}
		else if(col.gameObject.CompareTag("Fence"))
		{
			col.gameObject.GetComponent<FenceHealth>().GetHit();
		}
		else if(col.gameObject.CompareTag("Animal"))
		{
			// nothing for now!
		}
	}

	void OnTriggerEnter(Collider col)
	{
		// All three conditions must hold, so slots other than specialMelee never deal damage
		// through this path.
		if(targetTags.Contains(col.gameObject.tag) && hittingObject == HittingObject.specialMelee && ps.meleeHitting)
		{
			ApplyDamage(col);
		}
	}
}
