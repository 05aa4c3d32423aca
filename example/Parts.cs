// Small helpers the scene builders use to make objects as a scene file would hold them.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Parts
{
    /// <summary>A new object under parent (or at the scene root) at a local position.</summary>
    public static GameObject Make(string name, Transform parent = null, string tag = null, float x = 0f, float y = 0f, bool active = true)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds a component and hands it back, for one-line wiring.</summary>
    public static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>A child holding a Text label.</summary>
    public static Text Label(string name, Transform parent, string text = "", string tag = null, bool active = true)
    {
        Text t = Make(name, parent, tag, 0f, 0f, active).Add<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A child holding a TextMeshPro label.</summary>
    public static TextMeshProUGUI Tmp(string name, Transform parent, string text = "", bool active = true)
    {
        TextMeshProUGUI t = Make(name, parent, null, 0f, 0f, active).Add<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>A blank placeholder sprite named after its role.</summary>
    public static Sprite Blank(string role)
    {
        Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
        s.name = role;
        return s;
    }

    /// <summary>A silent placeholder clip named after its role.</summary>
    public static AudioClip Clip(string role, float seconds = 0.5f) => AudioClip.Create(role, seconds);

    /// <summary>A box collider of the given size, for taps and raycasts.</summary>
    public static BoxCollider2D Box(this GameObject go, float width, float height)
    {
        BoxCollider2D box = go.Add<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }
}
