/*
 * Tracks food on UIC.HungerSlider, mirroring it into the inventory slider and CurrentFoodLevel.
 * Start finds the GameManager and UIController objects by name, reads the slider and starts a
 * timer coroutine that restarts itself after each tick. Each tick removes one point of food. At
 * MinFood, the player is flagged hungry and a second self-restarting coroutine deals 1 damage
 * every 5 s. Eating food clears the flag and stops that damage loop.
 */
using UnityEngine;
using System.Collections;
using Invector.CharacterController;

public class HungerManager : MonoBehaviour 
{
	public GameManager GM;
	public UIController UIC;
	public vTopDownController vTDC;
	public int CurrentFoodLevel;
	public bool isHungry;
	public int MinFood = 1;
	public int MaxFood = 100;
	public float FDecreaseTimeA = 20.0f;
	public float FDecreaseTimeB = 15.0f;

	void Start () 
	{
		GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		UIC = GameObject.Find ("UIController").GetComponent<UIController> ();
		vTDC = GetComponent<vTopDownController> ();

		CurrentFoodLevel = (int)UIC.HungerSlider.value;
		StartCoroutine ("DecreaseFoodLevel_Timer");
	}
	
	public IEnumerator DecreaseFoodLevel_Timer()
	{
		// With MaxFood 100 the threshold is 30: at 30 or more food drops every 20 s, and below 30
		// it drops every 15 s.
		if (UIC.HungerSlider.value >= (MaxFood * 0.3)) 
		{
			yield return new WaitForSeconds (FDecreaseTimeA);
			DecreaseFoodLevel ();
			StartCoroutine ("DecreaseFoodLevel_Timer");
		} 
		else 
		{
			yield return new WaitForSeconds (FDecreaseTimeB);
			DecreaseFoodLevel ();
			StartCoroutine ("DecreaseFoodLevel_Timer");
		}
	}

	public void DecreaseFoodLevel () 
	{
		// While the player is hungry the slider stays at MinFood, and only the damage loop runs.
		if (isHungry == false) 
		{
			if (UIC.HungerSlider.value > MinFood) 
			{
				UIC.HungerSlider.value = UIC.HungerSlider.value - 1;
				UIC.Inventory_HungerSlider.value = UIC.HungerSlider.value;
				CurrentFoodLevel = (int)UIC.HungerSlider.value;
			} 
			else
			{
				isHungry = true;
				StartCoroutine ("DecreasePlayerHealth");
			}
		}
	}
	public IEnumerator DecreasePlayerHealth()
	{
		yield return new WaitForSeconds (5.0f);
		vTDC.CustomDamage_NoRecoil (1);

		// Each run starts a new instance of itself by name, so the StopCoroutine call by that name
		// in EatFood_ConsumableItem ends the loop.
		StartCoroutine ("DecreasePlayerHealth");
	}


	#region -------- CONSUME FOOD --------
	public void EatFood_ConsumableItem(int FoodAmount)
	{
		UIC.HungerSlider.value = UIC.HungerSlider.value + FoodAmount;
		UIC.Inventory_HungerSlider.value = UIC.HungerSlider.value;
		CurrentFoodLevel = (int)UIC.HungerSlider.value;
		StopCoroutine ("DecreasePlayerHealth");
		isHungry = false;
	}
	#endregion

}
