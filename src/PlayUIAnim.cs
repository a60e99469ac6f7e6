/*
 * Holds a delay that callers use before invoking PlayAnim, which plays this object's EasyTween
 * animation.
 */
using UnityEngine;

public class PlayUIAnim : MonoBehaviour {

    public float delay;

	// Use this for initialization
	void Start () {
	
	}
    public void PlayAnim()
    {
        gameObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }
}
