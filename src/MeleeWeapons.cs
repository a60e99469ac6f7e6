using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
/// <summary>
/// The melee weapons an NPC holds under its right forearm. Only the equipped one is shown, and its
/// range becomes the NPC's stopping distance.
/// </summary>
public class MeleeWeapons : MonoBehaviour {

	public List<HitCheck> AvailableMeleeWeapon = new List<HitCheck>();
	public HitCheck Current_Equipped_Weapon;

	/// <summary>
	/// Picks one of AvailableMeleeWeapon at random, so the list must not be empty.
	/// </summary>
	public void EquipMeleeWeapon()
	{
		Current_Equipped_Weapon = AvailableMeleeWeapon[Random.Range(0, AvailableMeleeWeapon.Count)];
		foreach (HitCheck h in AvailableMeleeWeapon) { h.gameObject.SetActive(h == Current_Equipped_Weapon); }
		GetComponent<NavMeshAgent>().stoppingDistance = Current_Equipped_Weapon.Weapon_Attack_Range;
	}
}
