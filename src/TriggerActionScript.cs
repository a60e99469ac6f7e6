using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Reacts to colliders whose tag is in activatorTags. On entry, each object in
/// triggerEnterActionObjects either plays its EasyTween, which also sets the player motor's
/// timeScale to 0, or is enabled or disabled by the matching entry in trtriggerEnterActionList. On
/// exit, triggerExitActionObjects are enabled or disabled the same way. Either event can then
/// deactivate the trigger's own object. UpdatePointText pages through PointText on the PointUI
/// panel.
/// </summary>
public class TriggerActionScript : MonoBehaviour {
	
	
	public GameObject PointUI; //If there is a valid Point UI message
    public string[] PointText; //Text to be displayed
	/// <summary>
	/// Starts at 0, so the first call to UpdatePointText shows PointText[1].
	/// </summary>
	private int text_Index = 0;
	
	public List<string> activatorTags; //List of Objects that will activate the Trigger
    public enum Action { Enable, Disable}

    public GameObject[] triggerEnterActionObjects; //GameObjects that will be affected by the Trigger
    /// <summary>
    /// Paired with triggerEnterActionObjects by index, so it needs at least as many entries.
    /// </summary>
    public Action[] trtriggerEnterActionList;
    public bool disableOnTriggerEnter;

    public GameObject[] triggerExitActionObjects; //GameObjects that will be affected by the Trigger
    public Action[] trtriggerExitActionList;
    public bool disableOnTriggerExit;

    public GameManager gameManager;
	
	void Start(){


	}

	public void UpdatePointText(){
		gameManager.uicontroller.GetComponent<AudioSource> ().PlayOneShot (gameManager.uicontroller.buttonPress);
		// For example, with 3 texts, two calls show index 1 and then 2, and Next is hidden at 2.
		// Later calls change no text but still play the click.
		if(text_Index < PointText.Length - 1) {
			text_Index ++;
			PointUI.transform.FindChild ("PointText").GetComponent<Text>().text = PointText[text_Index];
			if (text_Index == PointText.Length -1) {
				PointUI.transform.FindChild ("Next").gameObject.SetActive (false);
			} 
		} 
	}

    public void OnTriggerEnter(Collider col)
    {

        if (activatorTags.Contains(col.gameObject.tag))
        {
            for (int i = 0; i < triggerEnterActionObjects.Length; i++)
            {
                // An object with an EasyTween is only animated, and its entry in the action list
                // is not read.
                if (triggerEnterActionObjects[i].GetComponent<EasyTween>() != null)
                {

                    // The player's motor timeScale is set to 0 here, and nothing in this class
                    // sets it back.
                    gameManager.player.GetComponent<Invector.vThirdPersonMotor>().timeScale = 0;
                    triggerEnterActionObjects[i].GetComponent<EasyTween>().OpenCloseObjectAnimation();
                    Debug.Log(col.gameObject.name);
                } else
                {
                    if (trtriggerEnterActionList[i] == Action.Enable)
                    {
                        triggerEnterActionObjects[i].SetActive(true);

                    }
                    //else action is disable so it is disabled
                    else if (trtriggerEnterActionList[i] == Action.Disable)
                    {
                        triggerEnterActionObjects[i].SetActive(false);
                    }
                }
            }

            if (disableOnTriggerEnter)
            {
                // Deactivating the trigger object stops all further trigger events from it,
                // including the exit actions.
                this.gameObject.SetActive(false);

            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {

            for (int i = 0; i < triggerExitActionObjects.Length; i++)
            {
                if (trtriggerExitActionList[i] == Action.Enable)
                {
                    triggerExitActionObjects[i].SetActive(true);

                }
                //else action is disable so it is disabled
                else if (trtriggerExitActionList[i] == Action.Disable)
                {
                    triggerExitActionObjects[i].SetActive(false);

                }
            }

            if (disableOnTriggerExit)
            {
                this.gameObject.SetActive(false);

            }

        }
    }

}
