using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the Unity player's part for the game's scripts. It registers the build's
/// scenes, loads scene 0, runs frames and turns typed commands (stdin, or the file given as the
/// first argument) into input:
///   click NAME | tap X Y | drag NAME TO (NAME or X Y) | key escape | wait SECONDS | show [NAME] |
///   menu NAME ITEM (the editor's context menu) | quit
/// </summary>
public static class Player
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Start();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (!Run(line, Console.Out)) break;
        }
        return 0;
    }

    public static void Start()
    {
        Host.Reset();
        Scenes.Register();
        Host.Start();
    }

    /// <summary>Runs one command; false once the game has quit (Application.Quit).</summary>
    public static bool Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        switch (words[0].ToLowerInvariant())
        {
            case "quit":
                Application.Quit();
                break;
            case "wait":
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(Centre(string.Join(" ", words.Skip(1)), output), output);
                break;
            case "tap":
                Click(new Vector2(Number(words[1]), Number(words[2])), output);
                break;
            case "drag":
                Drag(words, output);
                break;
            case "key":
                Host.KeyDown(KeyCode.Escape);
                Host.Frame();
                break;
            case "show":
                Show(words.Length > 1 ? string.Join(" ", words.Skip(1)) : null, output);
                break;
            case "menu":
                ContextMenu(words[1], string.Join(" ", words.Skip(2)), output);
                break;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
        return !Host.QuitRequested;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>The active object NAME, or null after saying there is none.</summary>
    static GameObject Find(string name, TextWriter output)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) output.WriteLine("no active object " + name);
        return go;
    }

    static Vector2? Centre(string name, TextWriter output)
    {
        GameObject go = Find(name, output);
        if (go == null) return null;
        RectTransform rect = go.GetComponent<RectTransform>();
        if (rect == null) return go.transform.position;
        Vector3[] corners = new Vector3[4];
        rect.GetWorldCorners(corners);
        return (corners[0] + corners[2]) / 2f;
    }

    static void Click(Vector2? position, TextWriter output)
    {
        if (position == null) return;
        Host.PointerDown(position.Value);
        Host.Frame();
        Host.PointerUp(position.Value);
        Host.Frame();
    }

    static void Drag(string[] words, TextWriter output)
    {
        Vector2? from = Centre(words[1], output);
        Vector2? to = words.Length > 3 ? new Vector2(Number(words[2]), Number(words[3])) : Centre(words[2], output);
        if (from == null || to == null) return;
        Host.PointerDown(from.Value);
        Host.Frame();
        for (int step = 1; step <= 10; step++)
        {
            Host.PointerMove(Vector2.Lerp(from.Value, to.Value, step / 10f));
            Host.Frame();
        }
        Host.PointerUp(to.Value);
        Host.Frame();
    }

    /// <summary>The editor's context menu: runs the [ContextMenu(item)] method of NAME's components.</summary>
    static void ContextMenu(string name, string item, TextWriter output)
    {
        GameObject go = Find(name, output);
        if (go == null) return;
        foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
        {
            foreach (System.Reflection.MethodInfo method in behaviour.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                UnityEngine.ContextMenu menu = (UnityEngine.ContextMenu)Attribute.GetCustomAttribute(method, typeof(UnityEngine.ContextMenu));
                if (menu == null || menu.menuItem != item) continue;
                method.Invoke(behaviour, null);
                return;
            }
        }
        output.WriteLine("no context menu item " + item + " on " + name);
    }

    /// <summary>Prints the active objects with their texts and sprite names; nothing is drawn.</summary>
    static void Show(string name, TextWriter output)
    {
        Scene scene = SceneManager.GetActiveScene();
        output.WriteLine("scene " + scene.buildIndex + " " + scene.name);
        if (name != null)
        {
            GameObject go = Find(name, output);
            if (go != null) Show(go.transform, 0, output);
            return;
        }
        foreach (GameObject root in Host.Roots())
        {
            if (root.activeSelf) Show(root.transform, 0, output);
        }
    }

    static void Show(Transform transform, int depth, TextWriter output)
    {
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(transform.name);
        Text text = transform.GetComponent<Text>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) line.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        Image image = transform.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null) line.Append(" [").Append(image.sprite.name).Append(']');
        output.WriteLine(line.ToString());
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf) Show(child, depth + 1, output);
        }
    }
}
