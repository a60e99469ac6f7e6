/*
 * Plays the Intro_CutScenes objects in sequence, each on a fixed timeline of caption tweens, fades
 * and optional audio. Each PlayCutScene run advances three shared counters, currentCutScene,
 * currentText and currentTextCam, then starts itself again for the next index. After the last
 * cutscene it enables the player camera on the GameManager attached to this same object, opens the
 * tutorial panel, turns fog off and enables the background audio volume tweens. Start must run
 * before the first cutscene, because it looks up the UIController and the AudioManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CutSceneManager_New : MonoBehaviour {

    public bool hasCutscene = false;

    public bool hasSingleCutsceneAnimation = false;

    public GameObject[] Intro_CutScenes;
    public GameObject[] cutscenes_Texts_Black;
    public GameObject[] cutscenes_Texts_Cam;

    public int currentCutScene = 0;
    public int currentText = 0;
    public int currentTextCam=0;

    public float CutSceneCamTime = 0.0f;

    UIController uicontroller;
    GameObject AudioManager;

    void Start ()
    {
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
        AudioManager = GameObject.Find("AudioManager");
    }

    public void StartCutScenes(int cutSceneNo)
    {
        StartCoroutine("PlayCutScene",cutSceneNo);
    }

    public IEnumerator PlayCutScene(int cutSceneNo)
    {
        Intro_CutScenes[cutSceneNo].SetActive(true);

        yield return new WaitForSeconds(1);

        // The same tween call is made here and again after six seconds, so the camera caption is
        // bracketed around the cutscene's audio. If currentTextCam is past the end of the array,
        // both calls are skipped.
        if (cutscenes_Texts_Cam.Length > 0 && currentTextCam < cutscenes_Texts_Cam.Length)
        {
            cutscenes_Texts_Cam[currentTextCam].GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }

        if (Intro_CutScenes[cutSceneNo].GetComponent<AudioSource>())
        {
            Intro_CutScenes[cutSceneNo].GetComponent<AudioSource>().Play();
        }

        yield return new WaitForSeconds(6);

        if (cutscenes_Texts_Cam.Length > 0 && currentTextCam < cutscenes_Texts_Cam.Length)
        {
            cutscenes_Texts_Cam[currentTextCam].GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }

        // Exactly one of two fade calls runs: this one if black captions exist, or the one after
        // the CutSceneCamTime wait if none do. With black captions and CutSceneCamTime 0, one run
        // lasts 1 + 6 + 2 + 2 + 0 + 2.5 = 13.5 seconds.
        if (cutscenes_Texts_Black.Length > 0)
        {
            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
      
        yield return new WaitForSeconds(2);

        if (cutscenes_Texts_Black.Length > 0 && currentText < cutscenes_Texts_Black.Length)
        {
            cutscenes_Texts_Black[currentText].SetActive(true);
        }
       
        yield return new WaitForSeconds(2.0f);
       
        if (cutscenes_Texts_Black.Length > 0 && currentText < cutscenes_Texts_Black.Length)
        {
            cutscenes_Texts_Black[currentText].SetActive(false);
        }

        yield return new WaitForSeconds(CutSceneCamTime);

        if (cutscenes_Texts_Black.Length == 0)
        {
            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
        yield return new WaitForSeconds(2.5f);

        // When hasSingleCutsceneAnimation is true, the cutscene object stays active after its run.
        if (!hasSingleCutsceneAnimation)
        {
            Intro_CutScenes[cutSceneNo].SetActive(false);
        }

        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        currentCutScene++;
        currentText++;
        currentTextCam++;
        // The next cutscene is chosen by currentCutScene, not by cutSceneNo. With three cutscenes,
        // after index 2 the counter becomes 3, the test 3 <= 2 fails, and the ending branch runs.
        if (currentCutScene <= Intro_CutScenes.Length - 1)
        {
            StartCoroutine("PlayCutScene", currentCutScene);
        }
        else
        {
            gameObject.GetComponent<GameManager>().player_Cam.GetComponent<Camera>().enabled = true;
            uicontroller.Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            if (GameObject.Find("CutScenes_Samaan"))
            {
                GameObject.Find("CutScenes_Samaan").SetActive(false);
            }

            RenderSettings.fog = false;
            AudioManager.transform.FindChild("BackgroundMusic").GetComponent<TweenVolume>().enabled = true;
            AudioManager.transform.FindChild("BackgroundAudio").GetComponent<TweenVolume>().enabled = true;

        }
    }
}
