using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// The ranged weapons an NPC holds under its right forearm. Only the equipped one is shown; it
/// fires a projectile per shot, and its range becomes the NPC's stopping distance.
/// </summary>
public class RangedWeapons : MonoBehaviour {

	public List<WeaponScript> AvailableRangedWeapons = new List<WeaponScript>();
	public WeaponScript Current_Equipped_Weapon;
	public bool lookingAtEnemy;
	private int burstLimit;

	/// <summary>
	/// Picks one of AvailableRangedWeapons at random, so the list must not be empty. Its shots left
	/// at this moment become the burst size that ResetBurstLimit refills.
	/// </summary>
	public void EquipRangedWeapon()
	{
		Current_Equipped_Weapon = AvailableRangedWeapons[Random.Range(0, AvailableRangedWeapons.Count)];
		foreach (WeaponScript w in AvailableRangedWeapons) { w.gameObject.SetActive(w == Current_Equipped_Weapon); }
		GetComponent<NavMeshAgent>().stoppingDistance = Current_Equipped_Weapon.Weapon_Attack_Range;
		burstLimit = Current_Equipped_Weapon.attack_Per_Busts;
	}

	void FixedUpdate()
	{
		// The ray starts at the weapon and follows the NPC's facing with no length limit; only the
		// first collider it meets counts.
		RaycastHit hit;
		lookingAtEnemy = Current_Equipped_Weapon
			&& Physics.Raycast(Current_Equipped_Weapon.transform.position, transform.forward, out hit)
			&& hit.collider.CompareTag("Player");
	}

	/// <summary>
	/// One shot. The projectile prefab needs a Rigidbody and Arrows, which deals the damage.
	/// </summary>
	public void FireButton()
	{
		GameObject clone = Instantiate (Current_Equipped_Weapon.ArrowMesh, Current_Equipped_Weapon.transform.position, Current_Equipped_Weapon.transform.rotation) as GameObject;
		clone.GetComponent<Rigidbody> ().velocity = clone.transform.forward * 20;
	}

	public IEnumerator ResetBurstLimit()
	{
		yield return new WaitForSeconds(Current_Equipped_Weapon.Weapon_Reload_Time);
		Current_Equipped_Weapon.attack_Per_Busts = burstLimit;
	}
}
