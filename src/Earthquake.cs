/*
 * Starts an earthquake when enabled: it arms CameraShake, then after 0.2 seconds plays its own
 * sound, turns the shake on and vibrates the device every physics step. Once SetKeepQuakingTrue
 * has been called, the island tops lose their mesh colliders and the islands get 4000-mass
 * rigidbodies so they fall. Otherwise, after 8 more seconds, it stops the shake, deactivates
 * itself and unlocks player movement.
 */
using UnityEngine;
using System.Collections;

public class Earthquake : MonoBehaviour 
{
	public GameObject Camera;
    public GameObject Player;
	public bool Vibrate;
    public bool KeepQuaking;
    public GameObject Isle1;
    public GameObject Isle1Top;
    public GameObject Isle2;
    public GameObject Isle2Top;

    void OnEnable()
	{
		Camera.gameObject.GetComponent<CameraShake>().shakeDuration = 80;
		Camera.gameObject.GetComponent<CameraShake>().shakeAmount = 0.3f;
		// With decreaseFactor 10, a duration of 80 runs out after about 8 seconds, which matches
		// the later wait.
		Camera.gameObject.GetComponent<CameraShake>().decreaseFactor = 10;
		StartCoroutine ("EarthQuakeEffect");
	}

	IEnumerator EarthQuakeEffect () 
	{
		yield return new WaitForSeconds (0.2f);
        gameObject.GetComponent<AudioSource>().Play();
	    Camera.gameObject.GetComponent<CameraShake>().enabled = true;
	    Vibrate = true;

        if (KeepQuaking)
        {
            yield return new WaitForSeconds(1);
            Isle1Top.GetComponent<MeshCollider>().enabled = false;
            Isle2Top.GetComponent<MeshCollider>().enabled = false;
            Isle1.AddComponent<Rigidbody>().mass = 4000;
            Isle2.AddComponent<Rigidbody>().mass = 4000;

        }

        yield return new WaitForSeconds (8f);

        if (!KeepQuaking)
	    {
            Camera.gameObject.GetComponent<CameraShake>().enabled = false;
            gameObject.SetActive (false);
            Player.GetComponent<Invector.CharacterController.vTopDownController>().LockMovement = false;
            Vibrate = false;
	    }

		
	}

	void FixedUpdate () 
	{
		if (Vibrate)
		{
			Handheld.Vibrate ();
		}
		
	}

    public void SetKeepQuakingTrue()
    {
        KeepQuaking = true;
    }

}
