using UnityEngine;
/// <summary>
/// A ranged weapon held under an NPC's right forearm. attack_Per_Busts counts the shots left in
/// the current burst; Weapon_Reload_Time is the delay before a spent burst is refilled.
/// </summary>
public class WeaponScript : MonoBehaviour {

	public bool hasWeapon;
	public int attack_Per_Busts = 3;
	public float Weapon_Attack_Range;
	public float Weapon_Reload_Time = 2;
	public GameObject ArrowMesh;
}
