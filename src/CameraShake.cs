using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Transform camTransform;
    public float shakeDuration;
 
    // How much it shakes
    public float shakeAmount = 0.7f;
    // How fast it will decrease the shake velocity (the longer it is shaking, the less it would shake)
    public float decreaseFactor = 1.0f;
 
    private Vector3 originalPos;
 
    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }
 
    void OnEnable()
    {
        // The rest position is captured on enable, so local moves made while enabled are
        // overwritten.
        originalPos = camTransform.localPosition;
    }
 
    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
 
            // decreaseFactor scales the countdown: a duration of 80 with factor 10 lasts about 8
            // seconds.
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            // While idle the camera is pinned to originalPos every frame.
            camTransform.localPosition = originalPos;
        }
    }
}
