// Stand-in for Unity's UI, events, scene management and navigation (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement, UnityEngine.AI). Nothing is drawn; each keeps the state the scripts read back.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene loads at the end of this frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(sceneBuildIndex); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        [NonSerialized] float fadeFrom, fadeTo = -1f, fadeDuration, fadeElapsed;
        [NonSerialized] bool fadeUnscaled;
        [NonSerialized] float alphaMultiplier = 1f;
        /// <summary>The alpha a CrossFadeAlpha has reached (1 until one runs).</summary>
        public float CanvasAlpha { get { return alphaMultiplier; } }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = alphaMultiplier; fadeTo = alpha; fadeDuration = duration; fadeElapsed = 0; fadeUnscaled = ignoreTimeScale;
            if (duration <= 0) { alphaMultiplier = alpha; fadeTo = -1f; }
        }
        internal override void EngineUpdate()
        {
            if (fadeTo < 0) return;
            fadeElapsed += fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            // Nothing is drawn: the faded alpha shows only through CanvasAlpha, whereas Unity
            // fades the canvas renderer's alpha.
            alphaMultiplier = Mathf.Lerp(fadeFrom, fadeTo, fadeElapsed / fadeDuration);
            if (fadeElapsed >= fadeDuration) fadeTo = -1f;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }


    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        [SerializeField] float m_Value;
        [NonSerialized] public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

}

namespace UnityEngine.AI
{
    /// <summary>Moves its transform straight towards the destination at its speed, while enabled.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        public bool isStopped;
        [NonSerialized] Vector3 m_Destination;
        [NonSerialized] bool hasPath;

        public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
        /// <summary>
        /// Always returns true, whereas Unity returns false when the destination request fails.
        /// </summary>
        public bool SetDestination(Vector3 target) { m_Destination = target; hasPath = true; return true; }
        public float remainingDistance
        {
            get
            {
                if (!hasPath) return 0f;
                float d = Vector3.Distance(Flat(transform.position), Flat(m_Destination));
                return d <= stoppingDistance + 1e-3f ? Math.Min(d, stoppingDistance) : d;
            }
        }
        /// <summary>
        /// Always false, so a path is ready at once; in Unity it stays true while a requested path
        /// is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        internal override void EngineUpdate()
        {
            if (!hasPath || isStopped) return;
            var to = m_Destination - transform.position;
            to.y = 0;
            float dist = to.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) return;
            float step = Math.Min(speed * Time.deltaTime, dist - stoppingDistance);
            if (dist - step < 1e-3f) step = dist;
            var dir = to / dist;
            transform.position += dir * step;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}
