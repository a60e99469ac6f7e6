/*
 * Holds resource amounts set in the inspector. Once Start has found the GameManager object by
 * name, IncrementPlayerResources adds each amount to the matching GameManager stock.
 */
using UnityEngine;

public class IncrementResources : MonoBehaviour 
{
	private GameManager GM;
	public bool IncrementTheseResources;
	public int Wood;
	public int Stone;
	public int Food;
	public int Water;
	public int Meds;
	public int AnimalSkin;
	public int Spear;
	public int Arrows;

	// Use this for initialization
	void Start () 
	{
		GM = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
	
	public void IncrementPlayerResources () 
	{
		GM.AddWood(Wood);
		GM.AddStone(Stone);
		GM.AddFood(Food);
		GM.AddWater(Water);
		GM.AddMeds(Meds);
		GM.AddAnimalSkin(AnimalSkin);
		GM.AddSpear(Spear);
		GM.AddArrow(Arrows);
	}
}
