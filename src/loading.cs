/*
 * Plays the splash sequence and then hands over to the main menu. Start sets the time scale to 1
 * and a fixed 1024 by 576 full-screen resolution. SplashSequence then toggles the fade panel
 * around the disclaimer and an interstitial. After about twelve seconds it activates the main menu
 * and disables this object.
 */
using UnityEngine;
using System.Collections;

public class loading : MonoBehaviour {

    public GameObject Mainmenu;

    public GameObject fadePanel;
    public GameObject disclaimer;

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;

        Screen.SetResolution(1024, 576, true);

        StartCoroutine(SplashSequence());

        fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
    }

    IEnumerator SplashSequence()
    {
        yield return new WaitForSeconds(5);
        fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
        yield return new WaitForSeconds(1);
        fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
        disclaimer.SetActive(false);
        ConsoliAds.Instance.ShowInterstitial(0);

        yield return new WaitForSeconds(4);
        fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
        yield return new WaitForSeconds(2);
        Mainmenu.GetComponent<MainMenuController>().MMPanel.SetActive(true);
        Mainmenu.SetActive(true);
        gameObject.SetActive(false);
    }

}
