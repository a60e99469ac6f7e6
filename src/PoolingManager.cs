/*
 * Keeps a fixed set of track pieces and reuses them instead of creating new ones. Awake publishes
 * the instance through SharedInstance. Start fills the pool with inactive copies. Shoot and
 * InitialTracks each take the first inactive piece, place it and activate it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolingManager : MonoBehaviour {

	public static PoolingManager SharedInstance;
	public List<GameObject> pooledObjects;
	public GameObject[] objectsToPool;
	public int amountToPool;

	public GameObject poolStartPos;

	void Awake(){
		SharedInstance = this;

	}

	void Start(){
		pooledObjects = new List<GameObject> ();
		// amountToPool is used as an index into objectsToPool, so it must not exceed that array's
		// length.
		for (int i = 0; i < amountToPool; i++) {
			Debug.Log ("Amount to Pool : " + i);
			GameObject obj = Instantiate (objectsToPool[i]);
			obj.transform.parent = transform;
			obj.SetActive (false);
			pooledObjects.Add (obj);
		}
	}

	public GameObject GetPooledObject(){
		for (int i = 0; i < pooledObjects.Count; i++) {
			if (!pooledObjects [i].activeInHierarchy) {
				return pooledObjects [i];
			}
		}
		// Returns null when every pooled object is active, and callers then place nothing.
		return null;
	}

	public void Shoot(float moveDelta, float lanePosition){

		GameObject obj = GetPooledObject ();
		if (obj != null) {
			// moveDelta offsets the spawn along z. For example, a start point at z 200 with
			// moveDelta -0.5 places the piece at z 199.5 in the given lane.
			obj.transform.position = new Vector3 (lanePosition, poolStartPos.transform.position.y,poolStartPos.transform.position.z + moveDelta);
			obj.SetActive (true);
		}
	}

	public void InitialTracks(){
		for (int i = 0; i < 6; i++) {
			GameObject obj = GetPooledObject ();
			if (obj != null) {
				// Each pass activates the next inactive piece and moves it (i+1)*50 along x, so
				// the six pieces move 50, 100, 150, 200, 250 and 300 from where they were.
				obj.transform.position = new Vector3 (obj.transform.position.x + (i+1)*50 , obj.transform.position.y, obj.transform.position.z);
				obj.SetActive (true);
			}
		}
	}
	
}
