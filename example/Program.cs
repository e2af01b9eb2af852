// The Unity player's part: registers the project's scenes, loads scene 0 as the player does at launch,
// runs frames of 1/30 s and reads typed commands from standard input, one per line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Each simulated frame passes 1/30 s to EngineHost.Frame, and "wait" turns seconds into frames
    /// with the same factor of 30, so "wait 1.5" runs 45 frames.
    /// </summary>
    const float FrameSeconds = 1f / 30f;

    static int Main(string[] args)
    {
        // The invariant culture makes int.Parse and printed numbers such as Time.time and vectors
        // use a dot and no grouping, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Game logs (Debug.LogError/LogException) go to the same stream as the results, in order.
        Console.SetError(Console.Out);

        GameScenes.Register();
        EngineHost.Reset();
        int seed = EngineHost.DefaultSeed;
        // "--seed N" may appear anywhere in the arguments; a trailing "--seed" with no value is
        // ignored, and a non-numeric value throws here before anything is loaded.
        int at = Array.IndexOf(args, "--seed");
        if (at >= 0 && at + 1 < args.Length)
            seed = int.Parse(args[at + 1]);
        UnityEngine.Random.InitState(seed);
        // The pointer starts mid-screen, not in a corner where edge scrolling would move the camera.
        EngineHost.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));

        // The load is asynchronous, so 30 frames (one simulated second) run before the loaded
        // scene names are printed and the first command is read.
        SceneManager.LoadSceneAsync(0);
        Frames(30);
        Console.WriteLine("started (seed " + seed + "), scenes: " + string.Join(", ", Scenes().Select(s => s.name)));

        string line;
        // QuitRequested is checked before each read, so a quit raised while a command runs stops
        // the session before the next line is read.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Blank lines and lines whose first word starts with "#" are skipped without an echo;
            // every other line is echoed after "> ", so each command's output follows its own
            // echo.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit")
                break;
            // A bad command (a missing argument, a number that doesn't parse, an unknown key name)
            // prints "error: " with the message and the session goes on.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        // "Application.Quit" is printed only when the game asked to quit, not after "quit" or the
        // end of input.
        if (EngineHost.QuitRequested)
            Console.WriteLine("Application.Quit");
        EngineHost.Quit();
        Console.WriteLine("quit");
        return 0;
    }

    /// <summary>
    /// Arguments are read by position and nothing is checked in advance; a missing one throws and
    /// is reported by Main.
    /// </summary>
    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                // Seconds are rounded to whole frames: "wait 0.1" gives 3 frames, while "wait
                // 0.01" gives 0.3, rounds to 0, and lets no time pass.
                int frames = (int)Math.Round(Float(w[1]) * 30f);
                Frames(frames);
                Console.WriteLine("waited " + w[1] + " s: " + frames + " frames, Time.time " + Time.time.ToString("0.00"));
                break;
            case "frame":
                int n = w.Length > 1 ? int.Parse(w[1]) : 1;
                Frames(n);
                Console.WriteLine(n + " frame(s), Time.time " + Time.time.ToString("0.00"));
                break;
            case "click":
                // The click path is every word after "click", so it may contain spaces; "set"
                // takes its path as one word and the rest as the value.
                Click(Target(Rest(w, 1)), Rest(w, 1));
                break;
            case "set":
                Set(Target(w[1]), w[1], Rest(w, 2));
                break;
            case "key":
                // "key" holds the key for one frame and releases it for one, so the game sees both
                // the press and the release; "hold" and "release" only change the state and run no
                // frames.
                EngineHost.SetKey(Key(w[1]), true);
                Frames(1);
                EngineHost.SetKey(Key(w[1]), false);
                Frames(1);
                Console.WriteLine("key " + Key(w[1]));
                break;
            case "hold":
            case "release":
                EngineHost.SetKey(Key(w[1]), w[0] == "hold");
                Console.WriteLine(w[0] + " " + Key(w[1]));
                break;
            case "mouse":
                // The position is in screen pixels; it is read back through Input.mousePosition to
                // show what the game will see.
                EngineHost.SetMousePosition(new Vector3(Float(w[1]), Float(w[2]), 0f));
                Console.WriteLine("mouse " + Input.mousePosition);
                break;
            case "cell":
                // The floor is optional and defaults to 0.
                Cell(int.Parse(w[1]), int.Parse(w[2]), w.Length > 3 ? int.Parse(w[3]) : 0);
                break;
            case "down":
            case "up":
                // The button number is passed on as given and runs no frame, so a "frame" or
                // "wait" is needed before the game reacts.
                EngineHost.SetMouseButton(int.Parse(w[1]), w[0] == "down");
                Console.WriteLine("mouse button " + w[1] + " " + w[0]);
                break;
            case "show":
                Show(w.Length > 1 ? Rest(w, 1) : null);
                break;
            case "list":
                List(w[1]);
                break;
            default:
                Console.WriteLine("error: unknown command '" + w[0] + "'");
                break;
        }
    }

    // Frames at 1/30 s (the stand-in scales them by Time.timeScale); stops when the game asks to quit.
    static void Frames(int count)
    {
        // Each frame has its own try, so an exception is printed with its stack trace and the
        // remaining frames still run; the count stops early once the game asks to quit.
        for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
        {
            try
            {
                EngineHost.Frame(FrameSeconds);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e);
            }
        }
    }

    // The words from index `from` on (a path or a value may hold spaces).
    static string Rest(string[] w, int from) { return string.Join(" ", w.Skip(from)); }

    static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Key names are matched without regard to case, so "space" gives KeyCode.Space; an unknown
    /// name throws and is reported as an error.
    /// </summary>
    static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }

    static IEnumerable<Scene> Scenes()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
            yield return SceneManager.GetSceneAt(i);
    }

    /// <summary>
    /// Builds "Root/Child/Leaf" by recursing up to the root; no [n] index is added, so for
    /// same-named siblings Target picks the first active one.
    /// </summary>
    static string PathOf(Transform t)
    {
        return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
    }

    // The active GameObject at that path from a scene root (loaded scenes), or null after saying why.
    static GameObject Target(string path)
    {
        // Leading and trailing slashes are dropped; the first part matches every root object of
        // that name in all loaded scenes.
        string[] parts = path.Trim('/').Split('/');
        List<Transform> level = Scenes().SelectMany(s => s.GetRootGameObjects())
            .Where(g => g.name == parts[0]).Select(g => g.transform).ToList();
        for (int i = 1; i < parts.Length; i++)
        {
            // "Name[n]": the n-th (from 0) of the children with that name, e.g. Dishes/Dish(Clone)[2].
            string name = parts[i];
            int nth = -1;
            // The index is taken only when "[" is not the first character, so "Dish(Clone)[2]"
            // gives name "Dish(Clone)" and nth 2, while "[2]" alone is a literal name.
            if (name.EndsWith("]") && name.LastIndexOf('[') > 0)
            {
                nth = int.Parse(name.Substring(name.LastIndexOf('[') + 1).TrimEnd(']'));
                name = name.Substring(0, name.LastIndexOf('['));
            }
            // With no index every same-named child of every match is kept; with index n each
            // parent adds its own n-th match, and a parent with too few adds none.
            level = level.SelectMany(t => t.Cast<Transform>().Where(c => c.gameObject.name == name)
                .Skip(Math.Max(nth, 0)).Take(nth >= 0 ? 1 : int.MaxValue)).ToList();
        }
        // Inactive objects are kept while walking and filtered only at the end, so "inactive"
        // means something matched the path but none of it is active in the hierarchy.
        GameObject found = level.Select(t => t.gameObject).FirstOrDefault(g => g.activeInHierarchy);
        if (found == null)
            Console.WriteLine((level.Count == 0 ? "not found: " : "inactive: ") + path);
        return found;
    }

    static void Click(GameObject go, string path)
    {
        if (go == null)
            return;
        // Only handlers on the target itself are called, not those on its children.
        IPointerClickHandler[] handlers = go.GetComponentsInChildren<IPointerClickHandler>()
            .Where(h => ((Component)h).gameObject == go).ToArray();
        if (handlers.Length == 0)
        {
            Console.WriteLine("no click handler: " + path);
            return;
        }
        // The handlers are called directly with a left-button event and no raycast, so an overlay
        // in front doesn't block the click; a non-interactable Selectable still gets the call, and
        // the output notes it.
        PointerEventData data = new PointerEventData(EventSystem.current);
        data.button = PointerEventData.InputButton.Left;
        foreach (IPointerClickHandler h in handlers)
            h.OnPointerClick(data);
        Selectable selectable = go.GetComponent<Selectable>();
        Console.WriteLine("clicked " + path + (selectable != null && !selectable.interactable ? " (not interactable)" : ""));
        // One frame is run so that the click's effects show up in the next command.
        Frames(1);
    }

    static void Set(GameObject go, string path, string value)
    {
        if (go == null)
            return;
        object result;
        // The first matching component wins, in the order Slider, InputField, Toggle,
        // TMP_Dropdown; the Slider, Toggle and dropdown setters raise their own change events.
        if (go.GetComponent<Slider>() != null)
            result = go.GetComponent<Slider>().value = Float(value);
        else if (go.GetComponent<InputField>() != null)
        {
            InputField field = go.GetComponent<InputField>();
            field.text = value;
            // Setting the text doesn't raise onEndEdit, so it is invoked here by hand; the text is
            // then read back, which is what the field kept.
            field.onEndEdit.Invoke(field.text);
            result = field.text;
        }
        else if (go.GetComponent<Toggle>() != null)
            result = go.GetComponent<Toggle>().isOn = value == "1" || value.ToLowerInvariant() == "true" || value.ToLowerInvariant() == "on";
        else if (go.GetComponent<TMP_Dropdown>() != null)
            result = go.GetComponent<TMP_Dropdown>().value = int.Parse(value);
        else
        {
            Console.WriteLine("nothing to set at " + path);
            return;
        }
        Console.WriteLine(path + " = " + result);
        Frames(1);
    }

    static void Cell(int x, int z, int floor)
    {
        Grid grid = Singleton<Grid>.Instance;
        if (grid == null || Camera.main == null)
        {
            Console.WriteLine("error: no " + (grid == null ? "Grid" : "main camera") + " (is the level loaded?)");
            return;
        }
        // The cell's world position goes through the main camera to a screen point, and the
        // pointer is moved there so that later "down", "up" or "click" commands act on that cell.
        Vector3 world = grid.GetCell(x, z, floor).worldPosition;
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        EngineHost.SetMousePosition(new Vector3(screen.x, screen.y, 0f));
        // A point behind the camera (z <= 0) or outside the pixel rectangle counts as off screen,
        // but the pointer is moved there all the same.
        bool onScreen = screen.z > 0f && screen.x >= 0f && screen.x <= Screen.width && screen.y >= 0f && screen.y <= Screen.height;
        Console.WriteLine("cell " + x + " " + z + " floor " + floor + ": world " + world + ", mouse " + Input.mousePosition + (onScreen ? "" : " (off screen)"));
    }

    // Every active object under the root (depth first), the root first.
    static IEnumerable<GameObject> Active(IEnumerable<GameObject> roots)
    {
        foreach (GameObject go in roots)
        {
            // An inactive object is skipped together with its whole subtree; objects come out
            // depth first, each before its children.
            if (!go.activeInHierarchy)
                continue;
            yield return go;
            foreach (GameObject child in Active(go.transform.Cast<Transform>().Select(t => t.gameObject)))
                yield return child;
        }
    }

    static IEnumerable<GameObject> Under(string path)
    {
        // With no path every loaded scene is walked; a path Target can't resolve gives an empty
        // sequence after Target's message.
        if (path == null)
            return Active(Scenes().SelectMany(s => s.GetRootGameObjects()));
        GameObject go = Target(path);
        return go == null ? new GameObject[0] : Active(new[] { go });
    }

    // The screen: every active, not fully transparent Text / TMP_Text with its path.
    static void Show(string path)
    {
        foreach (GameObject go in Under(path).ToList())
        {
            // Text is checked before TMP_Text; only the Graphic's own alpha is tested, not that of
            // any parent.
            Graphic g = (Graphic)go.GetComponent<Text>() ?? go.GetComponent<TMP_Text>();
            if (g == null || !g.enabled || g.color.a <= 0f)
                continue;
            string text = g is Text ? ((Text)g).text : ((TMP_Text)g).text;
            // Line breaks are escaped so that each object prints on one line.
            Console.WriteLine(PathOf(go.transform) + ": " + (text ?? "").Replace("\n", "\\n"));
        }
    }

    static void List(string typeName)
    {
        int count = 0;
        foreach (GameObject go in Under(null).ToList())
        {
            // The component must sit on the object itself, and IsA also accepts base classes, so
            // "list MonoBehaviour" lists every object with any script.
            bool has = go.GetComponentsInChildren<Component>().Any(c => c.gameObject == go && IsA(c.GetType(), typeName));
            if (!has)
                continue;
            count++;
            Console.WriteLine(PathOf(go.transform) + " " + go.transform.position);
        }
        // The count line is printed even when nothing matched.
        Console.WriteLine(count + " " + typeName);
    }

    static bool IsA(Type t, string name)
    {
        // Walks the base-class chain, comparing both the short and the full type name; interfaces
        // are never matched.
        for (; t != null; t = t.BaseType)
            if (t.Name == name || t.FullName == name)
                return true;
        return false;
    }
}
