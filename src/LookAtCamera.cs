/*
 * Turns this object to face Camera_Obj on every physics step.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    public GameObject Camera_Obj;
	
	void FixedUpdate ()
	{
        transform.LookAt(Camera_Obj.transform);
	}
}
