using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResourceAddedUI : MonoBehaviour {

	void OnEnable()
	{
		GetComponent<EasyTween>().OpenCloseObjectAnimation();
		// The fade length matches the 0.5 second wait in Reset, so the image closes once it is
		// invisible; the alpha is restored first, as the last popup left it at zero.
		GetComponent<Image>().CrossFadeAlpha(1.0f, 0.0f, true);
		GetComponent<Image>().CrossFadeAlpha(0.0f, 0.5f, true);
		StartCoroutine("Reset");
    }

    IEnumerator Reset()
    {
        yield return new WaitForSeconds(.5f);
		GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }
}
