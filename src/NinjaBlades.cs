/*
 * A blade that hurts what it touches. An enemy that has detected the player takes damageAmnt; an
 * undetected one takes 200. The Player takes 20. The blade destroys itself on hitting an enemy,
 * the player, or the IgnoreWallClipping layer.
 */
using UnityEngine;

public class NinjaBlades : MonoBehaviour {

    public int damageAmnt;

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.CompareTag("Enemy"))
        {
            
            {

                if (!col.gameObject.GetComponent<EnemyAI_Alternate>().isDead)
                {
                    if(col.gameObject.GetComponent<EnemyAI_Alternate>().playerDetected)
                    {
                        col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(damageAmnt, true);
                    }
                    else
                    {
                        col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(200, true);
                    }
                }

                // The blade is destroyed on any Enemy-tagged hit, even when that enemy is already
                // dead.
                Destroy(gameObject);
            }

        }
        
        // Destroy takes effect at the end of the frame, so the checks below still run after an
        // enemy hit.
        if(col.gameObject.CompareTag("Player"))
        {
            col.gameObject.GetComponent<PlayerScript>().vtdc.CustomDamage(20);
            Destroy(gameObject);
        }

        if (col.gameObject.layer == LayerMask.NameToLayer("IgnoreWallClipping"))
        {
            Destroy(gameObject);
        }
    }
}
