/*
 * Drains a UI thirst slider one step at a time and refills it while the player drinks. A
 * self-restarting timer started in Start waits WDecreaseTimeA between steps while the slider is at
 * least 30 percent of MaxWater, and WDecreaseTimeB below that. At MinWater the next step sets
 * isThirsty and starts 1 damage every 5 seconds. Drinking stops the drain and the damage, adds one
 * step every 0.1 seconds up to MaxWater, and then restarts the drain. Each change is copied into
 * the inventory slider and CurrentWaterLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;

public class ThirstManager : MonoBehaviour
{
	public GameManager GM;
    public UIController UIC;
    public vTopDownController vTDC;
    
    public int CurrentWaterLevel;

    public bool isThirsty;

    public int MinWater = 1;
    public int MaxWater = 100;

    public float WDecreaseTimeA = 20f;
    public float WDecreaseTimeB = 15f;

    void Start ()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        UIC = GameObject.Find("UIController").GetComponent<UIController>();
        vTDC = GetComponent<vTopDownController>();
		CurrentWaterLevel = (int)UIC.ThirstSlider.value;

        StartCoroutine("DecreaseWaterLevel_Timer");
    }

    public IEnumerator DecreaseWaterLevel_Timer()
    {
        // With MaxWater 100 the switch is at 30; a value of exactly 30 still uses WDecreaseTimeA.
        if(UIC.ThirstSlider.value >= (MaxWater * 0.30))
        {
            yield return new WaitForSeconds(WDecreaseTimeA);
            DecreaseWaterLevel();
            StartCoroutine("DecreaseWaterLevel_Timer");
        }
        else
        {
            yield return new WaitForSeconds(WDecreaseTimeB);
            DecreaseWaterLevel();
            StartCoroutine("DecreaseWaterLevel_Timer");
        }
    }
    
    public void DecreaseWaterLevel()
    {
        if(!isThirsty)
        {
            if (UIC.ThirstSlider.value > MinWater)
            {
                UIC.ThirstSlider.value = UIC.ThirstSlider.value - 1;
                UIC.Inventory_ThirstSlider.value = UIC.ThirstSlider.value;
                CurrentWaterLevel = (int)UIC.ThirstSlider.value;
            }
            else
            {
                isThirsty = true;
                // The damage loop checks no flag; it repeats until DrinkWater or
                // DrinkWater_ConsumableItem stops it by name.
                StartCoroutine("DecreasePlayerHealth");
            }
        }
    }

    public IEnumerator DecreasePlayerHealth()
    {
        yield return new WaitForSeconds(5);
        vTDC.CustomDamage_NoRecoil(1);
        StartCoroutine("DecreasePlayerHealth");
    }

    public void DrinkWater(bool isDrinking)
    {
        if (isDrinking)
        {
            isThirsty = false;

            StopCoroutine("DecreasePlayerHealth");
            StopCoroutine("DecreaseWaterLevel_Timer");

            if(UIC.ThirstSlider.value < MaxWater)
            {
                // DrinkWater_Delay calls back into DrinkWater(true), so holding drink refills from
                // 40 to 100 in 60 steps, about 6 seconds, after which the else branch restarts the
                // drain.
                StartCoroutine("DrinkWater_Delay");
            }
            else
            {
                StopCoroutine("DrinkWater_Delay");
                StartCoroutine("DecreaseWaterLevel_Timer");
            }
        }
        else
        {
            // Stopping the drink cancels the pending step, and the drain timer is stopped before
            // it is restarted so that only one runs.
            StopCoroutine("DrinkWater_Delay");
            StopCoroutine("DecreaseWaterLevel_Timer");
            StartCoroutine("DecreaseWaterLevel_Timer");
        }
    }

    IEnumerator DrinkWater_Delay()
    {
        yield return new WaitForSeconds(0.1f);
        UIC.ThirstSlider.value = UIC.ThirstSlider.value + 1;
        UIC.Inventory_ThirstSlider.value = UIC.ThirstSlider.value;
        CurrentWaterLevel = (int)UIC.ThirstSlider.value;
        DrinkWater(true);
    }

    /// <summary>
    /// The Slider clamps to its own range, so a large amount stops at its maximum; the drain timer
    /// keeps running as it was.
    /// </summary>
    public void DrinkWater_ConsumableItem(int WaterAmount)
    {
        UIC.ThirstSlider.value = UIC.ThirstSlider.value + WaterAmount;
        UIC.Inventory_ThirstSlider.value = UIC.ThirstSlider.value;
        CurrentWaterLevel = (int)UIC.ThirstSlider.value;
        StopCoroutine("DecreasePlayerHealth");
        isThirsty = false;
    }
}
