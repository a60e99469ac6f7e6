/*
 * At start, hides every renderer on this object and its active children, and keeps the list in
 * renderers.
 */
using UnityEngine;

public class DisableAllMeshes : MonoBehaviour {

    public Renderer[] renderers;

	// Use this for initialization
	void Start () {
        renderers = GetComponentsInChildren<Renderer>();
        foreach(Renderer t in renderers)
        {
            t.enabled = false;
        }
	}
}
