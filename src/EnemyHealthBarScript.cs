/*
 * Scales a health bar's x by current/max health of the grandparent's HealthManager and turns it
 * toward mainCam. It destroys itself when health reaches 0.
 */
using UnityEngine;

public class EnemyHealthBarScript : MonoBehaviour {

	public GameObject mainCam;

	public int maxHealth;
	public int health;
	public Transform myTransform;
	public HealthManager hm;
	public Vector3 guu;

	void Start () 
	{
		myTransform = GetComponent<Transform>();
		hm = transform.parent.transform.parent.GetComponent<HealthManager> ();
		maxHealth = hm.health;
		health = hm.health;
	}
	void FixedUpdate () 
	{
		if (health > 0)
		{
			health = hm.health;

			// With 100 max and 40 current the bar is scaled to 0.4 wide.
			guu = new Vector3 (((float)health / (float)maxHealth) , 1, 1);
			myTransform.localScale = guu;
			myTransform.LookAt (mainCam.transform);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}	
}
