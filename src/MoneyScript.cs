/*
 * A pickup: when the Player enters, it adds amount to the GameManager's cash, plays its sound,
 * hides itself and is destroyed two seconds later.
 */
using UnityEngine;

public class MoneyScript : MonoBehaviour {

    public float amount = 0;
    GameManager gm;

	// Use this for initialization
	void Start () {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            gm.AddCash(amount);
            gameObject.GetComponent<AudioSource>().Play();
            gameObject.GetComponent<Renderer>().enabled = false;
            // GetComponentInParent checks this object first. Disabling the collider stops repeat
            // pickups during the two-second wait.
            gameObject.GetComponentInParent<Collider>().enabled = false;
            Destroy(gameObject,2);
        }
    }
}
