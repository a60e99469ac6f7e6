using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShelterRest : MonoBehaviour
{
	[HideInInspector]
	public UIController UIC;

	public GameObject FadePanel;
	
	// Use this for initialization
	void Start ()
	{
		UIC = GameObject.Find("UIController").GetComponent<UIController>();
	}
	
	public void UseShelter()
	{
		StartCoroutine("UseShelterEvents");
	}

	IEnumerator UseShelterEvents()
	{
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		UIC.controls.SetActive(false);
		// The fade panel covers the screen for 2 seconds; the controls stay off for 4 seconds in all.
		yield return new WaitForSeconds(2.0f);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds(2.0f);
		UIC.controls.SetActive(true);
	}
}
