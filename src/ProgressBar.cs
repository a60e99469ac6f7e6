/*
 * Animates an Image fill as a timed progress bar. Progressing(true) shows the object and fills the
 * bar, and Progressing(false) lets it drain and then hides it. When the bar reaches full, it fires
 * the serialized UnityEvent, plays a sound found under the AudioManager object, hides the bar and
 * resets it. Start must run before completion, because ProgressComplete needs the AudioManager
 * found there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Invector.CharacterController;

public class ProgressBar : MonoBehaviour
{
	private GameObject Player;
	private GameManager GM;

	public Image ProgressBarImage;

	private GameObject AudioManager;

	private float ProgressFillAmount;

	private bool Progress;
	private bool ProgressBarFull;
	/// <summary>
	/// tParam is the fill position; Mathf.Lerp clamps it, so the image stays within 0..1 even when
	/// tParam overshoots.
	/// </summary>
	private float tParam = 0.0f;

	public float SpeedValue;

	// TriggerProgressComplete_Events:
	[System.Serializable]
	public class TriggerEvents : UnityEvent { }
	[SerializeField]
	public TriggerEvents TriggerProgressComplete_Events;

	// Use this for initialization
	void Start ()
	{
		Player = GameObject.FindGameObjectWithTag("Player");
		GM = GameObject.Find("GameManager").GetComponent<GameManager>();
		AudioManager = GameObject.Find("AudioManager");
	}

	public void ResetProgressBar()
	{
		ProgressBarImage.fillAmount = 0.0f;
		tParam = 0.0f;
		ProgressBarFull = false;
	}

	public void Progressing(bool isProgressing)
	{
		if(isProgressing == true)
		{
			gameObject.SetActive(true);
			Progress = true;
		}
		else
		{
			Progress = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Progress == true)
		{
			if (tParam < 1 && !ProgressBarFull)
	        {  
	            // With SpeedValue 0.5 the bar fills in two seconds; completion fires on the frame
	            // after tParam passes 1.
	            tParam += Time.deltaTime * SpeedValue;
	            
	            ProgressFillAmount = Mathf.Lerp(0, 1, tParam);
				ProgressBarImage.fillAmount = ProgressFillAmount;
	        }
	        else if (tParam >= 1 && !ProgressBarFull)
	        {
	        	ProgressBarFull = true;
				ProgressComplete();
				// The reset runs after the object is hidden, so the next Progressing(true) starts
				// from an empty bar.
				ResetProgressBar();
	        }
		}
		else
		{
			if (tParam > 0 && !ProgressBarFull)
	        {  
	            // Draining runs ten times faster; from full with SpeedValue 0.5 it takes about 0.2
	            // seconds, and any undershoot below 0 hides the bar on the next frame.
	            tParam -= Time.deltaTime * (SpeedValue * 10);
	            
	            ProgressFillAmount = Mathf.Lerp(0, 1, tParam);
				ProgressBarImage.fillAmount = ProgressFillAmount;
	        }
	        else if (tParam <= 0 && !ProgressBarFull)
	        {
	        	gameObject.SetActive(false);
	        }
		}
	}

	void ProgressComplete()
	{
		TriggerProgressComplete_Events.Invoke();

		AudioManager.transform.FindChild("ProgressComplete").GetComponent<AudioSource>().Play();

		gameObject.SetActive(false);
	}
}
