using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Walks a pedestrian from node to node of the NodeManager that placed it, starting from its
/// ParentNode. Each node reached sends it on to another node of the same group.
/// </summary>
public class PedestrianBehaviour : MonoBehaviour {

	public float speed;
	public float nmaStoppingDistance;

	public GameObject ParentNode;
	public GameObject currentTargetNode;

	private NavMeshAgent nma;
	private AICharacterControl aicc;

	void OnEnable(){
		nma = GetComponent<NavMeshAgent> ();
		aicc = GetComponent<AICharacterControl> ();
		nma.speed = speed;
		nma.stoppingDistance = nmaStoppingDistance;
		// A pedestrian not yet placed by a NodeManager has no ParentNode and stays put.
		if (ParentNode) {
			currentTargetNode = ParentNode;
			NextNode ();
		}
	}

	/// <summary>
	/// Arrival test. While the agent is switched off (an optimized NPC out of the player's range)
	/// nothing is tested.
	/// </summary>
	void FixedUpdate () {
		if (nma.enabled && currentTargetNode && !nma.pathPending && nma.remainingDistance <= nma.stoppingDistance) {
			NextNode ();
		}
	}

	/// <summary>
	/// Picks at random a node other than the current target; a group of one node keeps it.
	/// </summary>
	void NextNode(){
		GameObject reached = currentTargetNode;
		List<GameObject> nodes = ParentNode.GetComponentInParent<NodeManager> ().nodes;
		do {
			currentTargetNode = nodes [Random.Range (0, nodes.Count)];
		} while (currentTargetNode == reached && nodes.Count > 1);
		aicc.target = currentTargetNode.transform;
		// The destination is also set at once, so the next arrival test measures to the new node
		// rather than the one just reached.
		if (nma.enabled) {
			nma.SetDestination (currentTargetNode.transform.position);
		}
	}
}
