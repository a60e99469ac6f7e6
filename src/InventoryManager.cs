/*
 * Drives the inventory panel. Opening it hides the minimap GUI and in-game UI, resets both
 * selections to 0 and locks player movement; closing it reverses these steps. UI buttons pass
 * indices to the Fill_ methods, which store the selection and show its text and cost. The Selected
 * methods then check GameManager stock or PlayerScript before crafting or equipping. Crafts spend
 * resources through GameManager and call Save_Progress in open-world mode. Bonfire and shelter
 * placement needs a raycast hit on Terrain, and together they can unlock EndPoint.
 */
using UnityEngine;
using Invector;
using Invector.CharacterController;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour 

{
	/// <summary>
	/// These references are filled only in Start, so the methods that use them need Start to have
	/// run first.
	/// </summary>
	private GameManager GM;
	private UIController UIC;
	private PlayerScript PS;
	private vHUDController vHUD;
	private GameObject Player;

	[Header("-------- PANEL --------")]
	public GameObject InventoryPanelRoot;
	public Terrain terrain;

	#region -------- Crafting --------
	[Header("-------- CRAFTING --------")]
	public int C_ItemSelected;
	public Text C_Desc;
	public Text C_Requirements;
	#endregion

	#region -------- Weapons --------
	[Header("-------- WEAPONS --------")]
	public int W_WeaponSelected;
	public Text W_Desc;
	#endregion

	#region -------- Consumable --------
	[Header("-------- CONSUMABLE --------")]
	public int ConsumableSelected;
	#endregion

	[Header("-------- WARNING TEXT --------")]
	public Text WarningText;

	#region -------- FIRE --------
	[Header("-------- FIRE --------")]
	public GameObject BonfireSpawnpoint;
	public GameObject BonFire;
	#endregion

	#region -------- Shelter --------
	[Header("-------- SHELTER --------")]
	public GameObject ShelterSpawnPoint;
	public GameObject Shelter;
	/// <summary>
	/// Taken from this same GameObject; it registers and counts the shelters that have been built.
	/// </summary>
	private Shelter_Values Shelter_Obj;
	#endregion

	#region -------- Progress --------
	[Header("-------- PROGRESS --------")]
	public bool ToCheckShelter;
	/// <summary>
	/// These progress flags are set once and never cleared here.
	/// </summary>
	private bool Shelter_Progress;

	public bool ToCheckFire;
	private bool Fire_Progress;
	public GameObject EndPoint;
	#endregion

	#region -------- RESOURCE COST --------
	[Header("-------- RESOURCE COST --------")]
	#region -------- FIRE --------
	int WdFire = 2;
	int StFire = 1;
	#endregion

	#region -------- SHELTER --------
	int WdShelter = 2;
	int StShelter = 2;
	int SkShelter = 1;
	#endregion

	#region -------- MEDS --------
	int SkMeds = 2;
	int WaMeds = 1;
	#endregion

	#region -------- SPEARS --------
	int WdSpear = 2;
	int StSpear = 2;
	#endregion

	#region -------- ARROWS --------
	int WdArrow = 1;
	int StArrow = 1;
	#endregion

	#region -------- WATER --------
	int SkWater = 1;
	#endregion
	#endregion

	/// <summary>
	/// GameObject.Find returns null for a missing name, so a scene without "GameManager",
	/// "UIController", "HUD" or a Player-tagged object makes these calls throw.
	/// </summary>
	void Start () 
	{
		Shelter_Obj = GetComponent<Shelter_Values> ();
		GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		UIC = GameObject.Find ("UIController").GetComponent<UIController> ();
		vHUD = GameObject.Find ("HUD").GetComponent<vHUDController> ();
		Player = GameObject.FindGameObjectWithTag ("Player");
		PS = Player.GetComponent<PlayerScript> ();
	}

	#region -------- OPEN/CLOSE INVENTORY PANEL --------
	public void OpenCloseInventoryPanel(bool val)
	{
		if (val) 
		{
			InventoryPanelRoot.SetActive (true);
			// The same EasyTween call runs on both open and close, after SetActive.
			InventoryPanelRoot.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

			GM.minimapCam.GetComponent<GUIManager> ().enabled = false;

			UIC.InGameUI.SetActive (false);
			// Resetting to 0 means the crafting and weapon actions do nothing until the player
			// picks an entry again.
			Fill_CraftingPanelText (0);
			Fill_WeaponsPanelText (0);

			ClearWarningText ();
			// The weapon choices and the bonfire and shelter crafts close the panel through this
			// method with false, which unlocks movement again.
			Player.GetComponent<vTopDownController> ().LockMovement = true;

		} 
		else 
		{
			InventoryPanelRoot.SetActive (false);
			InventoryPanelRoot.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

			GM.minimapCam.GetComponent<GUIManager> ().enabled = true;

			UIC.InGameUI.SetActive (true);

			Player.GetComponent<vTopDownController> ().LockMovement = false;
		}
	}
	#endregion

	#region -------- WARNING TEXT--------
	public void ClearWarningText()
	{
		WarningText.text = string.Empty;
	}
	#endregion

	#region -------- CRAFTING --------
	/// <summary>
	/// 0 shows a prompt and 1–6 show an item. Any other value still becomes the selection, but it
	/// leaves the old text and matches nothing in SelectedItem_Crafting.
	/// </summary>
	public void Fill_CraftingPanelText(int value)
	{
		C_ItemSelected = value;

		if (C_ItemSelected == 0) 
		{
			C_Desc.text = "Select Crafting Item...";
			C_Requirements.text = string.Empty;
		}
		else if (C_ItemSelected == 1) 
		{
			C_Desc.text = "Create a bonfire to warm-up in cold weather. By standing near the fire, the temperature will move to the normal range. The fire will only last for a certain duration.";
			// With the current costs this shows "Wood: 2" and "Rock: 1" on two lines.
			C_Requirements.text = "Wood: " + WdFire + "\nRock: " + StFire;
		} 
		else if (C_ItemSelected == 2) 
		{
			C_Desc.text = "Create a Shelter for the Player.";
			C_Requirements.text = "Wood: " + WdShelter + "\nRock: " + StShelter + "\nAnimal Hide: " + SkShelter;
		} 
		else if (C_ItemSelected == 3) 
		{
			C_Desc.text = "Craft medicine to restore Player health.";
			C_Requirements.text = "Animal Hide: " + SkMeds + "\nWater: " + WaMeds;
		}  
		else if (C_ItemSelected == 4) 
		{
			C_Desc.text = "Craft spear for Hunting.";
			C_Requirements.text = "Wood: " + WdSpear + "\nRock: " + StSpear;
		}   
		else if (C_ItemSelected == 5) 
		{
			C_Desc.text = "Craft arrows for Hunting.";
			C_Requirements.text = "Wood: " + WdArrow + "\nRock: " + StArrow;
		}    
		else if (C_ItemSelected == 6) 
		{
			C_Desc.text = "Craft Water Containers for replenishing Player Thirst..";
			C_Requirements.text = "Animal Hide: " + SkWater;
		}

	}
	#endregion

	#region -------- WEAPONS --------
	/// <summary>
	/// Values 0–4 set text; other values change only the stored index.
	/// </summary>
	public void Fill_WeaponsPanelText(int value)
	{
		W_WeaponSelected = value;

		if (W_WeaponSelected == 0) 
		{
			W_Desc.text = "Select Weapon...";
		} 
		else if (W_WeaponSelected == 1) 
		{
			W_Desc.text = "This option removes any equipped weopons and allows the player to use punch and kick attacks.";
		} 
		else if(W_WeaponSelected == 2) 
		{
			W_Desc.text = "Player can use the Axe to cut down trees and even hunt dinosaurs.";
		}
		else if(W_WeaponSelected == 3) 
		{
			W_Desc.text = "Player can use the spear to hunt dinosaurs, but spears have a limited health. It will eventually break after using a few times. A new one must be crafted and the player can only carry one spear at a time.";
		}
		else if(W_WeaponSelected == 4) 
		{
			W_Desc.text = "This is a Bow and the player can hunt dinosaurs from a distance, but arrows need to be crafted to be able to hunt.";
		}
	}


	#region -------- SELECTED ITEM --------
	/// <summary>
	/// The checks use &gt;=, so exactly 2 wood and 1 stone are enough for a bonfire. The fire and
	/// shelter crafts can still fail on placement, and then spend nothing.
	/// </summary>
	public void SelectedItem_Crafting()
	{
		if (C_ItemSelected == 1) 
		{
			if (GM.woodCount >= WdFire && GM.stoneCount >= StFire) 
			{
				Craft_BonFire ();
			} 
			else 
			{
				WarningText.text = "You need more Wood & Stone Resources.";
			}
		}
		else if (C_ItemSelected == 2) 
		{
			if (GM.woodCount >= WdShelter && GM.stoneCount >= StShelter && GM.AnimalSkinCount >= SkShelter) 
			{
				Craft_Shelter ();
			} 
			else 
			{
				WarningText.text = "You need more Wood, Stone, & Animal Skin Resources.";
			}
		}
		else if (C_ItemSelected == 3) 
		{
			if (GM.AnimalSkinCount >= SkMeds && GM.Water >= WaMeds) 
			{
				Craft_Medicine ();
			} 
			else 
			{
				WarningText.text = "You need more Animal Skin & Water Resources.";
			}
		}
		else if (C_ItemSelected == 4) 
		{
			if (GM.woodCount >= WdSpear && GM.stoneCount >= StSpear) 
			{
				Craft_Spears ();
			} 
			else 
			{
				WarningText.text = "You need more Wood & Stone Resources.";
			}
		}
		else if (C_ItemSelected == 5) 
		{
			if (GM.woodCount >= WdArrow && GM.stoneCount >= StArrow) 
			{
				Craft_Arrows ();
			} 
			else 
			{
				WarningText.text = "You need more Wood & Stone Resources.";
			}
		}
		else if (C_ItemSelected == 6) 
		{
			if (GM.AnimalSkinCount >= SkWater) 
			{
				Craft_Water ();
			} 
			else 
			{
				WarningText.text = "You need more Animal Skin Resources.";
			}
		}
	}


	/// <summary>
	/// Hand combat, axe and bow equip with no check. The spear needs SpearCount above 0. The panel
	/// closes only after an equip.
	/// </summary>
	public void SelectedItem_Weapon()
	{
		#region -------- PUNCH & KICK --------
		if (W_WeaponSelected == 1) 
		{

			PS.Select_HandCombat ();
			OpenCloseInventoryPanel (false);
		}
		#endregion

		#region -------- AXE --------
		else if (W_WeaponSelected == 2) 
		{
			PS.Select_Axe ();
			OpenCloseInventoryPanel (false);
		}
		#endregion

		#region -------- SPEAR --------
		else if (W_WeaponSelected == 3) 
		{
			if (GM.SpearCount > 0) 
			{
				PS.Select_Spear ();
				OpenCloseInventoryPanel (false);
			} 
			else 
			{
				WarningText.text = "You need to craft a spear to equip it.";
			}
		}
		#endregion

		#region -------- BOW --------
		else if (W_WeaponSelected == 4) 
		{
			PS.Select_Bow ();
			OpenCloseInventoryPanel (false);
		}
		#endregion
	}
	#endregion
	#endregion

	#region -------- CRAFTING --------

	#region -------- FIRE --------
	/// <summary>
	/// The ray starts at the spawn point and goes along its forward axis. If it hits nothing, no
	/// fire is made and no warning is shown. If it hits something not tagged Terrain, a warning is
	/// shown and no cost is taken.
	/// </summary>
	public void Craft_BonFire()
	{
		RaycastHit rhit;
		Vector3 spawnpnt = BonfireSpawnpoint.transform.position;

		if (Physics.Raycast (spawnpnt, BonfireSpawnpoint.transform.forward, out rhit)) 
		{
			if (rhit.collider.gameObject.CompareTag ("Terrain")) 
			{

				GameObject fire = (GameObject)Instantiate (BonFire, rhit.point, Quaternion.identity);
				// Tilts the fire so that its up axis maps onto the ground normal.
				fire.transform.rotation = Quaternion.FromToRotation (fire.transform.up, rhit.normal) * fire.transform.rotation;

				// Resources are removed only after the fire has been placed.
				GM.RemoveWood (WdFire);
				GM.RemoveStone (StFire);
				OpenCloseInventoryPanel (false);

				if(GameManager.isOpenWorld)
				{
					GM.Save_Progress ();
				}

				ClearWarningText ();

				// When tracking is on, the first fire sets Fire_Progress. EndPoint turns on once
				// both flags are set, in either order, because Craft_Shelter runs the same test.
				if(ToCheckFire == true)
				{
					if(Fire_Progress == false)
					{
						Fire_Progress = true;

						if(Fire_Progress == true && Shelter_Progress == true)
						{
							EndPoint.SetActive (true);
						}
					}
				}

			}
			else 
			{
				WarningText.text = "You cannot create fire here... Find clear ground.";
			}
		}
	}
	#endregion

	#region -------- SHELTER --------
	public void Craft_Shelter()
	{
		RaycastHit rhit;
		Vector3 spawnpnt = ShelterSpawnPoint.transform.position;

		if (Physics.Raycast (spawnpnt, ShelterSpawnPoint.transform.forward, out rhit)) 
		{
			// Draws the unit-length forward direction in the Scene view for 30 seconds.
			Debug.DrawRay(spawnpnt, ShelterSpawnPoint.transform.forward, Color.magenta, 30);
			if (rhit.collider.gameObject.CompareTag ("Terrain")) 
			{
				GameObject shelter = (GameObject)Instantiate (Shelter, rhit.point, Quaternion.identity);
				shelter.transform.rotation = Quaternion.FromToRotation (shelter.transform.up, rhit.normal) * shelter.transform.rotation;

				if(GameManager.isOpenWorld)
				{
					GM.Save_Progress ();
				}

				// The name uses the count before AddShelter, so if two shelters are already
				// registered, the new one is "Shelter 2".
				shelter.name = "Shelter " + Shelter_Obj.ShelterValues.Count;
				Shelter_Obj.AddShelter (shelter);

				GM.RemoveWood (WdShelter);
				GM.RemoveStone (StShelter);
				GM.RemoveAnimalSkin (SkShelter);

				OpenCloseInventoryPanel (false);
				ClearWarningText ();

				if(ToCheckShelter == true)
				{
					if(Shelter_Progress == false)
					{
						Shelter_Progress = true;

						if(Fire_Progress == true && Shelter_Progress == true)
						{
							EndPoint.SetActive (true);
						}
					}
				}
			} 
			else 
			{
				WarningText.text = "You cannot create a shelter here... Find clear ground.";
			}
		}
	}
	#endregion

	#region -------- SPEARS --------
	public void Craft_Spears()
	{
		// Crafting is allowed only when SpearCount is 0, so at most one spear is held. With one
		// already held, the call does nothing and shows no warning.
		if (GM.SpearCount >= 0 && GM.SpearCount < 1) 
		{
			if(GameManager.isOpenWorld)
			{
				GM.Save_Progress ();
			}
			GM.AddSpear (1);
			GM.RemoveWood (WdSpear);
			GM.RemoveStone (StSpear);

		}
	}
	#endregion

	#region -------- ARROWS --------
	public void Craft_Arrows()
	{
		if (GameManager.isOpenWorld) 
		{
			GM.Save_Progress ();
		}
		// One wood and one stone yield 5 arrows.
		GM.AddArrow (5);
		GM.RemoveWood (WdArrow);
		GM.RemoveStone (StArrow);
	}
	#endregion

	#region -------- MEDS --------
	public void Craft_Medicine()
	{
		if (GameManager.isOpenWorld) 
		{
			GM.Save_Progress ();
		}
		// Two hides and one water yield 2 meds.
		GM.AddMeds (2);
		GM.RemoveAnimalSkin (SkMeds);
		GM.RemoveWater (WaMeds);
	}
	#endregion

	#region -------- WATER --------
	public void Craft_Water()
	{
		// At 4 containers one more can be made, reaching 5; at 5 the craft is refused.
		if (GM.Water < 5) 
		{
			if (GameManager.isOpenWorld) 
			{
				GM.Save_Progress ();
			}
			ClearWarningText ();

			// Save_Progress has already run by this point, so it also runs when the craft is
			// refused for being away from water.
			if (PS.isNearWater) 
			{
				GM.AddWater (1);
				GM.RemoveAnimalSkin (SkWater);
				ClearWarningText ();
			} 
			else 
			{
				WarningText.text = "Stand near a Water Source to Craft Water Containers.";
			}
		} 
		else 
		{
			WarningText.text = "Player can only carry 5 Water Containers.";
		}

	}

	#endregion
	#endregion

	#region -------- PLAYER --------

	#region -------- PLAYER HEALTH --------
	/// <summary>
	/// Heals only below max health and caps the result with Mathf.Min: 90 of 100 plus 25 gives 100.
	/// It uses one med but does not check the med count itself; ConsumableItems does that check
	/// first.
	/// </summary>
	public void IncreasePlayerHealth(int Value)
	{
		vCharacter vC = Player.GetComponent<vCharacter> ();

		if(vC.currentHealth < vC.maxHealth)
		{
			ClearWarningText ();
			vC.currentHealth = Mathf.Min(vC.currentHealth + Value, vC.maxHealth);
			// Passes the new health to the HUD controller so the display matches.
			vHUD.GetHealth (vC.currentHealth);
			GM.RemoveMeds (1);
			ClearWarningText ();
		}
		else
		{
			WarningText.text = "Player Health is Full.";
		}
	}

	#endregion
	#endregion

	#region -------- CONSUMABLE --------
	/// <summary>
	/// 1 is food, 2 is water and 3 is meds.
	/// </summary>
	public void ConsumableItems(int Value)
	{
		ConsumableSelected = Value;

		if (ConsumableSelected == 1) 
		{
			if(GM.foodCount >= 1)
			{
				ClearWarningText ();

				// Eating is refused within 5 of the maximum, so with a max of 100 the player can
				// eat only below 95. Each meal adds 25 through HungerManager.
				if(UIC.HungerSlider.value < (UIC.HungerSlider.maxValue - 5))
				{
					ClearWarningText ();
					GM.RemoveFood (1);
					Player.gameObject.GetComponent<HungerManager> ().EatFood_ConsumableItem (25);
					ClearWarningText ();
				}
				else
				{
					WarningText.text = "Player is not Hungry...Stop feeding him.";
				}
			}
			else
			{
				WarningText.text = "You do not have enough Food Resources.";
			}
		} 
		else if (ConsumableSelected == 2) 
		{
			if(GM.Water >= 1)
			{
				ClearWarningText ();

				// This uses the same 5-point margin on the thirst slider, and each drink adds 25
				// through ThirstManager.
				if(UIC.ThirstSlider.value < (UIC.ThirstSlider.maxValue - 5))
				{
					ClearWarningText ();
					GM.RemoveWater (1);
					Player.gameObject.GetComponent<ThirstManager> ().DrinkWater_ConsumableItem (25);
					ClearWarningText ();
				}
				else
				{
					WarningText.text = "Player is not Thirsty.";
				}
			}
			else
			{
				WarningText.text = "You do not have enough Water Resources.";
			}		
		}
		else if (ConsumableSelected == 3) 
		{
			// Meds heal 25 through IncreasePlayerHealth, which uses the med up, or shows a warning
			// instead when health is full.
			if(GM.MedsCount >= 1)
			{
				IncreasePlayerHealth(25);
			}
			else
			{
				WarningText.text = "You do not have enough Med Resources.";
			}		
		}
	}
	#endregion
}
