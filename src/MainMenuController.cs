/*
 * Runs the main menu and the level-select screen. Start resets time, reads the number of unlocked
 * levels and the graphics preference, plays the entry animations and enables the unlocked level
 * buttons. Each button handler plays the click sound and then starts a coroutine. These coroutines
 * sequence FadePanel tweens, swap panels, show interstitial ads and finally load a scene by build
 * index. The graphics choice is stored under the Graphics key, which GameManager reads when a
 * level starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour {

    public int LevelsUnlocked;
    public AudioClip Button_Sound;

    public GameObject[] MMItems;
    public GameObject MMPanel;

    public GameObject[] LSItems;
    public GameObject LSPanel;

    public GameObject FadePanel;

    public GameObject[] allLevels;

    public GameObject loading;
    public GameObject NG_Splash;

    public GameObject SettingsPanel;
    public Button lowQ;
    public Button highQ;
    public int graphicsQuality;

    public GameObject ModeSelection;
    public GameObject New_Resume;
    public GameObject Levels_Panel;
    public GameObject Sure_Panel;

    void OnEnable()
    {

    }

    void Start () {
        // Time.timeScale persists across scene loads, and GameManager.LevelFailed can leave it at
        // 0, so it is reset here.
        Time.timeScale = 1;
        LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);
        graphicsQuality = PlayerPrefs.GetInt("Graphics", 1);

        // Any stored value other than 0 or 1 leaves both quality buttons as they are set in the
        // scene.
        if(graphicsQuality==1)
        {
            HighQ();
        }
        else if(graphicsQuality==0)
        {
            LowQ();
        }

        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        for (int i = 0; i < MMItems.Length; i++)
        {
            // Each item's PlayAnim is called by name after that item's own delay, in seconds.
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }

        // LevelsUnlocked must not exceed allLevels.Length. With the default of 1, only the first
        // level button becomes interactable.
        for (int i = 0; i < LevelsUnlocked; i++)
        {
            allLevels[i].GetComponent<Button>().interactable = true;
        }
	}
	
    public void PlayButton()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        StartCoroutine("MMToLS");
    }

    /// <summary>
    /// This and the next three handlers play the click sound and then open a fixed URL in the
    /// system browser.
    /// </summary>
    public void More()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID&hl=en");
    }

    public void Rate()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/details?id=APP_ID");
    }
    public void NinjaWarLord()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("https://play.google.com/store/apps/details?id=OTHER_APP_ID");
    }
    public void PrivacyPolicy()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        Application.OpenURL("http://studio.example/privacy.html");
    }
    
    /// <summary>
    /// The timeline runs as follows: a fade at 0 s; a second fade, the ad and the loading screen at
    /// 1 s; a fade at 4 s; and at 5 s the level-select panel appears, its items animate and a last
    /// fade plays. The menu items get the same per-item call as in Start.
    /// </summary>
    public IEnumerator MMToLS()
    {
        for (int i = 0; i < MMItems.Length; i++)
        {
           MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }

        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        ConsoliAds.Instance.ShowInterstitial(1);
        loading.SetActive(true);
        MMPanel.SetActive(false);

        yield return new WaitForSeconds(3);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        LSPanel.SetActive(true);
        loading.SetActive(false);
        for (int i = 0; i < LSItems.Length; i++)
        {
            LSItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", LSItems[i].GetComponent<PlayUIAnim>().delay);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    public void BackToMM()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Button_Sound);
        StartCoroutine("LSToMM");
    }

    /// <summary>
    /// The level-select sub-panels are reset to mode selection, so the next visit starts from
    /// there.
    /// </summary>
    public IEnumerator LSToMM()
    {
        for (int i = 0; i < LSItems.Length; i++)
        {
            LSItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", LSItems[i].GetComponent<PlayUIAnim>().delay);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        LSPanel.SetActive(false);

        ModeSelection.SetActive(true);
        Levels_Panel.SetActive(false);
        New_Resume.SetActive(false);
        Sure_Panel.SetActive(false);

        MMPanel.SetActive(true);

        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        
    }

    public void LoadLevel(int levelno)
    {
        StartCoroutine("LoadingLevel", levelno);
    }

    /// <summary>
    /// Waits 1 + 15 = 16 seconds before loading the scene. levelno is a build index, and the
    /// loading object must have a child named hints.
    /// </summary>
    public IEnumerator LoadingLevel(int levelno)
    {
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1);
        ConsoliAds.Instance.ShowInterstitial(2);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        LSPanel.SetActive(false);
        loading.SetActive(true);
        loading.transform.FindChild("hints").GetComponent< hintLoading>().StartCoroutine("ShowHints");

        yield return new WaitForSeconds(15);
        SceneManager.LoadScene(levelno);
    }

    public void Settings()
    {
        SettingsPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    /// <summary>
    /// The preference is written at once, and the button for the chosen setting is disabled.
    /// </summary>
    public void LowQ()
    {
        PlayerPrefs.SetInt("Graphics", 0);        
        lowQ.interactable = false;
        highQ.interactable = true;
    }
    public void HighQ()
    {
        PlayerPrefs.SetInt("Graphics", 1);
        lowQ.interactable = true;
        highQ.interactable = false;
    }
    
}
