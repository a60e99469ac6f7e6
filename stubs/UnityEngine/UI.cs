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
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public int GetPersistentEventCount() { return listeners.Count; }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name { get { return "Scene" + buildIndex; } }
    }

    public static class SceneManager
    {
        /// <summary>The scene loads at the end of this frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex) { Host.RequestScene(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Application.loadedLevel }; }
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
        public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) { color = target; }
        internal override void EngineUpdate()
        {
            if (fadeTo < 0) return;
            fadeElapsed += fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            alphaMultiplier = Mathf.Lerp(fadeFrom, fadeTo, fadeElapsed / fadeDuration);
            if (fadeElapsed >= fadeDuration) fadeTo = -1f;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic { public Texture texture; }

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
        public bool wholeNumbers;
        [SerializeField] float m_Value;
        [NonSerialized] public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue { get { return maxValue == minValue ? 0 : (m_Value - minValue) / (maxValue - minValue); } }
    }

    public class Toggle : Selectable { public bool isOn; }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its transform straight towards the destination at its speed, while enabled.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public bool updateRotation = true;
        public bool isStopped;
        public bool autoBraking = true;
        [NonSerialized] Vector3 m_Destination;
        [NonSerialized] bool hasPath;
        public Vector3 velocity { get; private set; }

        public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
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
        public bool pathPending { get { return false; } }
        public bool hasPathToDestination { get { return hasPath; } }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }
        public void ResetPath() { hasPath = false; }
        public bool Warp(Vector3 position) { transform.position = position; return true; }
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        internal override void EngineUpdate()
        {
            velocity = Vector3.zero;
            if (!hasPath || isStopped) return;
            var to = m_Destination - transform.position;
            to.y = 0;
            float dist = to.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) return;
            float step = Math.Min(speed * Time.deltaTime, dist - stoppingDistance);
            if (dist - step < 1e-3f) step = dist;
            var dir = to / dist;
            transform.position += dir * step;
            velocity = dir * speed;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}
