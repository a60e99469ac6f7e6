/*
 * In each physics step while GameManager.EnemyInWater is set, an Enemy-tagged object drops its
 * detection, sends its AI back to its ParentNode and is retagged Pedestrian. The retag means this
 * runs only once per object.
 */
using UnityEngine;


public class EnemyDetection : MonoBehaviour {

	void FixedUpdate()
    {
        if(GameManager.EnemyInWater && gameObject.tag == "Enemy")
        {
            GetComponent<EnemyAI_Alternate>().PlayerUnDetected();
            GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>().target = GetComponent<PedestrianBehaviour>().ParentNode.transform;
            gameObject.tag = "Pedestrian";
        }
    }
}
