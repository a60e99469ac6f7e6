// Stand-in for the Invector Third Person Controller (top-down template): the player's health,
// its movement flags, the attack calls that drive the player's Animator, and the health HUD.
// Written from the game's calls only.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hit's damage. HitCheck and AnimalAttack each hold one; the scripts deal damage through
/// vTopDownController.CustomDamage instead.
/// </summary>
public class Damage {
}

namespace Invector.CharacterController {

	/// <summary>
	/// The health of a character.
	/// </summary>
	public class vCharacter : MonoBehaviour {
		public float maxHealth = 100f;
		public float currentHealth = 100f;
	}

	/// <summary>
	/// The player's controller. Each Set…Start puts the Animator on the same object into a state of
	/// its own, each …End puts it back to rest: "Free Movement", or "Free Crouch" while crouching.
	/// As with an Animator's parameters, a call takes effect on the controller's next Update.
	/// </summary>
	public class vTopDownController : Invector.vThirdPersonMotor {

		public bool receiveLeftStickInput = true;
		public float hitReactionTime = 0.5f;

		private string action;
		private float hitReactionLeft;
		private string pendingState;
		private string playedState;

		void Awake () {
			ToRest ();
			ApplyState ();
		}

		void Start () {
			ApplyState ();
		}

		void Update () {
			if (action == null)
				ToRest ();
			ApplyState ();
			if (timeScale <= 0)
				return;
			float delta = Time.deltaTime * timeScale;
			if (hitReactionLeft > 0) {
				hitReactionLeft -= delta;
				if (hitReactionLeft <= 0)
					ToRest ();
			}
			if (!LockMovement && receiveLeftStickInput)
				Move (input, delta);
		}

		/// <summary>
		/// Takes amount of health (not below 0) and plays the hit reaction.
		/// </summary>
		public void CustomDamage (int amount) {
			CustomDamage_NoRecoil (amount);
			PlayAction ("Hit Reaction");
			hitReactionLeft = hitReactionTime;
		}

		/// <summary>
		/// Takes amount of health (not below 0) without a reaction.
		/// </summary>
		public void CustomDamage_NoRecoil (int amount) {
			currentHealth = Mathf.Max (0f, currentHealth - amount);
		}

		/// <summary>
		/// Sets the controller's own time scale: 0 freezes it, 1 resumes it.
		/// </summary>
		public void PauseGame (float value) {
			timeScale = value;
		}

		public void SetMeleeA1Start () { PlayAction ("MeleeA1"); }
		public void SetMeleeA1End () { ToRest (); }
		public void SetMeleeA2End () { ToRest (); }
		public void SetMeleeA3End () { ToRest (); }
		public void SetMeleeB1Start () { PlayAction ("SpearAttackA"); }
		public void SetMeleeB1End () { ToRest (); }
		public void SetMeleeB2Start () { PlayAction ("SpearAttackB"); }
		public void SetMeleeB2End () { ToRest (); }
		public void SetMeleeB3Start () { PlayAction ("MeleeB3"); }
		public void SetMeleeB3End () { ToRest (); }
		public void SetKnockoutStart () { PlayAction ("Knockout"); }
		public void SetKnockoutEnd () { ToRest (); }
		public void SetCounterKnockoutStart () { PlayAction ("CounterKnockout"); }
		public void SetCounterKnockoutEnd () { ToRest (); }
		public void SetCounterKnockout2Start () { PlayAction ("CounterKnockout2"); }
		public void SetCounterKnockout2End () { ToRest (); }
		public void SetFiringStart () { PlayAction ("Firing"); }
		public void SetFiringStop () { ToRest (); }
		public void SetBowAim () { PlayAction ("BowAim"); }
		public void SetBowShootAndRelease () { ToRest (); }
		public void ThrowBladesAnimationStart () { PlayAction ("ThrowBlades"); }
		public void ThrowBladesAnimationEnd () { ToRest (); }

		void PlayAction (string state) {
			action = state;
			hitReactionLeft = 0;
			pendingState = state;
		}

		void ToRest () {
			action = null;
			hitReactionLeft = 0;
			pendingState = crouch ? "Free Crouch" : "Free Movement";
		}

		void ApplyState () {
			Animator animator = GetComponent<Animator> ();
			if (animator == null || pendingState == null)
				return;
			if (pendingState != playedState)
				animator.Play (pendingState);
			playedState = pendingState;
			pendingState = null;
		}
	}

	/// <summary>
	/// The HUD; GetHealth shows the given health on its health slider.
	/// </summary>
	public class vHUDController : MonoBehaviour {
		public Slider healthSlider;

		public void GetHealth (float value) {
			if (healthSlider != null)
				healthSlider.value = value;
		}
	}
}

namespace Invector {

	/// <summary>
	/// Moves the character from its stick input on the ground plane. timeScale 0 freezes it;
	/// LockMovement stops it; crouching or isWalkOnly slows it to walking.
	/// </summary>
	public class vThirdPersonMotor : Invector.CharacterController.vCharacter {
		public float timeScale = 1f;
		public bool LockMovement;
		public bool crouch;
		public bool isWalkOnly;
		public float runSpeed = 5f;
		public float walkSpeed = 2f;
		// The left stick: x is horizontal, y vertical.
		public Vector2 input;

		protected void Move (Vector2 stick, float delta) {
			Vector3 direction = new Vector3 (stick.x, 0f, stick.y);
			if (direction.magnitude > 1f)
				direction = direction.normalized;
			if (direction.magnitude == 0f)
				return;
			float speed = crouch || isWalkOnly ? walkSpeed : runSpeed;
			transform.position = transform.position + direction * speed * delta;
			transform.LookAt (transform.position + direction);
		}
	}
}
