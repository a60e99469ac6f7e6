using UnityEngine;

public class CaptureScreen : MonoBehaviour
{

    int screenshotNumber;

    // Use this for initialization
    void Start()
    {
        // The counter is stored across runs so new screenshots don't reuse earlier file names.
        screenshotNumber = PlayerPrefs.GetInt("Screenshot", 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {

            // The post-increment names this file with the current number and saves the next one.
            // The factor 4 renders at four times the screen size.
            Application.CaptureScreenshot("Screenshot" + screenshotNumber++ + ".png", 4);

            PlayerPrefs.SetInt("Screenshot", screenshotNumber);
        }
    }
}
