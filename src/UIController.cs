/*
 * Runs the in-game UI: the timed intro, pause and resume, level end, scene loading, warnings, the
 * drive input mode and temporary health bars for trees, stones and fences. Start freezes time and
 * starts StartingShashka, which waits on real time and sets the time scale back to 1 when the
 * intro ends. Pause and resume toggle the time scale and the controls panel. Panels are opened and
 * later closed by the same EasyTween OpenCloseObjectAnimation call. Level completion records
 * progress in the LevelsUnlocked PlayerPrefs key, and LoadNextLevel chooses between the next scene
 * and scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{
    GameManager gm;
    TutorialManager TM;

    public GameObject controls;

    public GameObject InGameUI;
    public GameObject steerUI_Car;
    public GameObject buttonUI_Car;
    public GameObject LevelCompletePanel;
    public GameObject LevelFailedPanel;
    public GameObject PausePanel;
    public GameObject levelTitle;
    public GameObject Tutorial_Intro_Panel;
    public GameObject LevelEnd_Panel;
    public GameObject blockedAreaText;
    public GameObject FadePanel;
    public GameObject woodCount_UI;
    public GameObject stoneCount_UI;
    public GameObject foodCount_UI;
    public GameObject Water_UI;
    public GameObject MedsCount_UI;
    public GameObject AnimalSkinCount_UI;
    public GameObject SpearCount_UI;
    public GameObject ArrowCount_UI;
    public GameObject TreeHealth;
    public GameObject StoneHealth;
    public GameObject FenceHealth;
    public GameObject cash_text_UI;
    public GameObject people_text_UI;




    /// <summary>
    /// Static, so every instance shares it, but Start sets it back to true whenever a scene with
    /// this component starts.
    /// </summary>
    public static bool isSteering = true;

    public GameObject EnterCarDoor_UI;
    public GameObject ExitCarDoor_UI;

    public AudioClip buttonPress;

    // Use this for initialization
    void Start()
    {
        // The game starts frozen; StartingShashka restores the time scale when the intro hands
        // over.
        Time.timeScale = 0;
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        TM = GetComponent<TutorialManager>();

        isSteering = true;

        // A coroutine runs up to its first yield at once. The fade panel is therefore already
        // active and the title animation already started when InitializeTutorial runs.
        StartCoroutine("StartingShashka");


        TM.InitializeTutorial();
    }

    public GameObject loading;

    #region Temperature/Hunger/Water UI

    public Slider TemperatureSlider;
    public Slider ThirstSlider;
    public Slider HungerSlider;

    public Slider Inventory_TemperatureSlider;
    public Slider Inventory_ThirstSlider;
    public Slider Inventory_HungerSlider;
    #endregion

    #region WarningMessage
    public GameObject WarningTextBG;
    public Text WarningText;

    public void ShowWarning(string WText)
    {
        WarningText.text = WText;
        WarningTextBG.SetActive(true);
        // A second warning within five seconds stops the earlier timer, so each message stays 5 s.
        StopCoroutine("ShowWarning_End");
        StartCoroutine("ShowWarning_End");
    }

    IEnumerator ShowWarning_End()
    {

        yield return new WaitForSeconds(5);

        WarningText.text = string.Empty;
        WarningTextBG.SetActive(false);

    }
    #endregion

    public GameObject CutScene_Samaan;
    /// <summary>
    /// Skips the intro by hiding the cutscene object and fade panel, then enabling the player
    /// camera, the in-game UI and the minimap GUIManager.
    /// </summary>
    public void DirectStart()
    {
        CutScene_Samaan.SetActive(false);
        FadePanel.SetActive(false);

        gm.player_Cam.GetComponent<Camera>().enabled = true;
        InGameUI.SetActive(true);
        gm.minimapCam.GetComponent<GUIManager>().enabled = true;
    }

    /// <summary>
    /// Waits use real time, as the time scale is still zero from Start; time resumes once the
    /// intro hands over to the player camera or the cutscenes.
    /// </summary>
    public IEnumerator StartingShashka()
    {

        FadePanel.SetActive(true);
        // Without a cutscene, the title shows for 2.5 s and closes with its sound. After another
        // 2.5 s the fade panel closes and the player camera and tutorial intro take over. With a
        // cutscene, the cutscene manager starts at index 0 instead.
        if (gm.GetComponent<CutSceneManager_New>().hasCutscene == false)
        {
            CutScene_Samaan.SetActive(false);

            levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSecondsRealtime(2.5f);
            levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            levelTitle.GetComponent<AudioSource>().Play();
            yield return new WaitForSecondsRealtime(2.5f);
            FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            gm.player_Cam.GetComponent<Camera>().enabled = true;

            Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        }
        else
        {
            CutScene_Samaan.SetActive(true);
            levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSecondsRealtime(2.5f);
            levelTitle.GetComponent<AudioSource>().Play();
            levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSecondsRealtime(2.5f);
            FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            gm.GetComponent<CutSceneManager_New>().StartCutScenes(0);
        }
        // Reached about five real seconds after Start in either branch.
        Time.timeScale = 1;


    }

    public void PauseGame()
    {
        controls.SetActive(false);
        // A zero time scale halts scaled time. If a CarCamera exists, its AudioListener is
        // disabled until ResumeGame enables it again.
        Time.timeScale = 0;
        if (GameObject.Find("CarCamera") != null)
        {
            GameObject.Find("CarCamera").GetComponent<AudioListener>().enabled = false;
        }
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        PausePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        ConsoliAds.Instance.ShowInterstitial(3);
    }

    public void ResumeGame()
    {
        controls.SetActive(true);
        Time.timeScale = 1;
        gm.player.GetComponent<Invector.CharacterController.vTopDownController>().PauseGame(1);
        if (GameObject.Find("CarCamera") != null)
        {
            GameObject.Find("CarCamera").GetComponent<AudioListener>().enabled = true;
        }
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        PausePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void LevelComplete()
    {
        InGameUI.SetActive(false);

        LevelCompletePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        // Unlocks the next build index only when that raises the stored value and the current
        // index is below 10. For example, finishing scene 4 with LevelsUnlocked at 4 stores 5,
        // while finishing scene 10 stores nothing.
        if ((PlayerPrefs.GetInt("LevelsUnlocked") <= Application.loadedLevel) && (Application.loadedLevel < 10))
        {
            PlayerPrefs.SetInt("LevelsUnlocked", (Application.loadedLevel + 1));
        }
        ConsoliAds.Instance.ShowInterstitial(4);
    }

    public void LevelFailed()
    {
        InGameUI.SetActive(false);

        LevelFailedPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        //OnFail interstitial
        ConsoliAds.Instance.ShowInterstitial(5);
    }

    public void LoadNextLevel()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        // Scene 10 is treated as the last one: it leads back to scene 0 rather than to index 11.
        if (Application.loadedLevel == 10)
        {
            StartCoroutine("GameFinishLoading");
        }
        else
        {
            StartCoroutine("Loading");
        }
    }


    /// <summary>
    /// Fades in over one second and fades back out, shows the loading screen with rotating hints,
    /// then loads the next build index after ten seconds. The tween is set to unscaled time and the
    /// waits are real-time, so the sequence still runs when the time scale is 0, as after
    /// PauseGame.
    /// </summary>
    public IEnumerator Loading()
    {
        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(1);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        loading.SetActive(true);
        loading.transform.FindChild("hints").GetComponent<hintLoading>().StartCoroutine("ShowHints");
        yield return new WaitForSecondsRealtime(10);
        SceneManager.LoadScene((Application.loadedLevel + 1));
    }

    /// <summary>
    /// Same fade and hint sequence as Loading, but it waits eight real seconds and then returns to
    /// scene 0.
    /// </summary>
    public IEnumerator GameFinishLoading()
    {
        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSecondsRealtime(1);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        loading.SetActive(true);
        loading.transform.FindChild("hints").GetComponent<hintLoading>().StartCoroutine("ShowHints");
        yield return new WaitForSecondsRealtime(8);
        SceneManager.LoadScene(0);
    }


    public void Restart()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        SceneManager.LoadScene(Application.loadedLevel);
    }

    public void GoToMainMenu()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonPress);
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Swaps between the steering and button layouts, keeping isSteering matched to the visible
    /// one.
    /// </summary>
    public void ChangeDriveInput()
    {
        if (isSteering)
        {
            isSteering = false;
            steerUI_Car.SetActive(false);
            buttonUI_Car.SetActive(true);
        }
        else
        {
            isSteering = true;
            steerUI_Car.SetActive(true);
            buttonUI_Car.SetActive(false);
        }
    }

    #region HealthforAxeAndFence

    /// <summary>
    /// Shows the tree's health fraction for five seconds of scaled time. For example, CurrentHealth
    /// 3 of TotalHealth 10 fills the bar to 0.3. Each call hides the bar when its own timer ends,
    /// even if a later call showed it again.
    /// </summary>
    public IEnumerator ShowTreeHealth(GameObject Obj)
    {
        float val = Obj.GetComponent<TreeHealth>().CurrentHealth;
        float TotalVal = Obj.GetComponent<TreeHealth>().TotalHealth;
        TreeHealth.SetActive(true);
        TreeHealth.transform.FindChild("TreeHealthSlider").GetComponent<UnityEngine.UI.Image>().fillAmount = val / TotalVal;
        yield return new WaitForSeconds(5);
        TreeHealth.SetActive(false);

    }

    /// <summary>
    /// Fence health is measured against a fixed 8, so a val of 6 fills the bar to 0.75.
    /// </summary>
    public IEnumerator ShowFenceHealth(float val)
    {

        FenceHealth.SetActive(true);
        FenceHealth.transform.FindChild("FenceHealthSlider").GetComponent<UnityEngine.UI.Image>().fillAmount = val / 8;
        yield return new WaitForSeconds(5);
        FenceHealth.SetActive(false);

    }

    /// <summary>
    /// Works like ShowTreeHealth, with the fraction taken from the StoneMine's _stoneHealth over
    /// its TotalHealth.
    /// </summary>
    public IEnumerator ShowStoneHealth(GameObject Obj)
    {

        float val = Obj.GetComponent<StoneMine>()._stoneHealth;
        float TotalVal = Obj.GetComponent<StoneMine>().TotalHealth;
        StoneHealth.SetActive(true);
        StoneHealth.transform.FindChild("StoneHealthSlider").GetComponent<UnityEngine.UI.Image>().fillAmount = val / TotalVal;
        yield return new WaitForSeconds(5);
        StoneHealth.SetActive(false);

    }
    #endregion
}
