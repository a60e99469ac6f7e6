/*
 * Destroys the GameObject this component sits on, WaitTime seconds after Start, through a
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class DestroyGameObject : MonoBehaviour {
	public float WaitTime;
	// Use this for initialization
	void Start () {
		StartCoroutine("DestroyAfter");
	}

	IEnumerator DestroyAfter()
	{
		yield return new WaitForSeconds(WaitTime);
		Destroy(gameObject);
	}
}
