/*
 * Runs a hold-to-fish action. While the button is held, the player's Animator enters the fishing
 * pose and a fill bar grows until it pays out food. The UI button handlers only set the Pressed
 * flag. FixedUpdate reads that flag each physics step and drives the pose, the pole, the bar and
 * the reward. Start looks up the GameManager and the player's Animator once, so FixedUpdate
 * depends on Start having run and on an object named GameManager existing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fishing : MonoBehaviour
{

    GameManager _GameManager;
    Animator _Animator;

    /// <summary>
    /// Set by OnButtonDown, and cleared by OnButtonUp or by a completed catch.
    /// </summary>
    bool Pressed;

    public GameObject _Slider_Parent;
    public Image _Slider_Image;


    public GameObject Fishing_Pole;




    // Use this for initialization
    void Start()
    {

        _GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        _Animator = _GameManager.player.GetComponent<Animator>();
    }


    void FixedUpdate()
    {
        if (Pressed == true)
        {
            if (_Animator.GetBool("isFishing") == false)
            {
                if (Fishing_Pole != null)
                {
                    Fishing_Pole.SetActive(true);
                }
                _Slider_Parent.SetActive(true);
                _Animator.SetBool("isFishing", true);
            }
            else 
            {
                // Fills at 0.1 per second, so reaching 0.9 takes about nine seconds of holding.
                _Slider_Image.fillAmount += 0.1f * Time.deltaTime;
                if (_Slider_Image.fillAmount >= 0.9)
                {
                    _Slider_Image.fillAmount=0;
                    // Clearing Pressed here ends the catch even while the button is still down.
                    // The next step resets the pose, so another catch needs a new press.
                    Pressed = false;
                    _GameManager.AddFood(2);
                    if (_GameManager._CheckFishing == true)
                    {
                        _GameManager.End_Point.SetActive(true);
                    }
                }
            }
        }
        else if (Pressed == false)
        {
            // Ending fishing only resets the pose; food comes from a filled slider alone.
            if (_Animator.GetBool("isFishing") == true)
            {
                if (Fishing_Pole != null)
                {
                    Fishing_Pole.SetActive(false);
                }
                _Slider_Image.fillAmount = 0;
                _Slider_Parent.SetActive(false);
                _Animator.SetBool("isFishing", false);
            }
        }

    }

    public void OnButtonUp()
    {
        StartCoroutine("_Wait");
        // _Wait hides the slider 3 seconds later, unless the player starts fishing again first.
        Pressed = false;

    }
    public void OnButtonDown()
    {
        StopCoroutine("_Wait");
        Pressed = true;
    }

    IEnumerator _Wait()
    {

        yield return new WaitForSeconds(3);
        _Slider_Parent.SetActive(false);

    }


}
