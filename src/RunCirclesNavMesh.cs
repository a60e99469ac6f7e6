using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Moves a NavMesh character through the waypoint array by retargeting its AICharacterControl
/// whenever the agent is within stopping distance. With repeatWaypoints set, it loops back to index
/// 0 after the last point, or destroys itself when destroy is set. Otherwise it stops at the last
/// point, or heads for stopWaypoint when allowStop is set, and then disables itself. triggerHit
/// blocks re-entry until ResetTriggerHit clears it two seconds later, so each arrival advances the
/// route only once.
/// </summary>
public class RunCirclesNavMesh : MonoBehaviour {

	public bool destroy;
    public float speed;
    public bool allowStop;

	public GameObject[] waypoint;
	public int previousWaypoint;
	public int currentWaypoint;
	public int stopWaypoint;
	public bool triggerHit;


	//For Navmesh Agent
	public NavMeshAgent nma;
	public AICharacterControl aicc;
	[HideInInspector]
	public float nmaStoppingDistance;
    public bool repeatWaypoints = true;

    // Use this for initialization
    void Start () {
		destroy = false;
		previousWaypoint = 0;
		currentWaypoint = 0;

		//Navmesh Code start
		nma.speed = speed;
		// Start and OnEnable both target waypoint 0, so waypoint must hold at least one entry.
		aicc.target = waypoint [currentWaypoint].transform;
	}

    public void isStop(bool no)
    {
        allowStop = no;
    }

    public void SetStopPoint(int no)
    {
        stopWaypoint = no;
    }

	void OnEnable(){
		previousWaypoint = 0;
		currentWaypoint = 0;

		//Navmesh Code start
		nma.speed = speed;
		// The stopping distance set in the inspector is saved in nmaStoppingDistance and replaced
		// by 1. That becomes the arrival radius that FixedUpdate compares against.
		nmaStoppingDistance = nma.stoppingDistance;
		nma.stoppingDistance = 1f;
		aicc.target = waypoint [currentWaypoint].transform;
	}

	void FixedUpdate () {
		//Set target direction, speed, run
		if (nma.remainingDistance <= nma.stoppingDistance) {
            if (repeatWaypoints == true)
            {
                if (triggerHit == false)
                {
                    triggerHit = true;

                   if (currentWaypoint < waypoint.Length - 1)
                    {
                        previousWaypoint = currentWaypoint;
                        currentWaypoint++;
                    }
                    else
                    {
                        if (destroy)
                            Destroy(this.gameObject);

                        // For example, with 4 waypoints, arriving at index 3 sets previous to 3
                        // and current to 0.
                        previousWaypoint = waypoint.Length - 1;
                        currentWaypoint = 0;
                    }
                    aicc.target = waypoint[currentWaypoint].transform;
                    // Without this two-second latch, the physics steps that follow, while the
                    // agent is still near the old point, could advance several waypoints at once.
                    StartCoroutine(ResetTriggerHit());
                }
            } else { //One way waypoints
                if (!triggerHit)
                {
                    triggerHit = true;

                    if (currentWaypoint < waypoint.Length - 1)
                    {
                        if (!allowStop)
                        {
                            previousWaypoint = currentWaypoint;
                            currentWaypoint++;
                            aicc.target = waypoint[currentWaypoint].transform;
                            StartCoroutine(ResetTriggerHit());
                        } else if (allowStop)
                        {
                            previousWaypoint = currentWaypoint;
                            // Goes straight to stopWaypoint instead of the next index and leaves
                            // currentWaypoint unchanged. Disabling the component stops
                            // FixedUpdate, so the target is not changed again.
                            aicc.target = waypoint[stopWaypoint].transform;
                            StartCoroutine(ResetTriggerHit());
                            enabled = false;

                        }
                    } else {
                        if (destroy)
                            Destroy(this.gameObject);

                        // At the end of a one-way route, clearing the target, disabling the
                        // component and making the Rigidbody kinematic halt the character.
                        aicc.target = null;
                        StartCoroutine(ResetTriggerHit());
                        enabled = false;
                        GetComponent<Rigidbody>().isKinematic = true;
                    }
                }
            }
		}
	}

	IEnumerator ResetTriggerHit(){
		yield return new WaitForSeconds (2f);
		triggerHit = false;
	}
}
