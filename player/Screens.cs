using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Prints what is on the screen: each active page and popup, top last, with its rows.</summary>
public static class Screens
{
    /// <summary>Active components of a type, in the order the screen lists them (1-based in commands).</summary>
    public static List<Component> Active(Type type)
    {
        var found = new List<Component>();
        foreach (GameObject root in EngineLoop.Roots())
            Walk(root, go => found.AddRange(go.GetComponents<Component>().Where(type.IsInstanceOfType)));
        return found;
    }

    static void Walk(GameObject go, Action<GameObject> visit)
    {
        if (!go.activeSelf)
            return;
        visit(go);
        foreach (Transform child in go.transform)
            Walk(child.gameObject, visit);
    }

    public static IEnumerable<string> Texts()
    {
        var texts = new List<string>();
        foreach (GameObject root in EngineLoop.Roots())
            Walk(root, go => texts.AddRange(Describe(go)));
        return texts;
    }

    public static void Show()
    {
        var counts = new Dictionary<Type, int>();
        var output = new List<string>();
        foreach (GameObject root in EngineLoop.Roots())
        {
            int start = output.Count;
            Print(root, 0, output, counts);
            if (output.Count == start + 1 && root.GetComponent<UIManager>() == null)
                output.RemoveAt(start);
        }
        Console.WriteLine(string.Join(Environment.NewLine, output));
    }

    static void Print(GameObject go, int depth, List<string> output, Dictionary<Type, int> counts)
    {
        if (!go.activeSelf || go.transform.localScale.x == 0)
            return;
        BasePage here = go.GetComponent<BasePage>();
        if (here != null)
        {
            depth = 1;
            output.Add("== " + here.PageName + (here.IsPopup ? " (popup)" : "") + " ==");
        }
        else if (go.transform.parent == null && go.GetComponent<UIManager>() == null)
            output.Add("== " + go.name + " ==");
        var rows = new List<string>();
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            Type t = mb.GetType();
            if (mb is BasePage || t.Assembly == typeof(Text).Assembly)
                continue;
            counts[t] = counts.TryGetValue(t, out int n) ? n + 1 : 1;
            if (go.transform.parent != null && go.name.EndsWith("(Clone)") && !(mb is PageWrap))
                rows.Add(t.Name + "#" + counts[t]);
        }
        if (rows.Count > 0)
        {
            output.Add(new string(' ', depth * 2) + string.Join(" ", rows));
            depth++;
        }
        bool wrapBackground = go.transform.parent != null && go.transform.parent.GetComponent<PageWrap>() != null && here == null;
        foreach (string line in wrapBackground ? new string[0] : Describe(go))
            output.Add(new string(' ', depth * 2) + line);
        foreach (Transform child in go.transform)
            Print(child.gameObject, depth, output, counts);
    }

    static IEnumerable<string> Describe(GameObject go)
    {
        string n = go.name.Replace("(Clone)", "");
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case Text t when !string.IsNullOrEmpty(t.text):
                    yield return n + ": " + t.text.Replace("\n", " / ");
                    break;
                case TMP_Text t when !string.IsNullOrEmpty(t.text):
                    yield return n + ": " + t.text.Replace("\n", " / ");
                    break;
                case Image i when i.sprite != null:
                    yield return n + ": [" + i.sprite.name + "]";
                    break;
                case Slider s:
                    yield return n + ": slider " + s.value;
                    break;
                case Toggle t:
                    yield return n + ": toggle " + (t.isOn ? "on" : "off");
                    break;
                case InputField f:
                    yield return n + ": input \"" + f.text + "\"";
                    break;
                case Dropdown d:
                    yield return n + ": dropdown " + d.value + " of [" + string.Join(", ", d.options.Select(o => o.text)) + "]";
                    break;
                case Button b when !b.interactable:
                    yield return n + ": (button off)";
                    break;
            }
        }
    }
}
