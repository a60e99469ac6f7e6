/*
 * Drives a crafting panel: a selected item index fills three text fields, and crafting a bonfire
 * places one on the ground found straight below a spawn point.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCrafting : MonoBehaviour
{

    public Terrain terrain;

	// Crafting Panel Components:
	public int		C_ItemSelected;
	public Text		C_Title;
	public Text		C_Desc;
	public Text		C_Requirements;

	//Placement
	public GameObject BonfireSpawnpoint;

	// Crafting Objects:
	public GameObject			BonFire;
	
	/// <summary>
	/// Only 0 and 1 change the text; any other value is still stored in C_ItemSelected but leaves
	/// the previous title, description and requirements on screen.
	/// </summary>
	public void FillCraftingPanelText(int value)
	{
		C_ItemSelected = value;

		if (C_ItemSelected == 0)
        {
            this.C_Title.text = "Select Crafting Item.";
            this.C_Desc.text = string.Empty;
            this.C_Requirements.text = string.Empty;
        }
        else if (C_ItemSelected == 1)
        {
            this.C_Title.text = "Bonfire:";
            this.C_Desc.text = "Create a bonfire to warm-up in cold weather. By standing near the fire, the temperature will move to the normal range. The fire will only last for a certain duration.";
            this.C_Requirements.text = "Wood: 1" + "\n" + "Rock: 1";
        }
	}

	public void CraftBonFire()
	{
		RaycastHit hit;
		Vector3 rayOrigin = BonfireSpawnpoint.transform.position;

		// The ray has no length limit; if it hits nothing, no bonfire is made and nothing is
		// logged.
		if(Physics.Raycast(rayOrigin,Vector3.down,out hit))
		{
			Debug.DrawRay(rayOrigin,Vector3.down,Color.magenta,30);

			if(hit.collider.gameObject.CompareTag("Terrain"))
			{
				GameObject fire = (GameObject) Instantiate(BonFire,hit.point,Quaternion.identity);
				// FromToRotation turns the spawned object's current up axis onto the surface
				// normal and is applied on top of its existing rotation, so on a slope the bonfire
				// tilts to sit flush with the ground.
				fire.transform.rotation = Quaternion.FromToRotation(fire.transform.up, hit.normal) * fire.transform.rotation;
			}
			else
			{
				Debug.Log("NOOOOOOOOOOOOOOOOOOOOOOO!");
			}

		}
	}

}
