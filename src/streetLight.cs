/*
 * Turns this object's Light on when a Player-tagged collider enters its trigger and off when one
 * leaves.
 */
using UnityEngine;

public class streetLight : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            GetComponent<Light>().enabled = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            GetComponent<Light>().enabled = false;
        }
    }
}
