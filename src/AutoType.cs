/*
 * Types the story string into the Text on this object one character at a time, each followed by a
 * real-time wait of tme seconds. While typing runs, the sibling Next button is locked, OK is
 * hidden and Skip is shown, and the end of typing reverses all three. Delay sets the wait to zero,
 * which removes the timed pause for the remaining characters.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AutoType : MonoBehaviour {
    public Text txt;
    public string story;
    public float tme = 0.03f;

    void Start () {
        txt = GetComponent<Text>();
        txt.text = string.Empty;
        StartCoroutine("PlayText",story);
    }
    public void Delay()
    {
        tme = 0;
    }
    IEnumerator PlayText (string story)
    {
        txt.text = null;
        transform.parent.transform.FindChild("Next").GetComponent<Button>().interactable = false;
        transform.parent.transform.FindChild("OK").GetComponent<Image>().enabled = false;
        transform.parent.transform.FindChild("Skip").GetComponent<Image>().enabled = true;
        foreach(char c in story.ToCharArray())
        {
            txt.text += c;
            // A real-time wait keeps the typing going even when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(tme);
        }
        transform.parent.transform.FindChild("Next").GetComponent<Button>().interactable = true;
        transform.parent.transform.FindChild("OK").GetComponent<Image>().enabled = true;
        // Restores the default interval so that a Delay skip does not carry over into a later run.
        tme = 0.03f;
        transform.parent.transform.FindChild("Skip").GetComponent<Image>().enabled = false;

    }
}
