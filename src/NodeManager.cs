using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the parent of a group of PedestrianNode objects. It keeps a pool of pre-instantiated
/// pedestrians and places one at a node when the node comes into the player's range.
/// </summary>
public class NodeManager : MonoBehaviour {

	public List<GameObject> pooledObjects;
	public GameObject[] objectsToPool;
	public int amountToPool;

	[HideInInspector]
	public List<GameObject> nodes;

	void Start(){
		nodes = new List<GameObject> ();
		foreach (Transform t in GetComponentsInChildren<Transform> ()) {
			if (t.CompareTag ("PedestrianNode")) {
				nodes.Add (t.gameObject);
			}
		}

		pooledObjects = new List<GameObject> ();
		// The prefabs are used in turn, so amountToPool may exceed objectsToPool.Length.
		for (int i = 0; i < amountToPool; i++) {
			GameObject obj = Instantiate (objectsToPool[i % objectsToPool.Length]);
			obj.SetActive (false);
			pooledObjects.Add (obj);
		}
	}

	/// <summary>
	/// Returns the first inactive pedestrian in list order, or null when every one is out.
	/// </summary>
	public GameObject GetPooledObject(){
		for (int i = 0; i < pooledObjects.Count; i++) {
			if (!pooledObjects [i].activeInHierarchy) {
				return pooledObjects [i];
			}
		}
		return null;
	}

	public void Shoot(GameObject node){

		GameObject obj = GetPooledObject ();
		if (obj != null) {
			obj.transform.position = node.transform.position;
			obj.GetComponent<PedestrianBehaviour> ().ParentNode = node;
			obj.SetActive (true);
		}
	}
}
