// Stand-in for NGUI's TweenVolume: fades the AudioSource on its object between two volumes.
// Written from the game's calls only.
using UnityEngine;

/// <summary>
/// While enabled, moves its AudioSource's volume from "from" towards "to" (forward) or back
/// (reverse) over duration seconds, then disables itself. Enabling it plays it forward.
/// </summary>
public class TweenVolume : MonoBehaviour {
	public float from = 0f;
	public float to = 1f;
	public float duration = 1f;

	// 0 at "from", 1 at "to".
	private float factor;
	private bool forward = true;

	void OnEnable () {
		forward = true;
	}

	public void PlayForward () {
		enabled = true;
		forward = true;
	}

	public void PlayReverse () {
		enabled = true;
		forward = false;
	}

	void Update () {
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor = Mathf.Clamp01 (factor + (forward ? step : -step));
		GetComponent<AudioSource> ().volume = Mathf.Lerp (from, to, factor);
		if (factor == (forward ? 1f : 0f))
			enabled = false;
	}
}
