/*
 * Trigger volume for a fire: when a Player-tagged collider enters, its temperature drift stops and
 * its temperature starts returning to normal; when it leaves, that return stops and the drift
 * resumes.
 */
using UnityEngine;

public class FireWarmth : MonoBehaviour 
{

	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			col.GetComponent<TemperatureManager>().StopTemperatureChangeCoroutine();
			col.GetComponent<TemperatureManager>().TakeTemperatureToNormal_Recursive();
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.CompareTag("Player"))
		{
			col.GetComponent<TemperatureManager>().Stop_TTTN_R_T();
			col.GetComponent<TemperatureManager>().StartTemperatureChange();
		}
	}
}
