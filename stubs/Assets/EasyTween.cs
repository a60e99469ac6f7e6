// Stand-in for EasyTween, the UI open/close animation: each call toggles the object between
// closed and open. Written from the game's calls only.
using UnityEngine;

/// <summary>
/// OpenCloseObjectAnimation toggles between closed and open; the first call opens. Opening
/// activates the object; closing deactivates it once the animation's duration has passed.
/// </summary>
public class EasyTween : MonoBehaviour {

	private bool isOpen;
	private float duration = 1f;
	private bool unscaledTime;
	private float closingLeft = -1f;

	public bool IsObjectOpened () {
		return isOpen;
	}

	public void OpenCloseObjectAnimation () {
		isOpen = !isOpen;
		if (isOpen) {
			closingLeft = -1f;
			gameObject.SetActive (true);
		} else {
			closingLeft = duration;
		}
	}

	/// <summary>
	/// With true, the animation runs on unscaled time, so it also finishes while Time.timeScale is 0.
	/// </summary>
	public void SetUnscaledTimeAnimation (bool unscaled) {
		unscaledTime = unscaled;
	}

	public void SetAnimatioDuration (float seconds) {
		duration = seconds;
	}

	void Update () {
		if (closingLeft < 0f)
			return;
		closingLeft -= unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (closingLeft <= 0f) {
			closingLeft = -1f;
			gameObject.SetActive (false);
		}
	}
}
