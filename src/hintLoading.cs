/*
 * Changes the loading-screen hint every three seconds, either in order or at random, by restarting
 * its own coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class hintLoading : MonoBehaviour
{
    public string[] hints;
    public GameObject hint_text;
    public int hintsIndex;
    public bool isLinear = false;
    // Use this for initialization

    void Start()
    {

    }

    /// <summary>
    /// In linear mode the index advances before the wait. Past the end it becomes -1, so the next
    /// pass shows hints[0]. Real-time waiting keeps the hints changing while the time scale is 0.
    /// </summary>
    public IEnumerator ShowHints()
    {
        if (isLinear == true)
        {
            hintsIndex++;
        }
        else
        {
            hintsIndex = UnityEngine.Random.Range(0, hints.Length);
        }
        if (Time.timeScale == 0)
        {
            yield return new WaitForSecondsRealtime(3);
        }
        else
        {
            yield return new WaitForSeconds(3);
        }
        if (hintsIndex < hints.Length)
        {
            hint_text.GetComponent<Text>().text = hints[hintsIndex];
        }
        else
        {
            hintsIndex = -1;
        }

        StartCoroutine("ShowHints");
    }
}
