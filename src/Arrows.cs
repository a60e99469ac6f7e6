/*
 * Arrow projectile that destroys itself after ten seconds, or sooner when it hits an enemy,
 * pedestrian, animal, the player or an object on the IgnoreWallClipping layer.
 */
using UnityEngine;
using System.Collections;

public class Arrows : MonoBehaviour
{

    public int DamageAmount;

	void Start ()
	{
	    StartCoroutine("DestroyObject");
	}

    IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(10);
        Destroy(gameObject);
    }

	void OnTriggerEnter(Collider col)
	{
	    // A living target takes DamageAmount once it has detected the player and a fixed 25
	    // otherwise; the arrow is destroyed on these tags even when the target is already dead.
	    if (col.gameObject.CompareTag("Enemy") || col.gameObject.CompareTag("Pedestrian") || col.gameObject.CompareTag("Animal"))
	    {
            if (!col.gameObject.GetComponent<EnemyAI_Alternate>().isDead)
            {
                if (col.gameObject.GetComponent<EnemyAI_Alternate>().playerDetected)
                {
                    col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(DamageAmount, true);
                }
                else
                {
                    col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(25, true);
                }
            }
            

	        Destroy(gameObject);
        }
		
	    if (col.gameObject.CompareTag("Player"))
	    {
            // Player hits always deal a fixed 20, whatever DamageAmount is.
            col.gameObject.GetComponent<PlayerScript>().vtdc.CustomDamage(20);
		    Destroy (gameObject);
	    }

		if (col.gameObject.layer == LayerMask.NameToLayer("IgnoreWallClipping"))
		{
			Destroy (gameObject);
		}
	    
	    

	}

}
