using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene-building helpers: what the Unity editor's scene files hold (objects, components, field
/// values, button wiring) is made here in code.
/// </summary>
static class Build
{
    public static GameObject Object(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A Screen Space Overlay canvas in screen pixels.</summary>
    public static GameObject Canvas(string name, int sortingOrder = 0)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.AddComponent<Canvas>().sortingOrder = sortingOrder;
        go.AddComponent<CanvasScaler>();
        return go;
    }

    public static GameObject EventSystem()
    {
        GameObject go = new GameObject("EventSystem");
        go.AddComponent<EventSystem>();
        go.AddComponent<ExtendedStandaloneInputModule>();
        return go;
    }

    /// <summary>A UI object centred at (x, y) from its parent's bottom-left corner.</summary>
    public static GameObject Ui(string name, GameObject parent, float x, float y, float width, float height)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.zero;
        rect.pivot = new Vector2(0.5f, 0.5f);
        rect.sizeDelta = new Vector2(width, height);
        rect.anchoredPosition = new Vector2(x, y);
        return go;
    }

    /// <summary>A UI object that fills its parent.</summary>
    public static GameObject Panel(string name, GameObject parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        return go;
    }

    public static Image Image(GameObject go, string spriteName)
    {
        Image image = go.AddComponent<Image>();
        if (spriteName != null) image.sprite = Art(spriteName, (int)go.GetComponent<RectTransform>().sizeDelta.x, (int)go.GetComponent<RectTransform>().sizeDelta.y);
        return image;
    }

    public static Text Text(GameObject go, string text, int fontSize = 30)
    {
        Text label = go.AddComponent<Text>();
        label.text = text;
        label.fontSize = fontSize;
        return label;
    }

    public static Button Button(GameObject go, UnityAction onClick)
    {
        if (go.GetComponent<Image>() == null) Image(go, go.name);
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    public static AudioSource Audio(GameObject parent, string name)
    {
        return Object(name, parent).AddComponent<AudioSource>();
    }

    /// <summary>Blank placeholder art of the given size.</summary>
    public static Sprite Art(string name, int width, int height)
    {
        Texture2D texture = new Texture2D(Math.Max(1, width), Math.Max(1, height));
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>Takes the object out of the scene as a prefab asset.</summary>
    public static GameObject Prefab(GameObject go)
    {
        return Host.AsPrefab(go);
    }

    /// <summary>
    /// AddComponent, with empty lists and arrays in the script's serialized fields that are still
    /// null, as a scene file gives them.
    /// </summary>
    public static T Add<T>(GameObject go) where T : Component
    {
        T component = go.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            Type type = field.FieldType;
            bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (field.GetValue(component) != null || !(list || type.IsArray)) continue;
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
            field.SetValue(component, list ? Activator.CreateInstance(type) : Array.CreateInstance(type.GetElementType(), 0));
        }
        return component;
    }

    public static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
