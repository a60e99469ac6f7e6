/*
 * Turns the player's height into a cold level and moves a UI temperature slider by it. FixedUpdate
 * picks one of five altitude bands. On a band change it restarts, half a second later, a
 * self-repeating coroutine whose band sets how often the slider moves. The slider counts up as the
 * player gets colder: the lowest band walks it back down to 50, and the others push it up one step
 * per tick. A full slider sets isVeryCold, which then deals 1 damage through the character
 * controller every 4 seconds. Each change is copied into the inventory slider and CurrentTemp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;

public class TemperatureManager : MonoBehaviour
{
    public GameManager GM;
    public UIController UIC;
    public vTopDownController vTDC;

    // Altitude Levels
    public float AltitudeLevel_1;
    public float AltitudeLevel_2;
    public float AltitudeLevel_3;
    public float AltitudeLevel_4;

    /// <summary>
    /// Each branch in FixedUpdate clears all five flags and sets one, marking the band already
    /// handled so that entering it triggers only once.
    /// </summary>
    public bool L0, L1, L2, L3, L4;

    private int MinTemp = 1;
    private int MaxTemp = 100;
    /// <summary>
    /// TakeTemperatureToNormal and its recursive form only lower the slider while it is above 50; a
    /// lower value is never raised by them.
    /// </summary>
    private int NormalTemp = 50;

    public int CurrentTemp;

    public bool isVeryCold;
    
	// Use this for initialization
	void Start ()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        UIC = GameObject.Find("UIController").GetComponent<UIController>();
        vTDC = GetComponent<vTopDownController>();
        CurrentTemp = (int)UIC.TemperatureSlider.value;
    }
    
    void Falsify_Level_Booleans()
    {
        L0 = false;
        L1 = false;
        L2 = false;
        L3 = false;
        L4 = false;
    }

    /// <summary>
    /// The bands assume AltitudeLevel_1 &lt; AltitudeLevel_2 &lt; AltitudeLevel_3 &lt;
    /// AltitudeLevel_4; with all flags false at the start, the first step picks the player's
    /// current band.
    /// </summary>
    void FixedUpdate()
    {
        // Determine Player Position:
        if (GM.player.transform.position.y < AltitudeLevel_1 && !L0)
        {
            // Stops the running loop before the flags change, and StartTemperatureChange stops it
            // again, so two loops never run at the same time.
            StopCoroutine("TemperatureChange");
            Falsify_Level_Booleans();
            L0 = true;
            Invoke("StartTemperatureChange", .5f);
        }
        else if (GM.player.transform.position.y >= AltitudeLevel_1 && GM.player.transform.position.y < AltitudeLevel_2 && !L1)
        {
            StopCoroutine("TemperatureChange");
            Falsify_Level_Booleans();
            L1 = true;
            Invoke("StartTemperatureChange", .5f);
        }
        else if (GM.player.transform.position.y >= AltitudeLevel_2 && GM.player.transform.position.y < AltitudeLevel_3 && !L2)
        {
            StopCoroutine("TemperatureChange");
            Falsify_Level_Booleans();
            L2 = true;
            Invoke("StartTemperatureChange", .5f);
        }
        else if (GM.player.transform.position.y >= AltitudeLevel_3 && GM.player.transform.position.y < AltitudeLevel_4 && !L3)
        {
            StopCoroutine("TemperatureChange");
            Falsify_Level_Booleans();
            L3 = true;
            Invoke("StartTemperatureChange", .5f);
        }
        else if (GM.player.transform.position.y >= AltitudeLevel_4 && !L4)
        {
            StopCoroutine("TemperatureChange");
            Falsify_Level_Booleans();
            L4 = true;
            Invoke("StartTemperatureChange", .5f);
        }
    }

    public void StartTemperatureChange()
    {
        // Two band changes within half a second leave two pending starts; the later one wins.
        StopCoroutine("TemperatureChange");
        StartCoroutine("TemperatureChange");
    }


    public void StopTemperatureChangeCoroutine()
    {
        StopCoroutine("TemperatureChange");
    }
    
    /// <summary>
    /// Each run waits for its band's interval, makes one step, then starts a new copy that rereads
    /// the flags; with no flag set it ends without a step. In band 4, ten cold steps take 80
    /// seconds; in band 1 they take 160.
    /// </summary>
    IEnumerator TemperatureChange()
    {
        if(L0)
        {
            yield return new WaitForSeconds(2.0f);
            TakeTemperatureToNormal();
            StartCoroutine("TemperatureChange");
        }
        else if(L1)
        {
            yield return new WaitForSeconds(16.0f);
            DecreaseTemperature();
            StartCoroutine("TemperatureChange");
        }
        else if(L2)
        {
            yield return new WaitForSeconds(14.0f);
            DecreaseTemperature();
            StartCoroutine("TemperatureChange");
        }
        else if(L3)
        {
            yield return new WaitForSeconds(12.0f);
            DecreaseTemperature();
            StartCoroutine("TemperatureChange");
        }
        else if(L4)
        {
            yield return new WaitForSeconds(8.0f);
            DecreaseTemperature();
            StartCoroutine("TemperatureChange");
        }

    }

    /// <summary>
    /// Going from maxValue - 1, one tick fills the slider and the following tick sets isVeryCold
    /// and starts the damage loop; while isVeryCold holds, further ticks do nothing.
    /// </summary>
    public void DecreaseTemperature()
    {
        if(!isVeryCold)
        {
            if (UIC.TemperatureSlider.value < UIC.TemperatureSlider.maxValue)
            {
                UIC.TemperatureSlider.value = UIC.TemperatureSlider.value + 1;
                UIC.Inventory_TemperatureSlider.value = UIC.TemperatureSlider.value;
                CurrentTemp = (int)UIC.TemperatureSlider.value;
            }
            else
            {
                isVeryCold = true;
                StartCoroutine("DecreasePlayerHealth");
            }
        }
    }

    /// <summary>
    /// isVeryCold is rechecked after each 4-second wait, so clearing it ends the loop within 4
    /// seconds without further damage.
    /// </summary>
    public IEnumerator DecreasePlayerHealth()
    {
        yield return new WaitForSeconds(4);
        if(isVeryCold)
        {
            vTDC.CustomDamage_NoRecoil(1);
            StartCoroutine("DecreasePlayerHealth");
        }
    }

    /// <summary>
    /// isVeryCold is cleared only when the slider is actually lowered, that is, when it is above
    /// 50.
    /// </summary>
    public void TakeTemperatureToNormal()
    {
        if(UIC.TemperatureSlider.value > NormalTemp)
        {
            UIC.TemperatureSlider.value = UIC.TemperatureSlider.value - 1;
            UIC.Inventory_TemperatureSlider.value = UIC.TemperatureSlider.value;
            CurrentTemp = (int)UIC.TemperatureSlider.value;
            isVeryCold = false;
        }
    }


    /// <summary>
    /// Takes one step now and one every half second until the slider reaches 50; from 60 it reaches
    /// 50 with the tenth step, 4.5 seconds after the call. Stop_TTTN_R_T cuts the chain between
    /// steps.
    /// </summary>
    public void TakeTemperatureToNormal_Recursive()
    {
        if(UIC.TemperatureSlider.value > NormalTemp)
        {
            UIC.TemperatureSlider.value = UIC.TemperatureSlider.value - 1;
            UIC.Inventory_TemperatureSlider.value = UIC.TemperatureSlider.value;
            CurrentTemp = (int)UIC.TemperatureSlider.value;
            isVeryCold = false;
            StartCoroutine("TakeTemperatureToNormal_Recursive_Timer");
        }
    }

    IEnumerator TakeTemperatureToNormal_Recursive_Timer()
    {
        yield return new WaitForSeconds(0.5f);
        TakeTemperatureToNormal_Recursive();
    }

    public void Stop_TTTN_R_T()
    {
        StopCoroutine("TakeTemperatureToNormal_Recursive_Timer");
    }

    /// <summary>
    /// Lowers the slider one step toward its minimum, the warm side, without touching isVeryCold.
    /// </summary>
    public void IncreaseTemperature()
    {
        if(UIC.TemperatureSlider.value > UIC.TemperatureSlider.minValue)
        {
            UIC.TemperatureSlider.value = UIC.TemperatureSlider.value - 1;
            UIC.Inventory_TemperatureSlider.value = UIC.TemperatureSlider.value;
            CurrentTemp = (int)UIC.TemperatureSlider.value;
        }
    }
}
