/*
 * A trigger volume that wakes up enemies, pedestrians and animals entering it and sends enemies
 * back to sleep when they leave, keeping PlayerScript.enemiesInSight in step with what is inside.
 * On entry it enables the object's Animator, NavMeshAgent, character and AI components and makes
 * its Rigidbody non-kinematic, unless the object has a RunCirclesNavMesh. On exit it reverses this
 * for enemies that have not detected the player. Pedestrians that leave are deactivated and reset
 * to their PedestrianBehaviour route settings. PedestrianNode colliders ask their NodeManager to
 * Shoot that node.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

public class enemyInSight : MonoBehaviour
{

    public PlayerScript playerscript;

    /// <summary>
    /// Holds the last pedestrian agent reset in OnTriggerExit and is overwritten on each such exit.
    /// </summary>
    [HideInInspector]
    public NavMeshAgent nma;

    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// This method is called when some gameobject enters this collider.
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerEnter(Collider col)
    {


        if (col.gameObject.CompareTag("Enemy") || col.gameObject.CompareTag("Pedestrian") || col.gameObject.CompareTag("Animal"))
        {
            // Objects with a RunCirclesNavMesh keep their components as they are.
            if (!col.GetComponent<RunCirclesNavMesh>())
            {
                col.GetComponent<Animator>().enabled = true;
                col.GetComponent<NavMeshAgent>().enabled = true;
                col.GetComponent<ThirdPersonCharacter>().enabled = true;
                col.GetComponent<AICharacterControl>().enabled = true;
                col.GetComponent<EnemyAI_Alternate>().enabled = true;
                col.GetComponent<Rigidbody>().isKinematic = false;
            }

            //assign object to playerscript
            if (!playerscript.enemiesInSight.Contains(col.gameObject) && !col.gameObject.GetComponent<EnemyAI_Alternate>().isDead)
            {
                playerscript.enemiesInSight.Add(col.gameObject);
            }
        }

        if (col.CompareTag("PedestrianNode"))
        {
            col.GetComponentInParent<NodeManager>().Shoot(col.gameObject);
        }
    }
    /// <summary>
    /// This method is called when some gameobject exits this collider.
    /// </summary>
    /// <param name="col"></param>
    void OnTriggerExit(Collider col)
    {
        // Whatever OnTriggerEnter listed leaves the list, before a dead enemy loses its tag below.
        if (col.gameObject.CompareTag("Enemy") || col.gameObject.CompareTag("Pedestrian") || col.gameObject.CompareTag("Animal")) { playerscript.enemiesInSight.Remove(col.gameObject); }

        if (col.gameObject.CompareTag("Enemy"))
        {
            // An enemy that has detected the player keeps running its AI after leaving the volume.
            if (!col.GetComponent<EnemyAI_Alternate>().playerDetected)
            {
                if (!col.GetComponent<RunCirclesNavMesh>())
                {
                    col.GetComponent<Animator>().enabled = false;
                    col.GetComponent<NavMeshAgent>().enabled = false;
                    col.GetComponent<ThirdPersonCharacter>().enabled = false;
                    col.GetComponent<AICharacterControl>().enabled = false;
                    col.GetComponent<EnemyAI_Alternate>().enabled = false;
                    col.GetComponent<Rigidbody>().isKinematic = true;
                }
            }


            // A dead enemy marked for resource extraction is untagged on exit, so later trigger
            // checks ignore it.
            if (col.GetComponent<EnemyAI_Alternate>().EnableExtractResources == true && col.GetComponent<EnemyAI_Alternate>().isDead == true)
            {
                col.gameObject.tag = "Untagged";
                col.GetComponent<EnemyAI_Alternate>().Disable();
            }
        }

        // Pedestrians not flagged by Check are switched off with their route nodes cleared, and
        // their agent gets back the PedestrianBehaviour stopping distance and speed.
        if (col.gameObject.CompareTag("Pedestrian") && col.gameObject.GetComponent<EnemyAI_Alternate>().Check == false)
        {
            col.gameObject.SetActive(false);
            col.gameObject.GetComponent<PedestrianBehaviour>().enabled = true;
            col.gameObject.GetComponent<PedestrianBehaviour>().ParentNode = null;
            col.gameObject.GetComponent<PedestrianBehaviour>().currentTargetNode = null;

            if (col.gameObject.GetComponent<EnemyAI_Alternate>().UseEnemyVision == true && col.gameObject.GetComponent<EnemyAI_Alternate>().RootEnemyVision != null)
            {
                col.gameObject.GetComponent<EnemyAI_Alternate>().ResetRootEnemyVision();
            }

            nma = col.gameObject.GetComponent<NavMeshAgent>();
            nma.stoppingDistance = col.gameObject.GetComponent<PedestrianBehaviour>().nmaStoppingDistance;
            nma.speed = col.gameObject.GetComponent<PedestrianBehaviour>().speed;

        }
    }
}
