/*
 * Turns a tagged collider's entry into a tent build. If the GameManager holds enough wood and
 * stones, it shows the tent, spends the resources, adds one to the resource count and fires its
 * enable/disable lists. Otherwise, it shows a panel with the amounts needed, which is hidden again
 * on exit. Only the isTent case does anything.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ResourcesCreator : MonoBehaviour {
	
	public bool stopTime;
	
	public List<string> activatorTags;
	
	public enum EnableAfter {RequiredResources = -1 , ThisResourceCreate = 0, NumberOfResourceCreate = 1 };
	public GameObject[] enableObjects;
	public EnableAfter[] enableAfter;
	public int[] numberOfResources;
	
	public enum DisableAfter {RequiredResources = -1 , ThisResourceCreate = 0, NumberOfResourceCreate = 1 };
	public GameObject[] disableObjects;
	public DisableAfter[] disableAfter;
	public int[] numberOfResources2;
	
	public UIController uicontroller;
	
	public GameManager gm;
	
	public bool isTent;
	public int requiredWood;
	public int requiredStones;
	public GameObject tentObject;
	public GameObject itemsRequiredUI;
	
	void Start () {
		uicontroller = GameObject.Find("UIController").GetComponent<UIController> ();
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}
	public void OnTriggerEnter (Collider col)
	{
		
		if (activatorTags.Contains(col.gameObject.tag) && isTent) {
			
			// Both counts must reach their requirement; with requirements of 3 wood and 2 stones,
			// having 3 and 1 shows the panel instead.
			if(gm.woodCount >= requiredWood && gm.stoneCount >= requiredStones){
				tentObject.SetActive(true);
				gm.RemoveWood(requiredWood);
				gm.RemoveStone(requiredStones);
				// AddResource runs before the loops, so the exact-match checks see the count that
				// includes this build.
				gm.AddResource(1);
				
				// enableObjects/enableAfter/numberOfResources and
				// disableObjects/disableAfter/numberOfResources2 are parallel arrays indexed
				// together.
				for(int i = 0; i < enableObjects.Length; i++){
					if(enableAfter[i] == EnableAfter.RequiredResources){
						Debug.Log ("Resources Required Disabled. ResourceCreator.CS Line:78");
					} else if (enableAfter[i] == EnableAfter.NumberOfResourceCreate) {
						if(gm.resourcesCount == numberOfResources[i]){
							enableObjects[i].SetActive(true);
						}
					} else if (enableAfter[i] == EnableAfter.ThisResourceCreate){
						enableObjects[i].SetActive(true);
					}
				}
				
				for(int i = 0; i < disableObjects.Length; i++){
					if(disableAfter[i] == DisableAfter.RequiredResources){
						Debug.Log ("Resources Required Disabled. ResourceCreator.CS Line:93");
					} else if (disableAfter[i] == DisableAfter.NumberOfResourceCreate) {
						if(gm.resourcesCount == numberOfResources2[i]){
							disableObjects[i].SetActive(false);
						}
					} else if (disableAfter[i] == DisableAfter.ThisResourceCreate){
						disableObjects[i].SetActive(false);
					}
				}
			} else {
				itemsRequiredUI.SetActive(true);
				// The panel's child must be named itemsRequiredText and carry a Text component.
				itemsRequiredUI.transform.FindChild("itemsRequiredText").GetComponent<Text>().text = ("Required Woods : " + requiredWood + " Required Rocks : " + requiredStones);
			}
		}
	}
	public void OnTriggerExit (Collider col)
	{
		// Leaving hides the panel whether or not a build happened.
		if (activatorTags.Contains(col.gameObject.tag) && isTent) {
			itemsRequiredUI.SetActive(false);
		}
	}
}
