using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Tracks what is inside the player's interaction zone and shows or hides the matching UI buttons.
/// On entry, a tagged target enables the special button; a dead enemy that allows it sets up
/// resource extraction through CollectResources instead. An object with "D_" in its name offers a
/// pick action, a shelter shows the shelter button, and a water border switches on a forward
/// raycast. While that raycast is on, FixedUpdate shows the drink and fishing buttons and sets
/// PlayerScript.isNearWater from what the ray hits. OnTriggerExit undoes each of these.
/// </summary>
public class SpecialAttackZoneScript : MonoBehaviour {

	public enum InteractionType {None, allowPick}
	public List<string>targetTags;
	public Button Special_button;
    public Button Action_button;
    public Button Drink_Water;
    public Button Fishing_Button;
    public Button ExtractResources;
    public Button Use_Shelter;
	public GameObject currentTarget;
    public GameObject currentTarget_Dynamic;
    public GameObject Player_parent;

    /// <summary>
    /// Set and cleared only by entering and leaving a Water_Border trigger, and it gates the
    /// raycast done every physics step.
    /// </summary>
    private bool Water_Detected;
    public Transform RayCast_Origin;
    private RaycastHit hit;
    public InteractionType interactionType;

    void FixedUpdate(){
        if (Water_Detected)
        {
            // No maximum distance is passed, so the ray reaches as far as the physics scene
            // allows.
            if (Physics.Raycast(RayCast_Origin.position, (RayCast_Origin.transform.forward * 5f), out hit))
            {
                if (hit.collider.tag == "Water_Border")
                {
                    
                    Drink_Water.gameObject.SetActive(true);
                    // Fishing is offered only at a border collider named Fishing_Point, and only
                    // while GameManager.EnemyInWater is false.
                    if (hit.collider.name == "Fishing_Point")
                    {
                        if (!GameManager.EnemyInWater)
                        {
                            Fishing_Button.gameObject.SetActive(true);

                        }
                        else
                        {
                            Fishing_Button.gameObject.SetActive(false);
                        }
                    }
                    Player_parent.GetComponent<PlayerScript>().isNearWater = true;
                }
                else
                {
                    // When the ray hits anything other than a water border, both water buttons are
                    // hidden and isNearWater is cleared.
                    Drink_Water.gameObject.SetActive(false);
                    if (Fishing_Button != null)
                    {
                        Fishing_Button.gameObject.SetActive(false);
                    }
                    Player_parent.GetComponent<PlayerScript>().isNearWater = false;
                }
            }
        }
    }



	void OnTriggerEnter(Collider col){
		if (targetTags.Contains (col.gameObject.tag)) {
            if (col.gameObject.CompareTag("Enemy"))
            {
                // A dead enemy with EnableExtractResources goes to the extraction flow and does
                // not become currentTarget. CollectResources has its progress reset before it
                // receives the new target and button.
                if (col.GetComponent<EnemyAI_Alternate>().isDead == true && col.GetComponent<EnemyAI_Alternate>().EnableExtractResources)
                {
                    ExtractResources.gameObject.SetActive(true);
                    Player_parent.GetComponent<CollectResources>().ResetProgressBarValues();
                    Player_parent.GetComponent<CollectResources>().SetCurrentDeadTarget(col.gameObject);
                    Player_parent.GetComponent<CollectResources>().SetButton(ExtractResources);
                } else
                {
                    currentTarget = col.gameObject;
                    Special_button.interactable = true;
                }
            } else
            {
                currentTarget = col.gameObject;
                Special_button.interactable = true;
            }
		} else if (col.gameObject.name.Contains ("D_")) {
			// A second dynamic object is ignored while allowPick is already set, and none is taken
			// while the player is in a dynamic action.
			if (interactionType != InteractionType.allowPick) {
				if (!Player_parent.GetComponent<PlayerScript> ().inDynamicAction) {
					interactionType = InteractionType.allowPick;
					Action_button.gameObject.SetActive (true);
					currentTarget_Dynamic = col.gameObject;
				}
			}
        }  else if (col.CompareTag("Shelter"))
        {
            Use_Shelter.gameObject.SetActive(true);
        } else if(col.gameObject.tag == "Water_Border")
        {
            Water_Detected = true;

        }

	}

    void OnTriggerExit(Collider col){
		// Only the object held as currentTarget turns the special button off, so leaving any other
		// target leaves the button enabled.
		if (col.gameObject == currentTarget) {
			currentTarget = null;
			Special_button.interactable = false;
		}
		if (col.gameObject.name.Contains ("D_")) {
			if (interactionType == InteractionType.allowPick) {
				// While the player is in a dynamic action, leaving keeps the pick state, so the
				// held object stays current.
				if (!Player_parent.GetComponent<PlayerScript> ().inDynamicAction) {
					Action_button.gameObject.SetActive (false);
					interactionType = InteractionType.None;
					currentTarget_Dynamic = null;
				}
			}
		}
        if (col.CompareTag("Shelter"))
        {
            Use_Shelter.gameObject.SetActive(false);
        }

        // The Enemy and water checks form an if/else-if, so a collider tagged Enemy never reaches
        // the water branch.
        if (col.CompareTag("Enemy"))
        {
            if (col.GetComponent<EnemyAI_Alternate>().isDead == true && col.GetComponent<EnemyAI_Alternate>().EnableExtractResources)
            {
                ExtractResources.gameObject.SetActive(false);
            }
        }
        else if (col.gameObject.tag == "Water_Border")
        {
            Water_Detected = false;
            Drink_Water.gameObject.SetActive(false);
            if (Fishing_Button != null)
            {

                Fishing_Button.gameObject.SetActive(false);
            }
            Player_parent.GetComponent<PlayerScript>().isNearWater = false;

        }
    }
}
