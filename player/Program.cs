/*
 * Runs the app from a console. Start points Host at the resource folder, the data path and the
 * scene layouts, then loads MainScene. Main reads one command a line; Execute turns it into a Host
 * input call and runs frames until idle, and Screen prints the active UI tree. Find and Screen use
 * the same path scheme, built by Segment, so any path Screen prints can be typed back into a
 * command. Everything goes through the static Host, so Start must run before Execute, Find or
 * Screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part that Unity does on a phone. It loads MainScene, runs frames,
/// takes a user's commands one a line and prints the screen after each.
/// </summary>
public static class Player
{
    /// <summary>
    /// Sets the Resources folder and persistentDataPath, registers the scene layouts, loads
    /// MainScene and runs frames until it stands.
    /// </summary>
    public static void Start(string dataPath)
    {
        System.Reflection.Assembly.Load("Assembly-CSharp");
        Host.Reset();
        Host.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        Host.SetPersistentDataPath(dataPath);
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Scenes"), "*.xml"))
        {
            Host.RegisterScene(Path.GetFileNameWithoutExtension(file), file);
        }
        Host.LoadScene("MainScene");
        Host.RunUntilIdle();
    }

    /// <summary>
    /// Runs one command (tap PATH, type PATH TEXT, pick PATH N, back, drag PATH DY), then frames
    /// until nothing is pending. Returns an error text, or null.
    /// </summary>
    public static string Execute(string line)
    {
        // Only the first word is split off as the command, and rest keeps all the remaining text:
        // "type A/B hello world" gives the command type and rest "A/B hello world".
        var parts = line.Trim().Split(new[] { ' ' }, 2);
        var rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        // last is the position of the final space in rest, and pick and drag split PATH from
        // NUMBER there. "drag List/ScrollRect -120" splits into "List/ScrollRect" and "-120". When
        // rest has no space, last is -1.
        int last = rest.LastIndexOf(' ');
        switch (parts[0])
        {
            case "back":
                Host.PressKey(KeyCode.Escape);
                break;
            case "tap":
                var target = Find(rest);
                // A tap needs an object that exists and is active in the hierarchy. An inactive
                // one gets the same error as a missing one.
                if (target == null || !target.activeInHierarchy)
                {
                    return "no active object " + rest;
                }
                Host.Tap(target);
                break;
            case "type":
                // The path is the first word of rest and the text is everything after the first
                // space. So a type path can't contain a space, while the typed text can. With no
                // text, the field receives an empty string.
                var field = Find(rest.Split(' ')[0])?.GetComponent<InputField>();
                if (field == null)
                {
                    return "no input field " + rest.Split(' ')[0];
                }
                Host.Type(field, rest.Contains(' ') ? rest.Substring(rest.IndexOf(' ') + 1) : string.Empty);
                break;
            case "pick":
            case "drag":
                // Because the split is at the last space, a pick or drag path may itself contain
                // spaces. last > 0 rejects input with no space, which then falls to the usage
                // message.
                var obj = last > 0 ? Find(rest.Substring(0, last)) : null;
                float number;
                if (obj == null || !float.TryParse(rest.Substring(last + 1), out number))
                {
                    return "usage: " + parts[0] + " PATH NUMBER";
                }
                if (parts[0] == "drag")
                {
                    Host.Drag(obj, number);
                }
                else if (obj.GetComponent<Dropdown>() != null)
                {
                    // The number is truncated to an option index, so "pick PATH 2.7" picks option
                    // 2.
                    Host.Pick(obj.GetComponent<Dropdown>(), (int)number);
                }
                else
                {
                    return "no dropdown " + rest.Substring(0, last);
                }
                break;
            default:
                return "commands: tap PATH | type PATH TEXT | pick PATH N | back | drag PATH DY | quit";
        }
        // Frames run only after a command that succeeded. Every error return leaves the program
        // unadvanced.
        Host.RunUntilIdle();
        return null;
    }

    /// <summary>
    /// Names joined by '/'; a segment #N is the N-th child (or scene root).
    /// </summary>
    public static GameObject Find(string path)
    {
        // The path is resolved one segment at a time against the current level: first the scene
        // roots, then the children of the last match. A name matches the first object with that
        // name. #N picks by position, and an N past the end gives null. A segment like "#x" that
        // is not a number is matched as a name. For "Canvas/#2", the result is the third child of
        // the first root named Canvas.
        var level = Host.Roots.ToList();
        GameObject current = null;
        foreach (var part in path.Split('/'))
        {
            int index;
            current = part.StartsWith("#") && int.TryParse(part.Substring(1), out index)
                ? (index < level.Count ? level[index] : null)
                : level.FirstOrDefault(g => g.name == part);
            if (current == null)
            {
                return null;
            }
            level = Enumerable.Range(0, current.transform.childCount).Select(i => current.transform.GetChild(i).gameObject).ToList();
        }
        return current;
    }

    /// <summary>
    /// Every active Text, InputField, Dropdown caption and Toggle with its path, then the URLs
    /// the program asked to open.
    /// </summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        var roots = Host.Roots.ToList();
        for (int i = 0; i < roots.Count; i++)
        {
            Print(sb, roots[i], Segment(roots, i));
        }
        foreach (var url in Host.OpenedUrls)
        {
            sb.AppendLine("url: " + url);
        }
        // The URLs are cleared once printed, so each appears only on the screen printed after the
        // command that opened it.
        Host.OpenedUrls.Clear();
        return sb.ToString();
    }

    static string Segment(System.Collections.Generic.List<GameObject> siblings, int i)
    {
        // The name is used unless another sibling shares it; then the segment is #index, so Find
        // resolves it to the same object. Two children named Item at positions 3 and 4 print as #3
        // and #4.
        return siblings.Count(g => g.name == siblings[i].name) > 1 ? "#" + i : siblings[i].name;
    }

    static void Print(StringBuilder sb, GameObject go, string path)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!go.activeInHierarchy)
        {
            return;
        }
        var text = go.GetComponent<Text>();
        var parentDropdown = go.transform.parent != null ? go.transform.parent.GetComponent<Dropdown>() : null;
        // Empty texts are left out, and so is a Text named Label directly under a Dropdown,
        // because the dropdown's own line reports its captionText.
        if (text != null && text.text != string.Empty && (parentDropdown == null || go.name != "Label"))
        {
            // Continuation lines of a multi-line text are indented four spaces so they stay
            // visibly under their path.
            sb.AppendLine(path + ": " + text.text.Replace("\n", "\n    "));
        }
        var input = go.GetComponent<InputField>();
        if (input != null)
        {
            sb.AppendLine(path + " [input]: " + input.text);
        }
        var dropdown = go.GetComponent<Dropdown>();
        if (dropdown != null)
        {
            sb.AppendLine(path + " [dropdown]: " + dropdown.captionText.text);
        }
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null)
        {
            sb.AppendLine(path + " [toggle]: " + (toggle.isOn ? "on" : "off"));
        }
        var children = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).ToList();
        for (int i = 0; i < children.Count; i++)
        {
            Print(sb, children[i], path + "/" + Segment(children, i));
        }
    }

    static void Main()
    {
        // PLAYER_DATA overrides the save folder. When it is unset or empty, a folder under local
        // application data is used.
        var dataPath = Environment.GetEnvironmentVariable("PLAYER_DATA");
        if (string.IsNullOrEmpty(dataPath))
        {
            dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "rc-calculators");
        }
        // UTF-8 output lets the program's non-ASCII texts print as they are.
        Console.OutputEncoding = Encoding.UTF8;
        Start(dataPath);
        Console.Write(Screen());
        string line;
        // The loop ends on a quit request from the program, end of input, or a "quit" line.
        // QuitRequested is checked before reading, so no further line is read after a command that
        // makes the program quit.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim() == string.Empty)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            var error = Player.Execute(line);
            // On error only the message is printed and the screen is not repeated.
            if (error != null)
            {
                Console.WriteLine(error);
                continue;
            }
            Console.Write(Screen());
        }
        if (Host.QuitRequested)
        {
            Console.WriteLine("(the program quit)");
        }
    }
}
