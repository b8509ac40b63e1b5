// The start: does the Unity player's part. Loads the scene "Arena", then runs an input script from
// a file (or standard input): wait, key, mouse, click, press and show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Invariant culture makes float parsing and printing use a dot, whatever the machine's
        // locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Arena.Register();
        SceneManager.LoadScene("Arena");
        Player.Frame();
        // A file path given as the first argument is used; otherwise all of standard input is
        // read.
        var script = args.Length > 0 ? File.ReadAllLines(args[0]) : Console.In.ReadToEnd().Split('\n');
        foreach (var raw in script)
        {
            // Text after # is a comment, and runs of spaces collapse. Blank lines give no words
            // and are skipped. For example, "key Q 0.5 # aim" gives key, Q and 0.5.
            var words = raw.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length > 0)
                    Run(words[0], words.Skip(1).ToArray(), string.Join(" ", words.Skip(1)));
            }
            catch (ArgumentException e)
            {
                // Unknown object names from Find and unknown key names from Enum.Parse raise
                // ArgumentException; the message is printed and the script goes on.
                Console.Error.WriteLine(e.Message);
            }
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(string command, string[] args, string rest)
    {
        switch (command)
        {
            case "wait":
                Player.Run(Number(args[0]));
                break;
            case "key":
                var key = Enum.Parse<KeyCode>(args[0]);
                // Without a duration, the key is held for 0 seconds.
                float held = args.Length > 1 ? Number(args[1]) : 0;
                Input.Press(key, held);
                Player.Run(held);
                break;
            case "mouse":
                // Two numbers give screen coordinates. Anything else is taken as an object name,
                // and the mouse goes to that object's box centre projected through Camera.main, as
                // in "mouse Annie".
                Input.mousePosition = args.Length == 2 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    ? new Vector3(x, Number(args[1])) : Camera.main.WorldToScreenPoint(Centre(Find(rest)));
                break;
            case "click":
                Input.Click(int.Parse(args[0]));
                Player.Frame();
                break;
            case "press":
                Press(Find(rest));
                break;
            case "show":
                // With no name, each active root object is shown along with its subtree.
                foreach (var go in rest == "" ? Player.Objects.Where(o => o.transform.parent == null && o.activeSelf) : All(rest))
                    Show(go, "");
                break;
            default:
                Console.Error.WriteLine("Unknown command: " + command);
                break;
        }
    }

    static GameObject Find(string name) => Player.Find(name) ?? throw new ArgumentException("No object named " + name);

    static GameObject[] All(string name)
    {
        var active = Player.Objects.Where(o => o.name == name && o.activeInHierarchy).ToArray();
        // Active objects with that name are preferred; if none is active, Find's single match is
        // used, or an error is raised.
        return active.Length > 0 ? active : new[] { Find(name) };
    }

    static Vector3 Centre(GameObject go)
    {
        var box = go.GetComponent<BoxCollider>();
        // The box centre is offset from the origin; for a minion of size 2 it is 1 above it.
        return box ? go.transform.position + box.center : go.transform.position;
    }

    /// <summary>Clicks a UI object, unless a CanvasGroup above it blocks clicks.</summary>
    static void Press(GameObject go)
    {
        // The walk starts at the object itself and climbs to the root. For example, pressing
        // item_Sword while the shop is hidden prints that Shop is hidden.
        for (var t = go.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group && !group.blocksRaycasts)
            {
                Console.WriteLine($"{go.name} can't be clicked: {t.name} is hidden");
                return;
            }
        }
        // Both a Button and a pointer click handler run if the object has them.
        go.GetComponent<Button>()?.onClick.Invoke();
        go.GetComponent<IPointerClickHandler>()?.OnPointerClick(new PointerEventData());
    }

    static void Show(GameObject go, string indent)
    {
        var line = $"{indent}{go.name}{(go.activeSelf ? "" : " (inactive)")} {go.transform.position}";
        var text = go.GetComponent<Text>();
        // Newlines are escaped so each object stays on one output line.
        if (text) line += $" text=\"{text.text.Replace("\n", "\\n")}\"";
        var image = go.GetComponent<Image>();
        if (image) line += $" fill={image.fillAmount:0.00}{(image.sprite ? " sprite=" + image.sprite.name : "")}";
        var group = go.GetComponent<CanvasGroup>();
        if (group) line += $" alpha={group.alpha}";
        foreach (var c in go.GetComponents<MonoBehaviour>())
        {
            // Only components from the assembly that defines battle_unit are listed, each with its
            // public primitive and string fields.
            if (c.GetType().Assembly != typeof(battle_unit).Assembly) continue;
            line += $" [{c.GetType().Name}";
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.FieldType.IsPrimitive || f.FieldType == typeof(string))
                    line += $" {f.Name}={Convert.ToString(f.GetValue(c), CultureInfo.InvariantCulture)}";
            }
            line += "]";
        }
        Console.WriteLine(line);
        // Children follow, indented two more spaces per level.
        for (int i = 0; i < go.transform.childCount; i++)
            Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}
