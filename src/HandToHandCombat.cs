/*
 * Attack range and seconds between punches for hand-to-hand attackers.
 */
using UnityEngine;
public class HandToHandCombat : MonoBehaviour {

	public float Hand2Hand_AttackRange;
	public float Hand2Hand_Attack_Speed = 3;
}
