/*
 * Drives the mode-selection menu and the new or resume choice, with progress kept in PlayerPrefs.
 * OnEnable clears the static open-world flag and enables Resume only when the New_Game key is 1.
 * Resume and a confirmed new game set that flag again, then call LoadLevel(9) on the
 * MainMenuController on the same object. A new game over existing progress asks first through
 * Sure_Panel, while a first game skips the question and wipes the saved counts at once.
 */
using UnityEngine;

public class ModeSelection : MonoBehaviour
{

    public GameObject Mode_Selection;
    public GameObject Resume_Btn;
    public GameObject Sure_Panel;
    public GameObject New_Resume;
    /// <summary>
    /// Fetched in OnEnable, so Resume and Sure_Yes need the menu to have been enabled first.
    /// </summary>
    MainMenuController MMC;

    void OnEnable()
    {
        GameManager.isOpenWorld = false;
        MMC = GetComponent<MainMenuController>();

        // The key defaults to 0, so on a first run Resume stays disabled.
        if (PlayerPrefs.GetInt("New_Game",0) == 1)
        {
            Resume_Btn.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
        else
        {
            Resume_Btn.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }

    }

    public void Btn_LevelSelect(GameObject Obj)
    {
        Mode_Selection.SetActive(false);
        Obj.SetActive(true);


    }
    public void Btn_OpenWorld(GameObject Obj)
    {
        Mode_Selection.SetActive(false);
        Obj.SetActive(true);


    }
    //Btn for Resume game   
    public void Resume()
    {
        New_Resume.SetActive(false);
        GameManager.isOpenWorld = true;
        MMC.LoadLevel(9);
    }
    //Btn for Start new Game
    public void NewGame()
    {
        New_Resume.SetActive(false);
        // Existing progress needs confirmation through Sure_Panel; otherwise Sure_Yes runs
        // directly.
        if (PlayerPrefs.GetInt("New_Game", 0) == 1)
        {
            PlayerPrefs.SetInt("New_Game", 1);
            Sure_Panel.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("New_Game", 1);
            Sure_Yes();
        }
    }
    //Sure Panel Btn yes for new game
    public void Sure_Yes()
    {
        GameManager.isOpenWorld = true;
        ResetAllData();
        MMC.LoadLevel(9);
    }
    //Sure panel Btn no for new game
    public void Sure_No()
    {
        New_Resume.SetActive(true);
        Sure_Panel.SetActive(false);
    }

    public void BackButton()
    {
        Sure_Panel.SetActive(false);
        New_Resume.SetActive(false);
    }

    /// <summary>
    /// Zeroes the stored resource counts, the shelter key and the PositionSaved flag. Other keys,
    /// such as LevelsUnlocked and New_Game, are left as they are.
    /// </summary>
    void ResetAllData()
    {
        PlayerPrefs.SetInt("Wood", 0);
        PlayerPrefs.SetInt("Stone", 0);
        PlayerPrefs.SetInt("Food", 0);
        PlayerPrefs.SetInt("Water", 0);
        PlayerPrefs.SetInt("Meds", 0);
        PlayerPrefs.SetInt("AnimalSkin", 0);
        PlayerPrefs.SetInt("Spear", 0);
        PlayerPrefs.SetInt("Arrows", 0);

         PlayerPrefs.SetInt("Open NumberOfShelter", 0);

        PlayerPrefs.SetInt("PositionSaved", 0);

    }

}
