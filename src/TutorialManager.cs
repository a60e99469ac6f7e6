/*
 * Runs an eleven-step timed tutorial over the player HUD. InitializeTutorial hides the HUD and
 * locks its buttons. Each PlayTutorial(true) call then shows a caption, fades it in, highlights
 * one control and starts a coroutine that hides the step, advances CurrentTutorial and plays the
 * next one. Steps 0 to 9 each last 5 seconds plus a 2 second gap, and step 10 lasts 12 seconds
 * before LastTutorial reveals the minimap and activates FirstBreakPoint. isTutorialComplete gates
 * every step, so StopTutorial or TutorialComplete(true) halts the chain and restores the HUD.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

	/// <summary>
	/// PlayTutorial checks this first and does nothing while it is true, which is how the running
	/// coroutine chain gets halted.
	/// </summary>
	public bool isTutorialComplete = false;


	public GameObject FirstBreakPoint;


	/// <summary>
	/// Index of the shown step, 0 to 10. NextTutorial increments it and PlayTutorial picks its
	/// branch from it, so any value above 10 shows nothing.
	/// </summary>
	public int CurrentTutorial;

	public GameObject TutorialTextBG;
	public Text TutorialText;
	public bool TutorialTextFadeIn;



	/// <summary>
	/// Tint for every hint question mark and for the joystick base while it is highlighted.
	/// </summary>
	public Color HintIconColor;

	/// <summary>
	/// ControlFreakHint replaces the joystick's released base image during step 1, and
	/// ControlFreakBase is put back afterwards.
	/// </summary>
	public Texture2D ControlFreakBase;
	public Texture2D ControlFreakHint;

	[Header ("-----------------------------")]
	[Header ("------Player Controls------")]


	public GameObject MiniMap;
	public GameObject Controller;
	public GameObject ControlFreak;
	public GameObject CameraMove;
	public GameObject Health;
	public GameObject Pause;
	public GameObject Map;
	public GameObject Inventory;
	public GameObject Crouch;
	public GameObject WalkRun;
	public GameObject Attack;
	public GameObject AxeAttack;
	public GameObject SpearAttack;
	public GameObject BowAttack;
	public GameObject DrinkWater;
	public GameObject Temperature;
	public GameObject Thirst;
	public GameObject Hunger;


	/// <summary>
	/// The control needs a child named "Hint" with an Image and an EasyTween, otherwise FindChild
	/// returns null and the later calls throw. A Button on the control is made interactable, so
	/// each highlighted button becomes usable even though InitializeTutorial locked it.
	/// </summary>
	public void EnableHint (GameObject HintObject) {

		Transform QuestionMark = HintObject.transform.FindChild ("Hint");
		HintObject.SetActive (true);
		if (HintObject.GetComponent<Button> ()) {
			HintObject.GetComponent<Button> ().interactable = true;
		}
		QuestionMark.GetComponent<Image> ().color = HintIconColor;
		QuestionMark.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
	}

	/// <summary>
	/// Only the question mark is hidden and the control stays visible, so controls pile up on
	/// screen as the steps advance.
	/// </summary>
	public void DisableHint (GameObject HintObject) {
		Transform QuestionMark = HintObject.transform.FindChild ("Hint");
		QuestionMark.gameObject.SetActive (false);
	}



	/// <summary>
	/// Acts on the first stick only. overrideColors makes the custom colors apply, tinting the base
	/// with HintIconColor and the hat white. Turning it off restores the default colors and texture
	/// but leaves ControlFreak active.
	/// </summary>
	public void ControlFreakJoyStickHint (bool isActive) {
		TouchController TC = ControlFreak.GetComponent<TouchController> ();

		if (isActive) {

			TC.sticks [0].releasedBaseColor = HintIconColor;
			TC.sticks [0].releasedHatColor = Color.white;
			TC.sticks [0].pressedBaseColor = HintIconColor;
			TC.sticks [0].pressedHatColor = Color.white;
			TC.sticks [0].overrideColors = true;

			ControlFreak.SetActive (true);
			TC.sticks [0].releasedBaseImg = ControlFreakHint;

		} else {

			TC.sticks [0].overrideColors = false;
			TC.sticks [0].releasedBaseImg = ControlFreakBase;

		}

	}




	/// <summary>
	/// Map is optional and skipped when unassigned. Every other listed object must be assigned and
	/// carry a Button.
	/// </summary>
	public void ChangeButtonInteractive (bool isActive) {
		
		Pause.GetComponent<Button> ().interactable = isActive;
		if (Map != null) {
			Map.GetComponent<Button> ().interactable = isActive;
		}
		Inventory.GetComponent<Button> ().interactable = isActive;
		Crouch.GetComponent<Button> ().interactable = isActive;
		WalkRun.GetComponent<Button> ().interactable = isActive;
		Attack.GetComponent<Button> ().interactable = isActive;
	}


	/// <summary>
	/// The minimap only has its GUIManager disabled and is not hidden. Only LastTutorial activates
	/// the minimap object.
	/// </summary>
	public void PlayerUISetActive (bool isActive) {

		MiniMap.GetComponent<GUIManager> ().enabled = isActive;
		Controller.SetActive (isActive);
		CameraMove.SetActive (isActive);
		Health.SetActive (isActive);
		Pause.SetActive (isActive);
		if (Map != null) {
			Map.SetActive (isActive);
		}
		Inventory.SetActive (isActive);
		Crouch.SetActive (isActive);
		WalkRun.SetActive (isActive);
		Attack.SetActive (isActive);
		Thirst.SetActive (isActive);
		Hunger.SetActive (isActive);

		// Weapon, drink and temperature elements are only ever hidden here. Passing true leaves
		// them in their current state.
		if (!isActive) {
			AxeAttack.SetActive (isActive);
			SpearAttack.SetActive (isActive);
			BowAttack.SetActive (isActive);
			DrinkWater.SetActive (isActive);
			Temperature.SetActive (isActive);
		}
		
	}

	/// <summary>
	/// Resets to step 0 with nothing else on screen, so PlayTutorial(true) starts from the camera
	/// step.
	/// </summary>
	public void InitializeTutorial () {
		if (CurrentTutorial != 0) {
			CurrentTutorial = 0;
		}

		PlayerUISetActive (false);
		ChangeButtonInteractive (false);
		isTutorialComplete = false;
	
	}

	public void StopTutorial () {
		PlayerUISetActive (true);
		ChangeButtonInteractive (true);
		isTutorialComplete = true;

		// ControlFreak is not handled by PlayerUISetActive, so it is activated here.
		Controller.SetActive (true);
		ControlFreak.SetActive (true);
	}



	void Start () {
		// Makes the caption transparent at once, so the first 2 second fade to full opacity starts
		// from invisible.
		TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 0, false);


	}

	public void TutorialComplete (bool Value) {
		isTutorialComplete = Value;
	}

	/// <summary>
	/// With isPlay true it shows the step for CurrentTutorial and schedules its end. With false it
	/// removes that step's hint and fades the caption out over 2 seconds, which matches the 2
	/// second gap NextTutorial waits.
	/// </summary>
	public void PlayTutorial (bool isPlay) {

		if (!isTutorialComplete) {

			if (CurrentTutorial == 0) {
				if (isPlay) {
					TutorialTextBG.SetActive (true);
					TutorialText.text = "Drag Horizontally on the Right Side of the Screen to Pan the Camera Left or Right.";
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (1, 2, false);
					EnableHint (CameraMove);

					StartCoroutine ("NextTutorial", 5.0f);
				} else {
					DisableHint (CameraMove);
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 2, false);
				}

			} else if (CurrentTutorial == 1) {

				if (isPlay) {
					TutorialTextBG.SetActive (true);
					TutorialText.text = "Use the Joy Stick to Move the Character in any direction.";
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (1, 2, false);
					// InitializeTutorial hid the controller, so it is shown again before the
					// joystick is highlighted.
					Controller.SetActive (true);

					ControlFreakJoyStickHint (true);
			
					StartCoroutine ("NextTutorial", 5.0f);
				} else {
					ControlFreakJoyStickHint (false);
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 2, false);
				}

			} 
			else if (CurrentTutorial == 2) {

				if (isPlay) {
					TutorialTextBG.SetActive (true);
					TutorialText.text = "Press this Button to Pause the Game.";
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (1, 2, false);

					EnableHint (Pause);
					StartCoroutine ("NextTutorial", 5.0f);
				} else {
					DisableHint (Pause);
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 2, false);
				}

			} 
			else if (CurrentTutorial == 3) {

				if (isPlay) {
					TutorialTextBG.SetActive (true);
					TutorialText.text = "Press this Button to Toggle Walk or Run State of your Character.";
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (1, 2, false);

					EnableHint (WalkRun);
					StartCoroutine ("NextTutorial", 5.0f);
				} else {
					DisableHint (WalkRun);
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 2, false);
				}

			} 
			else if (CurrentTutorial == 4) {

				if (isPlay) {
					TutorialTextBG.SetActive (true);
					TutorialText.text = "Press this Button to Toggle Crouch State of your Character.";
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (1, 2, false);

					EnableHint (Crouch);
					StartCoroutine ("NextTutorial", 5.0f);
				} else {
					DisableHint (Crouch);
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 2, false);
				}

			}
			else if (CurrentTutorial == 5) {

				if (isPlay) {
					TutorialTextBG.SetActive (true);
					TutorialText.text = "Press this Button to Punch. Press Repeatedly to Use Chain Attack.";
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (1, 2, false);

					EnableHint (Attack);
					StartCoroutine ("NextTutorial", 5.0f);
				} else {
					DisableHint (Attack);
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 2, false);
				}

			} 
			else if (CurrentTutorial == 6) {

				if (isPlay) {
					TutorialTextBG.SetActive (true);
					TutorialText.text = "This is your Character's Health.";
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (1, 2, false);

					EnableHint (Health);
					StartCoroutine ("NextTutorial", 5.0f);
				} else {
					DisableHint (Health);
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 2, false);
				}

			} 
			else if (CurrentTutorial == 7) {

				if (isPlay) {
					TutorialTextBG.SetActive (true);
					TutorialText.text = "This Represents your Character's Thirst Level; Player will Start Losing Health when Really Thirsty.";
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (1, 2, false);

					EnableHint (Thirst);
					StartCoroutine ("NextTutorial", 5.0f);
				} else {
					DisableHint (Thirst);
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 2, false);
				}

			} 
			else if (CurrentTutorial == 8) {

				if (isPlay) {
					TutorialTextBG.SetActive (true);
					TutorialText.text = "This Represents your Character's Hunger Level; Player will Start Losing Health when Really Hungry.";
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (1, 2, false);

					EnableHint (Hunger);
					StartCoroutine ("NextTutorial", 5.0f);
				} else {
					DisableHint (Hunger);
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 2, false);
				}

			} 
			else if (CurrentTutorial == 9) {

				if (isPlay) {
					TutorialTextBG.SetActive (true);
					TutorialText.text = "The MiniMap will display Points of Interests.";
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (1, 2, false);

					// This step has no question mark. Enabling the minimap's GUIManager is the
					// highlight, and it stays enabled after the step ends.
					MiniMap.GetComponent<GUIManager> ().enabled = true;
					StartCoroutine ("NextTutorial", 5.0f);
				} else {
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 2, false);
				}

			}
			else if (CurrentTutorial == 10) {

				if (isPlay) {
					TutorialTextBG.SetActive (true);
					TutorialText.text = "This Button will Display the Inventory System where You can View Current Resources, Craft & Consume Items, and Equip Weapons.";
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (1, 2, false);

					EnableHint (Inventory);
					// LastTutorial ends the chain instead of advancing it. Steps 0 to 9 take 10 ×
					// 7 = 70 seconds, so this caption fades out 82 seconds after the first call.
					StartCoroutine ("LastTutorial", 12.0f);
				} else {
					DisableHint (Inventory);
					TutorialText.GetComponent<Text> ().CrossFadeAlpha (0, 2, false);
				}

			} 


		}


	}

	/// <summary>
	/// Hides the step, waits out the 2 second fade, then advances. If isTutorialComplete became
	/// true meanwhile, both PlayTutorial calls return at once but CurrentTutorial is still
	/// incremented.
	/// </summary>
	IEnumerator NextTutorial (float WaitTime) {
		yield return new WaitForSeconds (WaitTime);
		PlayTutorial (false);

		yield return new WaitForSeconds (2.0f);
		CurrentTutorial += 1;
		PlayTutorial (true);

	
	}

	/// <summary>
	/// Does not advance CurrentTutorial. It deactivates the caption background straight after
	/// starting the fade, then calls AfterLastTutorial.
	/// </summary>
	IEnumerator LastTutorial (float WaitTime) {
		yield return new WaitForSeconds (WaitTime);
		PlayTutorial (false);
		MiniMap.SetActive (true);
		TutorialTextBG.SetActive (false);

		AfterLastTutorial ();
	}

	public void AfterLastTutorial () {
		if (FirstBreakPoint) {
			FirstBreakPoint.SetActive (true);
		}
	}

}
