/*
 * Runs the player's combat and interaction. UI buttons and animation callbacks call its public
 * methods. It shows and hides HUD buttons and weapon meshes and passes animation changes on to
 * vtdc. Each attack start schedules its End method with Invoke, and that method restores stick
 * input. saz supplies the target for special attacks and the crate to carry. isAttacking,
 * inDynamicAction and swimAnimatorValue decide whether a new attack may start. Water collisions
 * fade the animator's Swim float up or down with coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Invector.CharacterController;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerScript : MonoBehaviour {

	public vTopDownController vtdc;
	public PlayerWeaponScript player_weapon;
	public GameManager GM;
	public UIController UIC;
	public SpecialAttackZoneScript saz;

	public enum WeaponState { None, Melee };

	private AudioSource audioSource;
	private Animator animator;

	public bool isGunEquipped = false;
	public bool isFiring = false;
	/// <summary>
	/// This is the damage window that PlayerAttackCheck reads. It is only changed by
	/// SetMeleeHittingTrue and SetMeleeHittingFalse.
	/// </summary>
	public bool meleeHitting = false;
	public bool isAttacking = false;
	public bool isNearWater = false;
	/// <summary>
	/// True while a crate is carried. Melee starts are refused and the carry animation stays on
	/// until the crate is dropped.
	/// </summary>
	public bool inDynamicAction = false;

	public GameObject Attack_Button;
	public GameObject SpecialAttack_Button;
	public GameObject CrouchButton;
	public GameObject FireButton;
	public GameObject MeleeButtonA;
	public GameObject MeleeButtonB;
	public GameObject MeleeButtonC;
	public GameObject GunMesh;
	public GameObject EquippedMeleeWeaponMesh;
	public GameObject Weapon_Axe;
	public GameObject Weapon_Spear;
	public GameObject Weapon_Bow;
	public GameObject Weapon_BowArrow;
	/// <summary>
	/// Entries may be null or dead. CheckDistance removes those entries while it looks for the
	/// nearest target.
	/// </summary>
	public List<GameObject> enemiesInSight;
	public GameObject currentFireTarget;
	public GameObject swim_lineRenderer;

	/// <summary>
	/// Mirrors the animator's Swim float. Any value other than exactly 0 blocks melee starts.
	/// </summary>
	float swimAnimatorValue = 0.0f;

	public AudioClip[] meleeAttackAudios;

	public WeaponState weaponState = WeaponState.None;
	public Transform TempTransform;
	/// <summary>
	/// Running minimum used by CheckDistance, which resets it to 100 after each call. With the
	/// default, only enemies closer than 100 units can become the target.
	/// </summary>
	public float closestDistance = 100;

	public void EnableOpenWorldSliders(bool isEnable)
	{
		// All three components must be on this same GameObject, or the GetComponent result is null
		// and the assignment throws.
		this.gameObject.GetComponent<TemperatureManager>().enabled = isEnable;
		this.gameObject.GetComponent<ThirstManager>().enabled = isEnable;
		this.gameObject.GetComponent<HungerManager>().enabled = isEnable;
	}

	void Start () {
		// This replaces any inspector value of vtdc, GM and UIC. Objects named exactly
		// "GameManager" and "UIController" must exist, or Find returns null and the GetComponent
		// call throws.
		vtdc = GetComponent<vTopDownController>();
		audioSource = GetComponent<AudioSource>();
		animator = GetComponent<Animator>();
		GM = GameObject.Find("GameManager").GetComponent<GameManager>();
		UIC = GameObject.Find("UIController").GetComponent<UIController>();
	}

	void FixedUpdate()
	{
		// While the player is dead and the special-attack target still has health, the target is
		// cross-faded to "Alert" on every physics step.
		if(saz.currentTarget && vtdc.currentHealth <= 0 && saz.currentTarget.GetComponent<HealthManager>().health > 0)
		{
			saz.currentTarget.GetComponent<Animator>().CrossFade("Alert", 0.07f);
		}
	}

	public void Select_HandCombat()
	{
		SpecialAttack_Button.SetActive(false);
		Attack_Button.SetActive(true);
		CrouchButton.SetActive(true);
		MeleeButtonA.SetActive(false);
		MeleeButtonB.SetActive(false);
		MeleeButtonC.SetActive(false);
		EquippedMeleeWeaponMesh.SetActive(false);
		FireButton.SetActive(false);
		GunMesh.SetActive(false);
	}

	public void Select_Axe()
	{
		SpecialAttack_Button.SetActive(false);
		Attack_Button.SetActive(false);
		CrouchButton.SetActive(true);
		MeleeButtonA.SetActive(true);
		MeleeButtonB.SetActive(false);
		MeleeButtonC.SetActive(false);
		EquippedMeleeWeaponMesh.SetActive(false);
		// The old mesh is hidden before the field is reassigned, which keeps one melee mesh
		// visible at a time. Select_HandCombat only hides the mesh and keeps the reference.
		EquippedMeleeWeaponMesh = Weapon_Axe.gameObject;
		EquippedMeleeWeaponMesh.SetActive(true);
		FireButton.SetActive(false);
		GunMesh.SetActive(false);
	}

	public void Select_Spear()
	{
		SpecialAttack_Button.SetActive(false);
		Attack_Button.SetActive(false);
		CrouchButton.SetActive(true);
		MeleeButtonA.SetActive(false);
		MeleeButtonB.SetActive(true);
		MeleeButtonC.SetActive(false);
		EquippedMeleeWeaponMesh.SetActive(false);
		EquippedMeleeWeaponMesh = Weapon_Spear.gameObject;
		EquippedMeleeWeaponMesh.SetActive(true);
		FireButton.SetActive(false);
		GunMesh.SetActive(false);
	}

	public void Select_Bow()
	{
		SpecialAttack_Button.SetActive(false);
		Attack_Button.SetActive(false);
		CrouchButton.SetActive(true);
		MeleeButtonA.SetActive(false);
		MeleeButtonB.SetActive(false);
		MeleeButtonC.SetActive(true);
		EquippedMeleeWeaponMesh.SetActive(false);
		EquippedMeleeWeaponMesh = Weapon_Bow.gameObject;
		EquippedMeleeWeaponMesh.SetActive(true);
		FireButton.SetActive(false);
		GunMesh.SetActive(false);
	}

	public void SelectNextWeapon()
	{
		// Cycles None -> Melee -> None. A new WeaponState must be added before Melee or the wrap
		// will skip it.
		if (weaponState == WeaponState.Melee)
		{
			weaponState = WeaponState.None;
		}
		else
		{
			weaponState++;
		}

		// Both states show SpecialAttack and Crouch. Melee shows whichever mesh the last Select_
		// call put in EquippedMeleeWeaponMesh.
		if (weaponState == WeaponState.None)
		{
			SpecialAttack_Button.SetActive(true);
			Attack_Button.SetActive(true);
			CrouchButton.SetActive(true);
			MeleeButtonA.SetActive(false);
			MeleeButtonB.SetActive(false);
			MeleeButtonC.SetActive(false);
			EquippedMeleeWeaponMesh.SetActive(false);
			FireButton.SetActive(false);
			GunMesh.SetActive(false);
		}
		else if (weaponState == WeaponState.Melee)
		{
			SpecialAttack_Button.SetActive(true);
			Attack_Button.SetActive(false);
			CrouchButton.SetActive(true);
			MeleeButtonA.SetActive(true);
			MeleeButtonB.SetActive(false);
			MeleeButtonC.SetActive(false);
			EquippedMeleeWeaponMesh.SetActive(true);
			FireButton.SetActive(false);
			GunMesh.SetActive(false);
		}
	}

	public void Equip_Unequip_Gun()
	{
		// Toggles the gun. While it is equipped, crouch and both attack buttons are hidden and
		// only Fire is shown.
		if(isGunEquipped == false)
		{
			isGunEquipped = true;

			SpecialAttack_Button.SetActive(false);
			Attack_Button.SetActive(false);
			FireButton.SetActive(true);
			CrouchButton.SetActive(false);
			GunMesh.SetActive(true);
		}
		else if(isGunEquipped == true)
		{
			isGunEquipped = false;

			SpecialAttack_Button.SetActive(true);
			Attack_Button.SetActive(true);
			CrouchButton.SetActive(true);
			FireButton.SetActive(false);
			GunMesh.SetActive(false);
		}
	}

	public void CheckDistance()
	{
		// The loop runs over a copy, so removing entries from enemiesInSight does not break the
		// enumeration. A null entry is removed through IndexOf(null), which finds the first null
		// in the list.
		foreach(GameObject go in enemiesInSight.ToArray())
		{
			if(go == null)
			{
				enemiesInSight.RemoveAt(enemiesInSight.IndexOf(go));
			}
			else if(!go.GetComponent<EnemyAI_Alternate>().isDead)
			{
				float targetDistance = Vector3.Distance(go.transform.position, this.transform.position);
				// Example: live enemies at 30 and 12 units. closestDistance drops from 100 to 30
				// and then to 12, and the second enemy becomes currentFireTarget.
				if(targetDistance < closestDistance)
				{
					closestDistance = targetDistance;
					currentFireTarget = go;
				}
			}
			else
			{
				enemiesInSight.RemoveAt(enemiesInSight.IndexOf(go));
			}
		}
		// currentFireTarget is not cleared at the start. If no enemy is closer than
		// closestDistance, the previous target stays and is still faced. The look point uses the
		// player's own height, so the player only turns about the vertical axis.
		if(currentFireTarget)
		{
			transform.LookAt(new Vector3(currentFireTarget.transform.position.x, this.transform.position.y, currentFireTarget.transform.position.z));
		}
		closestDistance = 100;
	}

	// Gun Firing Start
	public void Firing()
	{
		isFiring = true;
		vtdc.SetFiringStart();
	}

	// Gun Firing End
	public void StopFiring()
	{
		// Clearing the target here means the next CheckDistance picks a target from scratch.
		isFiring = false;
		closestDistance = 100;
		currentFireTarget = null;
		vtdc.SetFiringStop();
	}

	// Gun Fire Instantiate
	public void WeaponFire()
	{
		player_weapon.Fire();
		CheckDistance();
	}

	public void BowAim()
	{
		vtdc.SetBowAim();
		CheckDistance();
	}
		
	public void BowShootAndRelease()
	{
		// Widens the range so the CheckDistance in BowWeaponShoot considers enemies up to 200
		// units away. That call then sets the range back to 100.
		closestDistance = 200;
		currentFireTarget = null;
		vtdc.SetBowShootAndRelease();
	}

	public void BowWeaponShoot()
	{
		// An arrow is only removed when one is available. Without a target, BowShoot is called
		// with no argument.
		if(GM.ArrowCount > 0)
		{
			CheckDistance();
			if(currentFireTarget)
			{
				player_weapon.BowShoot (currentFireTarget);
			}
			else
			{
				player_weapon.BowShoot();
			}
			GM.RemoveArrow(1);
		}
		else
		{
			UIC.ShowWarning("Player is out of Arrows...Craft more.");
		}
	}

	public void EnableArrowMesh()
	{
		Weapon_BowArrow.SetActive(true);
	}

	public void DisableArrowMesh()
	{
		Weapon_BowArrow.SetActive(false);
	}

	public void ThrowBladesFire()
	{
		CheckDistance();
		player_weapon.ThrowBladeAttack();
	}

	public void ThrowBladesStart()
	{
		if(!isAttacking)
		{
			// Attacks only start from the "Free Movement" or "Free Crouch" states on layer 0. The
			// Invoke ends the throw after 2 seconds if ThrowBladesEnd has not been called already.
			if(animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
			{
				isAttacking = true;
				vtdc.receiveLeftStickInput = false;
				vtdc.ThrowBladesAnimationStart();
				Invoke("ThrowBladesEnd", 2f);
			}
		}
	}

	public void ThrowBladesEnd()
	{
		// Cancels the pending timed call, so calling this before the 2 seconds pass leaves no
		// second call waiting.
		CancelInvoke("ThrowBladesEnd");
		isAttacking = false;
		vtdc.ThrowBladesAnimationEnd();
		vtdc.receiveLeftStickInput = true;
	}

	public void SpecialAttack()
	{
		if(vtdc.currentHealth > 0)
		{
			if(saz.currentTarget)
			{
				gameObject.transform.LookAt(saz.currentTarget.transform);
				// Compares the target's yaw with the player's yaw after the player has turned to
				// face it. Within 90 degrees means both face roughly the same way (approach from
				// behind), also across 0/360, which gives the knockout; every other case gives a
				// counter knockout.
				if(saz.currentTarget.transform.localEulerAngles.y <= transform.localEulerAngles.y + 90 && saz.currentTarget.transform.localEulerAngles.y >= transform.localEulerAngles.y - 90)
				{
					KnockOutAttackStart();
				}
				else if(saz.currentTarget.transform.localEulerAngles.y <= transform.localEulerAngles.y + 360 && saz.currentTarget.transform.localEulerAngles.y >= transform.localEulerAngles.y + 270)
				{
					KnockOutAttackStart();
				}
				else if(saz.currentTarget.transform.localEulerAngles.y <= transform.localEulerAngles.y - 270 && saz.currentTarget.transform.localEulerAngles.y >= transform.localEulerAngles.y - 360)
				{
					KnockOutAttackStart();
				}
				else
				{
					CounterKnockOutAttack();
				}
			}
		}
	}

	// KnockOut Special Attack
	public void KnockOutAttackStart()
	{
		// The target must exist and have health left, and the player must be in a free movement or
		// crouch state. Otherwise nothing happens.
		if(saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0)
		{
			if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
			{
				vtdc.receiveLeftStickInput = false;
				gameObject.transform.LookAt(saz.currentTarget.transform);
				saz.currentTarget.transform.LookAt(gameObject.transform);
				// LookAt turns the target to face the player, and the extra 180 degrees turns its
				// back to the player.
				saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 180f , saz.currentTarget.transform.localEulerAngles.z);
				if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
				{
					// Moves the player forward along its new facing by the flat distance between
					// the two localPositions, minus a gap. Example: 3 units apart while standing
					// moves 2.4 and leaves 0.6. The crouch branch leaves 0.8.
					transform.Translate(0f, 0f, Vector3.Distance(new Vector3(gameObject.transform.localPosition.x, 0f, gameObject.transform.localPosition.z), new Vector3(saz.currentTarget.transform.localPosition.x, 0f, saz.currentTarget.transform.localPosition.z))-0.6f);
				}
				else if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
				{
					transform.Translate(0f, 0f, Vector3.Distance(new Vector3(gameObject.transform.localPosition.x, 0f, gameObject.transform.localPosition.z), new Vector3(saz.currentTarget.transform.localPosition.x, 0f, saz.currentTarget.transform.localPosition.z))-0.8f);
				}

				// Stops the target and strips its movement, AI and physics components. None of the
				// End methods restore them, so the victim stays immobile.
				saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;
				Destroy(saz.currentTarget.GetComponent<AICharacterControl>());
				Destroy(saz.currentTarget.GetComponent<ThirdPersonCharacter>());
				Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
				Destroy(saz.currentTarget.GetComponent<Rigidbody>());

				// FindChild looks only at direct children. The vision object is switched off only
				// when it exists.
				if(saz.currentTarget.transform.FindChild("EnemyVisionFront"))
				{
					saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
				}

				// Animate Victim
				saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;
				// Root motion is turned off just before this, so the animation plays without
				// moving the target.
				saz.currentTarget.GetComponent<Animator>().Play("GetKnockOutAnim1");

				// Animate Player
				vtdc.SetKnockoutStart();

				// Maintaint Knockout Duration
				Invoke("KnockOutAttackEnd", 5f);
			}
		}
	}

	// KnockOut Special Attack
	public void KnockOutAttackEnd()
	{
		// Restores stick input and clears saz.currentTarget, so another special attack needs a new
		// target from saz.
		vtdc.SetKnockoutEnd();
		vtdc.receiveLeftStickInput = true;
		if(saz.currentTarget)
		{
			saz.currentTarget = null;
		}
	}

	// Counter KnockOut Special Attack
	public void CounterKnockOutAttack()
	{
		CounterKnockOutAttack1Start();
	}

	// Counter KnockOut Special Attack
	public void CounterKnockOutAttack1Start()
	{
		if(saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0)
		{
			if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
			{
				vtdc.receiveLeftStickInput = false;
				gameObject.transform.LookAt(saz.currentTarget.transform);
				saz.currentTarget.transform.LookAt(gameObject.transform);
				// The target is turned 30 degrees away from facing the player, not 180. The gap
				// below uses full 3D distance, height included, unlike the knockout.
				saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 30f , saz.currentTarget.transform.localEulerAngles.z);
				if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
				{
					transform.Translate(0f, 0f, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition)-0.5932034f);
				}
				else if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
				{
					transform.Translate(0f, 0f, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition)-0.3f);
				}

				saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;
				Destroy(saz.currentTarget.GetComponent<AICharacterControl>());
				Destroy(saz.currentTarget.GetComponent<ThirdPersonCharacter>());
				Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
				Destroy(saz.currentTarget.GetComponent<Rigidbody>());

				if(saz.currentTarget.transform.FindChild("EnemyVisionFront"))
				{
					saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
				}

				// Animate Victim
				saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;
				saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOutAnim1",0.3f);

				// Animate Player
				vtdc.SetCounterKnockoutStart();

				// Maintaint Knockout Duration
				Invoke("CounterKnockOutAttack1End", 3f);
			}
		}
	}

	// Counter KnockOut Special Attack
	public void CounterKnockOutAttack1End()
	{
		vtdc.SetCounterKnockoutEnd();
		vtdc.receiveLeftStickInput = true;
		if(saz.currentTarget)
		{
			saz.currentTarget = null;
		}
	}

	// Counter KnockOut Special Attack 2
	public void CounterKnockOutAttack2Start()
	{
		if(saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0)
		{
			if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
			{
				vtdc.receiveLeftStickInput = false;
				gameObject.transform.LookAt(saz.currentTarget.transform);
				saz.currentTarget.transform.LookAt(gameObject.transform);
				// Unlike variant 1, the target is not rotated again and stays facing the player.
				if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
				{
					transform.Translate(0f, 0f, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition)-1f);
				}
				else if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
				{
					transform.Translate(0f, 0f, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition)-0.8f);
				}

				saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;
				Destroy(saz.currentTarget.GetComponent<AICharacterControl>());
				Destroy(saz.currentTarget.GetComponent<ThirdPersonCharacter>());
				Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
				Destroy(saz.currentTarget.GetComponent<Rigidbody>());

				if(saz.currentTarget.transform.FindChild("EnemyVisionFront"))
				{
					saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
				}

				// Animate Victim
				saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;
				// A cross-fade of 0 switches the victim's animation at once.
				saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOut2Anim1",0f);

				// Animate Player
				vtdc.SetCounterKnockout2Start();

				// Maintaint Knockout Duration
				Invoke("CounterKnockOutAttack2End", 2f);
			}
		}
	}

	// Counter KnockOut Special Attack
	public void CounterKnockOutAttack2End()
	{
		vtdc.SetCounterKnockout2End();
		vtdc.receiveLeftStickInput = true;
		if(saz.currentTarget)
		{
			saz.currentTarget = null;
		}
	}

	// Melee Attack
	public void SpecialMeleeAttack()
	{
		if(vtdc.currentHealth > 0)
		{
			// Does nothing while dead or while another attack is still running.
			if(!isAttacking)
			{
				MeleeA1Start();
			}
		}

	}

	// Melee Attack A1 Start
	public void MeleeA1Start()
	{
		// Starts only when the swim fade has fully reached 0 and no crate is carried. SetSwimTo0
		// clamps its end value to exactly 0.
		if(swimAnimatorValue == 0 && !inDynamicAction)
		{
			if(!isAttacking)
			{
				if(animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
				{
					isAttacking = true;
					vtdc.receiveLeftStickInput = false;
					vtdc.SetMeleeA1Start();
					Invoke("MeleeA1End", 2f);
				}
			}
		}
	}

	// Melee Attack A1 End
	public void MeleeA1End()
	{
		CancelInvoke("MeleeA1End");
		isAttacking = false;
		vtdc.SetMeleeA1End();
		vtdc.receiveLeftStickInput = true;
	}

	// Melee Attack A2 End
	public void MeleeA2End()
	{
		CancelInvoke("MeleeA2End");
		isAttacking = false;
		vtdc.SetMeleeA2End();
		vtdc.receiveLeftStickInput = true;
	}

	// Melee Attack A3 End
	public void MeleeA3End()
	{
		CancelInvoke("MeleeA3End");
		isAttacking = false;
		vtdc.SetMeleeA3End();
		vtdc.receiveLeftStickInput = true;
	}

	// Melee Attack B1 Start
	public void MeleeB1Start()
	{
		if(swimAnimatorValue == 0 && !inDynamicAction)
		{
			// Turns the player toward the nearest live enemy before any spear attack starts.
			CheckDistance();
			// Melee Attack B1 Start
			if(!isAttacking)
			{
				if(animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
				{
					isAttacking = true;
					vtdc.receiveLeftStickInput = false;
					vtdc.SetMeleeB1Start();
					Invoke("MeleeB1End", 2f);
				}
			}
			// Melee Attack B2 Start
			if(animator.GetCurrentAnimatorStateInfo(0).IsName("SpearAttackA"))
			{
				isAttacking = true;
				vtdc.receiveLeftStickInput = false;
				vtdc.SetMeleeB2Start();
				Invoke("MeleeB2End", 3f);
			}
			// Melee Attack B3 Start
			else if(animator.GetCurrentAnimatorStateInfo(0).IsName("SpearAttackB"))
			{
				isAttacking = true;
				vtdc.receiveLeftStickInput = false;
				vtdc.SetMeleeB3Start();
				Invoke("MeleeB3End", 4f);
			}
		}
	}

	// Melee Attack B1
	public void MeleeB1End()
	{
		CancelInvoke("MeleeB1End");
		isAttacking = false;
		vtdc.SetMeleeB1End();
		vtdc.receiveLeftStickInput = true;
	}

	// Melee Attack B2
	public void MeleeB2End()
	{
		CancelInvoke("MeleeB2End");
		isAttacking = false;
		vtdc.SetMeleeB2End();
		vtdc.receiveLeftStickInput = true;
	}

	// Melee Attack B3
	public void MeleeB3End()
	{
		CancelInvoke("MeleeB3End");
		isAttacking = false;
		vtdc.SetMeleeB3End();
		vtdc.receiveLeftStickInput = true;
	}

	public void SetMeleeHittingTrue()
	{
		meleeHitting = true;

		// The equipped mesh needs a direct child named "trailRenderer" with a TrailRenderer. The
		// trail is shown for as long as the hit window is open.
		EquippedMeleeWeaponMesh.transform.FindChild("trailRenderer").GetComponent<TrailRenderer>().enabled = true;
	}

	public void SetMeleeHittingFalse()
	{
		meleeHitting = false;

		EquippedMeleeWeaponMesh.transform.FindChild("trailRenderer").GetComponent<TrailRenderer>().enabled = false;
	}

	public void WeaponAttackSound()
	{
		if(meleeAttackAudios.Length > 0)
		{
			// Random.Range with ints excludes the upper bound, so any clip index from 0 to
			// Length-1 can be picked.
			GetComponent<AudioSource>().PlayOneShot(meleeAttackAudios[Random.Range(0, meleeAttackAudios.Length)]);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.CompareTag("blockedArea"))
		{
			GameObject.Find("UIController").GetComponent<UIController>().blockedAreaText.SetActive(true);
		}

		if(col.gameObject.CompareTag("Water"))
		{
			GameManager.EnemyInWater = true;
			vtdc.crouch = false;
			// Both fades are stopped before one starts, so only one changes Swim at a time.
			// Stopping by name works because both fades are started by name.
			StopCoroutine("SetSwimTo0");
			StopCoroutine("SetSwimTo1");
			StartCoroutine("SetSwimTo1");
		}
	}

	void OnCollisionExit(Collision col)
	{
		if(col.gameObject.CompareTag("blockedArea"))
		{
			GameObject.Find("UIController").GetComponent<UIController>().blockedAreaText.SetActive(false);
		}

		if(col.gameObject.CompareTag("Water"))
		{
			GameManager.EnemyInWater = false;
			vtdc.crouch = false;
			StopCoroutine("SetSwimTo0");
			StopCoroutine("SetSwimTo1");
			StartCoroutine("SetSwimTo0");
		}
	}

	IEnumerator SetSwimTo1()
	{
		// Starts from the animator's current value, so a fade that reverses partway continues from
		// where the other left off. Example: leaving water at 0.4 takes four 0.1 steps down to 0.
		swimAnimatorValue = animator.GetFloat("Swim");
		while(swimAnimatorValue < 1)
		{
			// Each step waits at least 0.01 s and adds 0.1, so a full fade from 0 takes about ten
			// steps. The overshoot past 1 is clamped after the loop.
			yield return new WaitForSeconds(0.01f);
			swimAnimatorValue = swimAnimatorValue + 0.1f;
			animator.SetFloat("Swim",swimAnimatorValue);
			// Cancels any walk-only mode that carrying a crate set.
			vtdc.isWalkOnly = false;
		}
		if(swimAnimatorValue>1)
		{
			swimAnimatorValue = 1;
			animator.SetFloat("Swim",swimAnimatorValue);
		}
	}

	IEnumerator SetSwimTo0()
	{
		swimAnimatorValue = animator.GetFloat("Swim");
		while(swimAnimatorValue > 0)
		{
			yield return new WaitForSeconds(0.01f);
			swimAnimatorValue = swimAnimatorValue - 0.1f;
			animator.SetFloat("Swim",swimAnimatorValue);
		}
		if(swimAnimatorValue<0)
		{
			swimAnimatorValue = 0;
			animator.SetFloat("Swim",swimAnimatorValue);
		}
	}

	// Story Action Button
	public void DynamicActionButton()
	{
		// Picking up and dropping both require saz to report allowPick. The first press picks up
		// and the next one drops.
		if(!inDynamicAction)
		{
			if(saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick)
			{
				CratePickDrop(true);
			}
		}
		else if(inDynamicAction && saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick)
		{
			CratePickDrop(false);
		}

	}

	// If the Target satisfies only the Pick Condition, Pick it and set to parent.
	void CratePickDrop(bool isPicked)
	{
		if(isPicked)
		{
			// The crate becomes kinematic and its collider is turned off so it stops reacting to
			// physics. Its old parent is kept in TempTransform. It is then fixed above and in
			// front of the player, tilted back 12 degrees.
			saz.currentTarget_Dynamic.GetComponent<Rigidbody>().isKinematic = true;
			saz.currentTarget_Dynamic.GetComponent<Collider>().enabled = false;
			TempTransform = saz.currentTarget_Dynamic.transform.parent;
			saz.currentTarget_Dynamic.transform.parent = transform;
			saz.currentTarget_Dynamic.transform.localPosition = new Vector3(0f, 1.5f, 0.2f);
			saz.currentTarget_Dynamic.transform.localRotation = Quaternion.Euler(-12f, 0f, 0f);
			inDynamicAction = true;
			animator.SetBool("InDynamicAction",true);
			animator.SetFloat("PickCrate",1);
			vtdc.isWalkOnly = true;
		}
		else
		{
			// Drops whatever saz.currentTarget_Dynamic holds at this moment, so it must still be
			// the carried crate. The crate is moved back under TempTransform and physics is turned
			// back on. It stays where it was released.
			saz.currentTarget_Dynamic.GetComponent<Rigidbody>().isKinematic = false;
			saz.currentTarget_Dynamic.GetComponent<Collider>().enabled = true;
			saz.currentTarget_Dynamic.transform.parent = TempTransform;
			inDynamicAction = false;
			animator.SetBool("InDynamicAction",false);
			animator.SetFloat("PickCrate",0);
			vtdc.isWalkOnly = false;
		}
	}
}
