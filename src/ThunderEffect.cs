/*
 * Plays a storm with two loops: one flashes a Light in a white-grey-white-grey burst at random
 * gaps, and the other plays random thunder clips back to back. Both repeat while Lightning is
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThunderEffect : MonoBehaviour
{
	public bool Lightning, StopLightning;
	public Light DLightning;
	public AudioClip[] ThunderSounds;

	/// <summary>
	/// The first flash comes 3 seconds after a start; later gaps are rerolled between 0.5 and 7
	/// seconds, and each flash step lasts 0.01 to 0.1 seconds.
	/// </summary>
	float Random_T = 3.0f;
	float Random_T1 = 0.1f;
	float Random_T2 = 0.1f;
	float Random_T3 = 0.1f;

    public void StartThunderEffect()
    {
        Lightning = true;
        // Loops still waiting from an earlier start end here, so only one of each runs.
        StopCoroutine("Thunder");
        StopCoroutine("PlaySound");
        StartCoroutine("Thunder");
        StartCoroutine("PlaySound");
    }

    /// <summary>
    /// Only clears the flag; each loop finishes its current flash or clip and then does not
    /// restart.
    /// </summary>
    public void StopThunderEffect()
    {
        Lightning = false;
    }
	
	IEnumerator PlaySound()
	{
		// ThunderSounds needs at least one clip; the int Random.Range excludes its upper bound, so
		// any index is valid and every clip can be picked.
		GetComponent<AudioSource>().clip = ThunderSounds[Random.Range(0,ThunderSounds.Length)];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length);
		if(Lightning)
        {
			StartCoroutine("PlaySound");
		}
	}

	IEnumerator Thunder()
	{
		// Realtime waits keep the flashes going even when Time.timeScale is zero.
		yield return new WaitForSecondsRealtime(Random_T);
		DLightning.enabled = true;
		DLightning.color = Color.white;
		yield return new WaitForSecondsRealtime(Random_T1);
		DLightning.color = Color.grey;
		yield return new WaitForSecondsRealtime(Random_T2);
		DLightning.color = Color.white;
		yield return new WaitForSecondsRealtime(Random_T3);
		DLightning.color = Color.grey;
		DLightning.enabled = false;
		Random_T = Random.Range(0.5f, 7.0f);
		Random_T1 = Random.Range(0.01f, 0.1f);
		Random_T2 = Random.Range(0.01f, 0.1f);
		Random_T3 = Random.Range(0.01f, 0.1f);
		if(Lightning)
        {
			StartCoroutine("Thunder");
		}
	}
}
