/*
 * Builders that create GameObjects and attach configured components, returning the component so
 * callers can keep filling its fields. Every other builder starts from Obj, which names the
 * object, optionally parents it and optionally leaves it inactive, then adds one or two components
 * with the settings the game's scripts read.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Small builders for scene objects: what the editor would lay out in a scene file.
/// </summary>
public static class Make
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // worldPositionStays is false, so the child keeps its local transform and sits at its
        // parent's origin rather than at the world origin.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // New objects are active already, so only the inactive case needs a call.
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Button Button(string name, GameObject parent, UnityAction onClick = null, bool active = true)
    {
        var b = Obj(name, parent, active).AddComponent<Button>();
        // The Image sits on the button's own object and gives it a graphic.
        b.gameObject.AddComponent<Image>();
        // With no handler the button is built with no listener and clicking it does nothing.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>A panel that opens and closes with EasyTween; closed and hidden at first.</summary>
    public static GameObject Panel(string name, GameObject parent)
    {
        // Made inactive through Obj, so the panel is hidden until something opens it.
        var go = Obj(name, parent, false);
        go.AddComponent<EasyTween>();
        return go;
    }

    public static Slider Slider(string name, GameObject parent, float value)
    {
        var s = Obj(name, parent).AddComponent<Slider>();
        // maxValue is set before value because a Slider clamps value to its range; with the
        // default maximum of 1, a value of 50 would be stored as 1.
        s.maxValue = 100;
        s.value = value;
        return s;
    }

    public static AudioSource Audio(GameObject go)
    {
        var a = go.AddComponent<AudioSource>();
        // Without this the source could start playing as soon as it wakes, before any script
        // chooses a clip.
        a.playOnAwake = false;
        return a;
    }

    public static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 1f);
    }

    public static T Collider<T>(GameObject go, Vector3 size, bool trigger) where T : Collider
    {
        var c = go.AddComponent<T>();
        c.isTrigger = trigger;
        // Only boxes take the size; a capsule or other collider keeps its default shape and the
        // size argument is ignored.
        if (c is BoxCollider box) box.size = size;
        return c;
    }
}
