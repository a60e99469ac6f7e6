/*
 * Saves shelter placements in PlayerPrefs and recreates them on enable. Keys are prefixed "Open "
 * or "Level " according to GameManager.isOpenWorld, so the two modes keep separate saves. OnEnable
 * reads a stored count and instantiates the InventoryManager's Shelter prefab once per saved
 * entry. AddShelter writes one entry and raises the count. Shelter_Transforms holds one entry's
 * name, position and Euler rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shelter_Values : MonoBehaviour {

	private float NumberOfShelter;
	private GameObject Shelter;
	public List<Shelter_Transforms> ShelterValues = new List<Shelter_Transforms>();
	public string Key;

	/// <summary>
	/// Key must be set here before AddShelter is called, since every saved key starts with it.
	/// </summary>
	void OnEnable(){
		if (GameManager.isOpenWorld) {
			Key = "Open ";
		}else{
			Key = "Level "; 
		}
		Shelter = GetComponent<InventoryManager>().Shelter;
		// A missing count reads as 0, so nothing is restored on a fresh save.
		NumberOfShelter = Get_Float (Key+"NumberOfShelter");
		if (NumberOfShelter > 0) {
			Restore_Shelter ();
		}
	}

	public void Restore_Shelter(){
		// Reads keys "Shelter 0", "Shelter 1" and so on, with the entry's name stored under the
		// bare key and its position and rotation under suffixed keys.
		for (int i = 0; i < NumberOfShelter; i++){
			ShelterValues.Add (new Shelter_Transforms(Get_String(Key+"Shelter "+i),new Vector3(Get_Float(Key+"Shelter "+i+" PositionX"),
				                                                                                 Get_Float(Key+"Shelter "+i+" PositionY"),
				                                                                                 Get_Float(Key+"Shelter "+i+" PositionZ")),
				new Vector3(Get_Float(Key+"Shelter "+i+" RotationX"),
				Get_Float(Key+"Shelter "+i+" RotationY"),
				Get_Float(Key+"Shelter "+i+" RotationZ"))));

			// ShelterValues[i] is the entry just added only when the list was empty before
			// restoring.
			GameObject g = (GameObject) Instantiate (Shelter, ShelterValues[i].Shelter_Positions, Quaternion.Euler(ShelterValues[i].Shelter_Rotations));
			g.name = ShelterValues [i].Name;
		}
	}

	/// <summary>
	/// Entries are stored under the object's name, so Restore_Shelter finds one only if that name
	/// is "Shelter " plus its index. Rotation is saved as local Euler angles but restored as a
	/// world rotation.
	/// </summary>
	public void AddShelter(GameObject Shelter){
					var shelterTransform = Shelter.transform;
					ShelterValues.Add (new Shelter_Transforms (Shelter.name, shelterTransform.position, shelterTransform.localEulerAngles));

					Save_String(Key+Shelter.name, Shelter.name);
					Save_Float (Key+Shelter.name + " PositionX", shelterTransform.position.x);
					Save_Float(Key+Shelter.name + " PositionY", shelterTransform.position.y);
					Save_Float (Key+Shelter.name + " PositionZ", shelterTransform.position.z);
					Save_Float (Key+Shelter.name + " RotationX", shelterTransform.localEulerAngles.x);
					Save_Float (Key+Shelter.name + " RotationY", shelterTransform.localEulerAngles.y);
					Save_Float (Key+Shelter.name + " RotationZ", shelterTransform.localEulerAngles.z);

					// The count is saved last, after the entry's keys are written.
					NumberOfShelter++;
					Save_Float(Key+"NumberOfShelter", NumberOfShelter);
	}

	public void Save_Float(string Key, float Value){
		PlayerPrefs.SetFloat (Key, Value);
	}

	public float Get_Float(string Key){
		return PlayerPrefs.GetFloat (Key, 0);
	}
	
	public void Save_String(string Key, string Value){
		PlayerPrefs.SetString (Key, Value);
	}
	
	public string Get_String(string Key){
		return PlayerPrefs.GetString (Key);
	}
}

[System.Serializable]
public class Shelter_Transforms{
	public string Name;
	public Vector3 Shelter_Positions;
	public Vector3 Shelter_Rotations;

	public Shelter_Transforms(string Name, Vector3 Shelter_Positions, Vector3 Shelter_Rotations){
		this.Name = Name;
		this.Shelter_Positions = Shelter_Positions;
		this.Shelter_Rotations = Shelter_Rotations;
	}
}
