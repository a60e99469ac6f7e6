/*
 * Tracks spear durability: each hit subtracts damage, and at zero or below the player is switched
 * to hand combat, one spear is removed through GameManager, a warning is shown and the value
 * resets to 100.
 */
using UnityEngine;

public class WeaponHealth : MonoBehaviour {


	private GameManager GM;
	private UIController UIC;
	private PlayerScript PS;

	public int WeaponHealthValue = 100;

	void Start () {
		GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		UIC = GameObject.Find ("UIController").GetComponent<UIController> ();
		PS = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerScript> ();
	}

	public void DecreaseWeaponHealth (int DamageValue) {

		WeaponHealthValue = WeaponHealthValue - DamageValue;

		if (WeaponHealthValue <= 0) {
			DisableWeapon ();
			UIC.ShowWarning ("Spear was destroyed... Craft a new one.");
		}
	}

	public void DisableWeapon () {
		PS.Select_HandCombat();
		GM.RemoveSpear (1);
		WeaponHealthValue = 100;
			
	}
}
