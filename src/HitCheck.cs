/*
 * A hit volume on an attacker's limb or weapon. On trigger entry it damages the player controller
 * of an object with a listed tag, but only during the owner's hitting window. A damage type is
 * applied only when it matches the owner's attack type, and after a hit it clears the owner's
 * hitting flag so each swing lands once.
 */
using UnityEngine;
using System.Collections.Generic;
public class HitCheck : MonoBehaviour {

	public AttackType Attack_Type;
	public float Weapon_ReHit_Time;
	public float Weapon_Attack_Range;
	public string[] MeleeWeapon_Animation;

	public bool hasWeapon;

	public EnemyAI_Alternate eai;
	public List<string> HitObjectTags;
	public int damage;
	private Damage dmg;

	private void Start()
	{
		
	}

	private void OnTriggerEnter(Collider col)
	{
        // The collider must have a vTopDownController; otherwise reading its health throws.
        // Targets already at 0 health are skipped.
        if (HitObjectTags.Contains(col.gameObject.tag) && eai && eai.hitting
        && col.GetComponent<Invector.CharacterController.vTopDownController>().currentHealth > 0)
        {
            if (eai.Current_Attack_Type == EnemyAI_Alternate.ATTACK_TYPE.HandToHand)
            {
                if (Attack_Type == AttackType.Hand2Hand)
                {
                    col.GetComponent<Invector.CharacterController.vTopDownController>().CustomDamage(damage);
                    eai.hitting = false;
                }
            }
            else if (eai.Current_Attack_Type == EnemyAI_Alternate.ATTACK_TYPE.MeleeWeapon &&
            Attack_Type == AttackType.MeleeWeapon)
            {
                col.GetComponent<Invector.CharacterController.vTopDownController>().CustomDamage(damage);
                eai.hitting = false;
            }
        }
    }

	public enum AttackType { Hand2Hand, MeleeWeapon }
}
