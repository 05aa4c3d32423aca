// Small helpers the scene builders use to make objects as a scene file would hold them.
using System.Collections.Generic;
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

    /// <summary>The object tagged MenuSounds: its source and two child sources, each clip a placeholder.</summary>
    public static MenuSounds MenuSoundsObject()
    {
        GameObject sounds = Make("MenuSounds", null, "MenuSounds");
        sounds.Add<AudioSource>();
        Make("MenuSounds02", sounds.transform).Add<AudioSource>();
        Make("MenuSounds03", sounds.transform).Add<AudioSource>();
        MenuSounds ms = sounds.Add<MenuSounds>();
        ms.Select = Clip("Select", 0.2f);
        ms.Select02 = Clip("Select02", 0.2f);
        ms.Board = Clip("Board", 0.4f);
        ms.Unlock = Clip("Unlock", 0.6f);
        ms.Cancel = Clip("Cancel", 0.2f);
        ms.Tap = Clip("Tap", 0.1f);
        ms.Open = Clip("Open", 0.5f);
        ms.turn = Clip("Turn", 0.4f);
        ms.reward = new List<AudioClip> { Clip("RewardCharacter", 1f), Clip("RewardWeapon", 1f), Clip("RewardGold", 1f) };
        ms.scrollSide = Clip("ScrollSide", 0.2f);
        ms.scrollLoop = Clip("ScrollLoop", 1f);
        ms.Halo = Clip("Halo", 1f);
        ms.Fillup = Clip("Fillup", 1f);
        ms.PauseSound = Clip("Pause", 0.2f);
        ms.UnPauseSound = Clip("UnPause", 0.2f);
        return ms;
    }

    /// <summary>A box collider of the given size, for taps and raycasts.</summary>
    public static BoxCollider2D Box(this GameObject go, float width, float height)
    {
        BoxCollider2D box = go.Add<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }
}
