using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity's part for a built scene: runs its frames and hands on the user's pointer and keys, one
/// command a line (../shared/DESIGN.md lists them).
/// </summary>
public static class Host
{
    const string Commands = "commands: frames N | mouse X Y | down PATH | up PATH | exit PATH | click PATH | key KEY N | type PATH TEXT | move PATH X Y | show [PATH] | quit";

    /// <summary>
    /// Runs one frame so every Start has run, then the commands until quit or the end of input,
    /// then saves PlayerPrefs.
    /// </summary>
    public static void Run(TextReader input)
    {
        Engine.RunFrame();
        string line;
        while ((line = input.ReadLine()) != null && Step(line))
        {
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Carries out one command; false once it is quit.
    /// </summary>
    public static bool Step(string line)
    {
        string[] w = line.Trim().Split(' ');
        if (w.Length > 1 && w[0] != "frames" && w[0] != "mouse" && w[0] != "key" && Find(w[1]) == null)
        {
            Console.WriteLine("no object " + w[1]);
            return true;
        }
        try
        {
            switch (w[0])
            {
                case "frames":
                    Frames(int.Parse(w[1]));
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
                    break;
                case "down":
                case "up":
                case "exit":
                case "click":
                    Pointer(w[0], w[1]);
                    break;
                case "key":
                    KeyCode key = Enum.Parse<KeyCode>(w[1]);
                    Input.SetKey(key, true);
                    Frames(int.Parse(w[2]));
                    Input.SetKey(key, false);
                    break;
                case "type":
                    InputField field = Find(w[1]).GetComponent<InputField>();
                    if (field == null)
                    {
                        Console.WriteLine(w[1] + " has no InputField");
                        break;
                    }
                    field.text = string.Join(" ", w.Skip(2));
                    break;
                case "move":
                    Transform moved = Find(w[1]);
                    moved.position = new Vector3(Number(w[2]), Number(w[3]), moved.position.z);
                    break;
                case "show":
                    Show(w.Length > 1 ? Find(w[1]) : null);
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine(Commands);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine(Commands);
        }
        return true;
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.RunFrame();
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Object names from a root joined by "/"; NAME#k is the k-th (from 0) child of that name.
    /// </summary>
    public static Transform Find(string path)
    {
        var level = Engine.Roots.AsEnumerable();
        Transform found = null;
        foreach (string part in path.Split('/'))
        {
            string[] nameAndIndex = part.Split('#');
            int index = nameAndIndex.Length > 1 && int.TryParse(nameAndIndex[1], out int k) ? k : 0;
            found = level.Where(t => t.name == nameAndIndex[0]).Skip(index).FirstOrDefault();
            if (found == null)
            {
                return null;
            }
            level = Enumerable.Range(0, found.childCount).Select(found.GetChild);
        }
        return found;
    }

    /// <summary>
    /// Down, up, exit or click on the object at path (a click is down, up and click), then one frame.
    /// </summary>
    static void Pointer(string what, string path)
    {
        GameObject target = Find(path).gameObject;
        if (!target.activeInHierarchy)
        {
            Console.WriteLine(path + " is not active");
            return;
        }
        var data = new PointerEventData();
        foreach (EventTrigger trigger in target.GetComponents<EventTrigger>())
        {
            if (what == "down" || what == "click") trigger.OnPointerDown(data);
            if (what == "up" || what == "click") trigger.OnPointerUp(data);
            if (what == "exit") trigger.OnPointerExit(data);
            if (what == "click") trigger.OnPointerClick(data);
        }
        if (what == "click" && target.GetComponent<Button>())
        {
            target.GetComponent<Button>().onClick.Invoke();
        }
        Engine.RunFrame();
    }

    /// <summary>
    /// Prints the active objects under root, or the whole scene, one a line, indented by depth.
    /// </summary>
    public static void Show(Transform root)
    {
        foreach (Transform t in root == null ? Engine.Roots.ToList() : new[] { root }.ToList())
        {
            Show(t, 0);
        }
    }

    static void Show(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        string text = t.GetComponent<Text>() ? t.GetComponent<Text>().text : t.GetComponent<InputField>() ? t.GetComponent<InputField>().text : null;
        Console.WriteLine(new string(' ', depth * 2) + t.name + " " + Format(t.localPosition) + " scale " + Format(t.localScale) + " z " + Format(t.localEulerAngles.z) + (text == null ? "" : " \"" + text + "\""));
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), depth + 1);
        }
    }

    static string Format(float f) => Math.Round(f, 3).ToString(CultureInfo.InvariantCulture);
    static string Format(Vector3 v) => "(" + Format(v.x) + ", " + Format(v.y) + ", " + Format(v.z) + ")";
}
