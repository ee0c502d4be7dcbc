// Helpers of the scene builders, which stand in for the engine's scene files: each makes an
// object with its components under a parent. Art is one blank placeholder sprite.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds scene objects in code. Obj creates a GameObject with the given components and attaches it
/// under a parent, and most helpers here go through it. UI puts RectTransform first so UI objects
/// get a rect transform. Label, Picture, Button and Canvas build on UI. Images and buttons share
/// the single Blank sprite.
/// </summary>
public static class Make
{
    public static readonly Sprite Blank = new Sprite { name = "blank" };

    public static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        GameObject o = new GameObject(name, types);
        // Passing false keeps the object's local position, rotation and scale instead of its world
        // ones. A null parent leaves the object at the scene root.
        if (parent != null) o.transform.SetParent(parent, false);
        return o;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent, typeof(T)).GetComponent<T>();
    }

    public static GameObject UI(string name, Transform parent, params Type[] types)
    {
        // For example, UI(name, parent, typeof(Text)) builds the list [RectTransform, Text]. With
        // no types it builds just [RectTransform].
        Type[] all = new Type[types.Length + 1];
        all[0] = typeof(RectTransform);
        types.CopyTo(all, 1);
        return Obj(name, parent, all);
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text t = UI(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Picture(string name, Transform parent)
    {
        Image i = UI(name, parent, typeof(Image)).GetComponent<Image>();
        i.sprite = Blank;
        return i;
    }

    /// <summary>A button with its label child "Text" (or the given label name) and its click handler.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, string label = "Text")
    {
        Button b = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        b.GetComponent<Image>().sprite = Blank;
        // A null label gives a button with no text child.
        if (label != null) Label(label, b.transform);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Canvas Canvas(string name, Transform parent = null)
    {
        return UI(name, parent, typeof(Canvas), typeof(CanvasScaler)).GetComponent<Canvas>();
    }

    public static void Show(GameObject shown, GameObject hidden)
    {
        // Hiding first means that when both arguments are the same object, it ends up active.
        hidden.SetActive(false);
        shown.SetActive(true);
    }

    public static Camera MainCamera(Transform parent = null)
    {
        Camera c = Add<Camera>("Main Camera", parent);
        // Camera.main finds the camera by this tag.
        c.tag = "MainCamera";
        return c;
    }

    public static GameObject Prefab(string name)
    {
        return Engine.MakePrefab(new GameObject(name));
    }
}
