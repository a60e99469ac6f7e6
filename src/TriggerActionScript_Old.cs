using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Uses the same tag-filtered trigger, but entry and exit invoke UnityEvents set in the inspector.
/// Page text is typed out by an AutoType component, and Skip and UpdatePointText control it.
/// </summary>
public class TriggerActionScript_Old : MonoBehaviour {


    public GameObject PointUI; //If there is a valid Point UI message
    public string[] PointText; //Text to be displayed
    private int text_Index = 0;

    public List<string> activatorTags; //List of Objects that will activate the Trigger
    [System.Serializable]
    public class TriggerEvents : UnityEvent { }
    [SerializeField] public TriggerEvents TriggerEnter_Events;
    [SerializeField] public TriggerEvents TriggerExit_Events;
    
    public UIController uicontroller;

    void Start()
    {
        // Looked up by object name at start, so an object named "UIController" must exist in the
        // scene.
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
    }

    public void Skip()
    {
        PointUI.transform.FindChild("PointText").GetComponent<AutoType>().Delay();
    }

    public void UpdatePointText()
    {
        uicontroller.GetComponent<AudioSource>().PlayOneShot(uicontroller.buttonPress);
        // The running PlayText coroutine is stopped first so a new page does not type over the old
        // one. It is stopped even when no next page follows.
        PointUI.transform.FindChild("PointText").GetComponent<AutoType>().StopCoroutine("PlayText");
        if (text_Index < PointText.Length - 1)
        {
            text_Index++;
            // Started by name with the page text as its argument. Stopping it by the same string
            // works only because it was started by name.
            PointUI.transform.FindChild("PointText").GetComponent<AutoType>().StartCoroutine("PlayText", PointText[text_Index]);
            if (text_Index == PointText.Length - 1)
            {
                PointUI.transform.FindChild("Next").gameObject.SetActive(false);
            }
        }
    }

    public void OnTriggerEnter(Collider col)
    {

        if (activatorTags.Contains(col.gameObject.tag))
        {
            TriggerEnter_Events.Invoke();
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (activatorTags.Contains(col.gameObject.tag))
        {
            TriggerExit_Events.Invoke();
        }
    }

}
