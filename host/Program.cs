// The start: registers the scene builders, loads the scene named on the command line and runs
// frames of 1/30 s, driven by one command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Every command runs whole frames through Engine.Frame with the fixed step FrameTime, so time in
/// the engine advances only through Wait.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each frame lasts 1/30 s, about 0.0333 s.
    /// </summary>
    public const float FrameTime = 1f / 30;

    public static void Main(string[] args)
    {
        // With no argument, the program starts in "menu".
        Run(args.Length > 0 ? args[0] : "menu", Console.In);
    }

    /// <summary>Starts the program in a scene, runs the commands of input, then writes the preferences.</summary>
    public static void Run(string scene, TextReader input)
    {
        Start(scene);
        string line;
        // The loop ends at the end of input or at a line that is "quit" once trimmed. Blank lines
        // are skipped, and the preferences are saved only after the loop.
        while ((line = input.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0) Command(line.Trim());
        }
        PlayerPrefs.Save();
    }

    /// <summary>A new start of the program in a scene, with the preferences read anew, and its first frame.</summary>
    public static void Start(string scene)
    {
        // The engine is reset before the builders are registered and the scene is loaded, so each
        // Start begins from an empty engine.
        Engine.Reset();
        PlayerPrefs.Load();
        Engine.SceneBuilders["menu"] = MenuScene.Build;
        Engine.SceneBuilders["intro"] = IntroScene.Build;
        Engine.SceneBuilders["game"] = GameScene.Build;
        Engine.LoadScene(scene);
        Engine.Frame(FrameTime);
    }

    static void Wait(float seconds)
    {
        // The frame count is seconds / FrameTime rounded, but never below 1. "wait 1" runs 30
        // frames, and "wait 0.01" rounds to 0 and still runs 1.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)); i++) Engine.Frame(FrameTime);
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ');
        // rest is the line after the first word. For "hold CanvasControllers/btnAction 1.5" it is
        // "CanvasControllers/btnAction 1.5".
        string rest = line.Substring(words[0].Length).Trim();
        float number;
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                return;
            case "press":
                // The button is set down and then one frame runs, so scripts read it during that
                // frame.
                CrossPlatformInputManager.SetButtonDown(rest);
                Wait(FrameTime);
                return;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(rest, out key)) { Console.Error.WriteLine("unknown key: " + rest); return; }
                Input.PressKey(key);
                Wait(FrameTime);
                return;
            case "axis":
                int last = rest.LastIndexOf(' ');
                // The axis name is everything before the last space, and the value is the number
                // after it, so "axis Horizontal 0.5" sets Horizontal to 0.5. With no space, an
                // empty name or a bad number, the break reports an unknown command. No frame runs.
                if (last < 1 || !float.TryParse(rest.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) break;
                CrossPlatformInputManager.SetAxis(rest.Substring(0, last), number);
                return;
            case "show":
                // A bare "show" prints the screen. With a path it prints that object; if nothing
                // is found, Find has already reported it.
                GameObject shown = rest.Length == 0 ? null : Find(rest);
                if (rest.Length == 0) ShowScreen();
                else if (shown != null) ShowObject(shown);
                return;
            case "tap":
            case "hold":
                // For hold, the path stops at the last space and the seconds follow: 1.5 gives 45
                // frames held, then one more after release. For tap, the whole rest is the path.
                int cut = words[0] == "hold" ? rest.LastIndexOf(' ') : rest.Length;
                GameObject target = Find(cut > 0 ? rest.Substring(0, cut) : rest);
                if (target == null) return;
                // An inactive target is reported and left untouched.
                if (!target.activeInHierarchy) Console.Error.WriteLine("not shown: " + rest);
                else if (words[0] == "tap") Tap(target);
                else Hold(target, float.Parse(rest.Substring(cut + 1), CultureInfo.InvariantCulture));
                return;
            case "face":
                GameObject place = Find(rest);
                if (place != null) Face(place.transform.position);
                return;
        }
        // This line is reached through the break in "axis" or by a first word that is not a known
        // command.
        Console.Error.WriteLine("unknown command: " + line);
    }

    /// <summary>The object at a path of names from the top of the scene, active or not.</summary>
    public static GameObject Find(string path)
    {
        // The path is split at the first slash only, so "CanvasGame/HP/bar" gives the root
        // "CanvasGame" and the inner path "HP/bar". Transform.Find follows that inner path,
        // including through inactive children.
        string[] parts = path.Split(new[] { '/' }, 2);
        // Roots that share a name are tried in order, and the first one that holds the inner path
        // wins.
        foreach (GameObject root in Engine.Roots().Where(g => g.name == parts[0]))
        {
            Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (t != null) return t.gameObject;
        }
        Console.Error.WriteLine("no object at " + path);
        return null;
    }

    /// <summary>
    /// The path is built from the top root down, in the same form that Find accepts.
    /// </summary>
    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    // As the engine's event system does, an exception in a handler is logged and the frames go on.
    static void Safely(Action handler)
    {
        try { handler(); }
        catch (Exception e) { Console.Error.WriteLine(e.GetType().Name + ": " + e.Message); }
    }

    static void Tap(GameObject target)
    {
        // onClick runs only on an enabled Button. The pointer-down and pointer-up handlers run
        // after it either way, each wrapped separately, and then one frame passes.
        Button button = target.GetComponent<Button>();
        if (button != null && button.enabled) Safely(button.onClick.Invoke);
        foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>()) Safely(() => h.OnPointerDown(new PointerEventData()));
        foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>()) Safely(() => h.OnPointerUp(new PointerEventData()));
        Wait(FrameTime);
    }

    static void Hold(GameObject target, float seconds)
    {
        // Hold calls only the pointer handlers and never onClick, with the given wait between down
        // and up.
        foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>()) Safely(() => h.OnPointerDown(new PointerEventData()));
        Wait(seconds);
        foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>()) Safely(() => h.OnPointerUp(new PointerEventData()));
        Wait(FrameTime);
    }

    // The player turns to face the place, its camera pitches to it; without a player the main camera turns.
    static void Face(Vector3 place)
    {
        GameObject player = GameObject.FindGameObjectsWithTag("Player").FirstOrDefault();
        Camera camera = Camera.main;
        // With no object tagged Player, only the main camera turns to look straight at the place.
        if (player == null)
        {
            camera.transform.rotation = Quaternion.LookRotation(place - camera.transform.position);
            return;
        }
        // Zeroing the height keeps the body upright, turning it only around y. The camera on the
        // next lines then pitches to the place, up or down.
        Vector3 flat = place - player.transform.position;
        flat.y = 0;
        player.transform.rotation = Quaternion.LookRotation(flat);
        Camera view = player.GetComponentInChildren<Camera>();
        if (view != null) view.transform.rotation = Quaternion.LookRotation(place - view.transform.position);
    }

    static bool OnCanvas(Transform t)
    {
        // The walk runs from the object up to the top. Any disabled canvas on the way gives false,
        // and true needs at least one enabled canvas.
        bool any = false;
        for (; t != null; t = t.parent)
        {
            Canvas c = t.GetComponent<Canvas>();
            if (c != null) { if (!c.enabled) return false; any = true; }
        }
        return any;
    }

    static void ShowScreen()
    {
        Console.WriteLine("scene " + Engine.SceneName);
        foreach (GameObject root in Engine.Roots())
            foreach (Graphic g in root.GetComponentsInChildren<Graphic>())
            {
                // Disabled graphics and graphics with no enabled canvas above them are skipped.
                if (!g.enabled || !OnCanvas(g.transform)) continue;
                // Newlines are written as \n so that each text stays on one output line.
                if (g is Text text) Console.WriteLine(PathOf(g.transform) + ": " + text.text.Replace("\n", "\\n"));
                // An image is printed only when its fill is below 1; a bar at half fill prints
                // "fill 0.50".
                if (g is Image image && image.fillAmount < 1) Console.WriteLine(PathOf(g.transform) + ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
    }

    static void ShowObject(GameObject o)
    {
        // The object is reported even when inactive, with its world position and Euler angles,
        // followed by one line for each component it has.
        Console.WriteLine(PathOf(o.transform) + ": " + (o.activeInHierarchy ? "active" : "inactive") + " position " + o.transform.position + " euler " + o.transform.eulerAngles);
        Text text = o.GetComponent<Text>();
        Image image = o.GetComponent<Image>();
        Canvas canvas = o.GetComponent<Canvas>();
        Button button = o.GetComponent<Button>();
        AudioSource audio = o.GetComponent<AudioSource>();
        if (text != null) Console.WriteLine("  Text " + text.text.Replace("\n", "\\n") + " enabled " + text.enabled + " color " + text.color);
        if (image != null) Console.WriteLine("  Image " + (image.sprite == null ? "no sprite" : image.sprite.name) + " enabled " + image.enabled + " color " + image.color + " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        if (canvas != null) Console.WriteLine("  Canvas enabled " + canvas.enabled);
        if (button != null) Console.WriteLine("  Button scale " + o.transform.localScale);
        if (audio != null) Console.WriteLine("  AudioSource enabled " + audio.enabled + " playing " + audio.isPlaying + " volume " + audio.volume.ToString("0.00", CultureInfo.InvariantCulture));
    }
}
