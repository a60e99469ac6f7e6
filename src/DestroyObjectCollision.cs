/*
 * Destroys any object named exactly Van that enters this trigger, then disables this object's own
 * collider so the trigger acts only once.
 */
using UnityEngine;

public class DestroyObjectCollision : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "Van")
        {
            Destroy(col.gameObject);
            gameObject.GetComponent<Collider>().enabled = false;
        }
    }
}
