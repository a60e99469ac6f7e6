/*
 * Holds the level state: references to the player and cameras, cash, kills, and resource counters.
 * Each counter is shown on a UIController text and, in open-world mode, saved to PlayerPrefs
 * together with the player's pose. Start copies TaskToPerform into TotalTask, forces the screen
 * resolution, applies the shadow preference and, in open world, reloads every saved resource. The
 * LevelComplete and LevelFailed coroutines wait for a delay, freeze the player and then show the
 * result through UIController.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameManager : MonoBehaviour
{

    public GameObject minimapCam;
    public GameObject player;
    public GameObject player_Cam;
    public GameObject currentCar;
    public GameObject car_Cam;
    public GameObject[] carControllers;

    public UIController uicontroller;
    /// <summary>
    /// This value is static, so it is shared by every script and is overwritten each time a
    /// GameManager starts.
    /// </summary>
    public static int TotalTask = 0;
    public int enemiesDefeated = 0;
    public int levelEnemies = 0;

    public float cashRequired = 0;
    public float cashEarned = 0;

    public int woodCount = 0;
    public int foodCount = 0;
    public int stoneCount = 0;
    public int resourcesCount = 0;
    public int Water = 0;
    public int MedsCount = 0;
    public int AnimalSkinCount = 0;
    public int SpearCount = 0;
    public int ArrowCount = 0;
    
    public Light[] DirectionalLights;
    public int graphicsQuality;

    public bool RemoveAllPrefs = false;

    public int TaskToPerform = 0;

    /// <summary>
    /// OnEnable runs before Start, so the saved pose is restored before the resources are reloaded.
    /// isOpenWorld must already be set by the time this object is enabled.
    /// </summary>
    void OnEnable()
    {
        if (isOpenWorld && PlayerPrefs.GetInt("PositionSaved", 0) == 1)
        {
            Retrieve_Progress();
        }
    }

    /// <summary>
    /// Static fields keep their values across scene loads until they are assigned again.
    /// </summary>
    public static bool EnemyInWater = false;
    public static bool isOpenWorld = false;

    public bool _CheckFishing;
    public GameObject End_Point;

    void Start()
    {
        TotalTask = TaskToPerform;

        Screen.SetResolution(1024, 576, true);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // This is the menu's preference: 0 disables shadows and 1 uses soft shadows. Other values,
        // and levels 1 to 3, leave the lights as set in the scene.
        graphicsQuality = PlayerPrefs.GetInt("Graphics", 1);
        if (Application.loadedLevel != 1 && Application.loadedLevel != 2 && Application.loadedLevel != 3)
        {
            if (graphicsQuality == 0)
            {
                for (int i = 0; i < DirectionalLights.Length; i++)
                {
                    DirectionalLights[i].shadows = LightShadows.None;
                }
            }
            else if (graphicsQuality == 1)
            {
                for (int i = 0; i < DirectionalLights.Length; i++)
                {
                    DirectionalLights[i].shadows = LightShadows.Soft;
                }
            }
        }

        // Each Add call adds the saved value to the current field, then writes it back through
        // SaveResourcres, which also saves the player's pose. For example, with Wood saved as 5
        // and woodCount at 0, the count becomes 5, the UI shows 5 and the key is rewritten as 5.
        if(isOpenWorld)
        {
            AddWood(GetResources("Wood"));
            AddStone(GetResources("Stone"));
            AddFood(GetResources("Food"));
            AddWater(GetResources("Water"));
            AddMeds(GetResources("Meds"));
            AddAnimalSkin(GetResources("AnimalSkin"));
            AddSpear(GetResources("Spear"));
            AddArrow(GetResources("Arrows"));
        }
    }

    /// <summary>
    /// The cash text is the value followed by a dollar sign, for example 150$.
    /// </summary>
    public void AddCash(float amount)
    {
        cashEarned += amount;
        uicontroller.cash_text_UI.GetComponent<Text>().text = cashEarned + "$";
        CheckObjectives();
    }
    
    /// <summary>
    /// Add and Remove methods do not clamp the count, so removing more than is held leaves a
    /// negative count, which is shown and saved as it is.
    /// </summary>
    public void AddWood(int count)
    {
        woodCount += count;
        uicontroller.woodCount_UI.GetComponent<Text>().text = woodCount.ToString();
        SaveResourcres("Wood", woodCount);
    }

    public void RemoveWood(int count)
    {
        woodCount -= count;
        uicontroller.woodCount_UI.GetComponent<Text>().text = woodCount.ToString();
        SaveResourcres("Wood", woodCount);
    }

    public void AddStone(int count)
    {
        stoneCount += count;
        uicontroller.stoneCount_UI.GetComponent<Text>().text = stoneCount.ToString();
        SaveResourcres("Stone", stoneCount);
    }

    public void RemoveStone(int count)
    {
        stoneCount -= count;
        uicontroller.stoneCount_UI.GetComponent<Text>().text = stoneCount.ToString();
        SaveResourcres("Stone", stoneCount);
    }

    public void AddFood(int count)
    {
        foodCount += count;
        uicontroller.foodCount_UI.GetComponent<Text>().text = foodCount.ToString();
        SaveResourcres("Food", foodCount);
    }

    public void RemoveFood(int count)
    {
        foodCount -= count;
        uicontroller.foodCount_UI.GetComponent<Text>().text = foodCount.ToString();
        SaveResourcres("Food", foodCount);
    }

    /// <summary>
    /// Only resourcesCount changes here; the UI is not updated and nothing is saved.
    /// </summary>
    public void AddResource(int count)
    {
        resourcesCount += count;
    }

    /// <summary>
    /// The kill text shows kills against the level total, for example 3 / 10.
    /// </summary>
    public void EnemyKilled()
    {
        enemiesDefeated++;
        uicontroller.people_text_UI.GetComponent<Text>().text = enemiesDefeated + " / " + levelEnemies;
        CheckObjectives();
    }

    public void CheckObjectives()
    {
       
    }

    /// <summary>
    /// The wait uses scaled time, so it stalls while Time.timeScale is 0. The freeze is applied
    /// only to the player's motor timeScale.
    /// </summary>
    public IEnumerator LevelComplete(int delay)
    {
        yield return new WaitForSeconds(delay);
        player.GetComponent<Invector.vThirdPersonMotor>().timeScale = 0;
        uicontroller.LevelComplete();
    }

    /// <summary>
    /// If the player object no longer exists, global time is frozen instead.
    /// </summary>
    public IEnumerator LevelFailed(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (player)
        {
            player.GetComponent<Invector.vThirdPersonMotor>().timeScale = 0;
        }
        else
        {
            Time.timeScale = 0;
        }
        uicontroller.LevelFailed();
    }

    /// <summary>
    /// Starting the coroutine by name lets StopCoroutine stop it by the same string.
    /// </summary>
    public void LevelComplete_Direct(int delay)
    {
        StartCoroutine("LevelComplete", delay);
    }

    public void AddWater(int count)
    {
        Water += count;
        uicontroller.Water_UI.GetComponent<Text>().text = Water.ToString();
        SaveResourcres("Water", Water);
    }

    public void RemoveWater(int count)
    {
        Water -= count;
        uicontroller.Water_UI.GetComponent<Text>().text = Water.ToString();
        SaveResourcres("Water", Water);
    }

    public void AddMeds(int count)
    {
        MedsCount += count;
        uicontroller.MedsCount_UI.GetComponent<Text>().text = MedsCount.ToString();
        SaveResourcres("Meds", MedsCount);
    }

    public void RemoveMeds(int count)
    {
        MedsCount -= count;
        uicontroller.MedsCount_UI.GetComponent<Text>().text = MedsCount.ToString();
        SaveResourcres("Meds", MedsCount);
    }

    public void AddAnimalSkin(int count)
    {
        AnimalSkinCount += count;
        uicontroller.AnimalSkinCount_UI.GetComponent<Text>().text = AnimalSkinCount.ToString();
        SaveResourcres("AnimalSkin", AnimalSkinCount);
    }

    public void RemoveAnimalSkin(int count)
    {
        AnimalSkinCount -= count;
        uicontroller.AnimalSkinCount_UI.GetComponent<Text>().text = AnimalSkinCount.ToString();
        SaveResourcres("AnimalSkin", AnimalSkinCount);
    }

    public void AddSpear(int count)
    {
        SpearCount += count;
        uicontroller.SpearCount_UI.GetComponent<Text>().text = SpearCount.ToString();
        SaveResourcres("Spear", SpearCount);
    }

    public void RemoveSpear(int count)
    {
        SpearCount -= count;
        uicontroller.SpearCount_UI.GetComponent<Text>().text = SpearCount.ToString();
        SaveResourcres("Spear", SpearCount);
    }

    public void AddArrow(int count)
    {
        ArrowCount += count;
        uicontroller.ArrowCount_UI.GetComponent<Text>().text = ArrowCount.ToString();
        SaveResourcres("Arrows", ArrowCount);
    }

    public void RemoveArrow(int count)
    {
        ArrowCount -= count;
        uicontroller.ArrowCount_UI.GetComponent<Text>().text = ArrowCount.ToString();
        SaveResourcres("Arrows", ArrowCount);
    }

    /// <summary>
    /// Saving happens only in open-world mode. The player's pose is saved first, then the key. The
    /// key strings must match those read in Start, for example Arrows for arrows.
    /// </summary>
    public void SaveResourcres(string Key, int Value)
    {
        if (isOpenWorld)
        {
            Save_Progress();
            PlayerPrefs.SetInt(Key, Value);
        }
    }
    /// <summary>
    /// Returns 0 outside open-world mode and when the key has never been saved.
    /// </summary>
    public int GetResources(string Key)
    {
        if (isOpenWorld)
        {
            return PlayerPrefs.GetInt(Key, 0);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Local Euler angles are stored, so the rotation is relative to the player's parent;
    /// Retrieve_Progress sets it back the same way.
    /// </summary>
    public void Save_Progress()
    {
        Transform _transform = player.transform;
        PlayerPrefs.SetFloat("PlayerPositionX", _transform.position.x);
        PlayerPrefs.SetFloat("PlayerPositionY", _transform.position.y);
        PlayerPrefs.SetFloat("PlayerPositionZ", _transform.position.z);  
        PlayerPrefs.SetFloat("PlayerRotationX", _transform.localEulerAngles.x);
        PlayerPrefs.SetFloat("PlayerRotationY", _transform.localEulerAngles.y);
        PlayerPrefs.SetFloat("PlayerRotationZ", _transform.localEulerAngles.z);
        PlayerPrefs.SetInt("PositionSaved", 1);
    }

    /// <summary>
    /// A missing key reads as 0. This is only called from OnEnable, after PositionSaved has been
    /// set to 1.
    /// </summary>
    public void Retrieve_Progress()
    {
        player.transform.position = new Vector3(PlayerPrefs.GetFloat("PlayerPositionX"), PlayerPrefs.GetFloat("PlayerPositionY"), PlayerPrefs.GetFloat("PlayerPositionZ"));
        player.transform.localEulerAngles = new Vector3(PlayerPrefs.GetFloat("PlayerRotationX"),PlayerPrefs.GetFloat("PlayerRotationY"),PlayerPrefs.GetFloat("PlayerRotationZ"));
    }

}
