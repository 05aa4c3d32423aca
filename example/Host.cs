// The host's part: registers the scenes with the stand-in SceneManager, sets the screen, runs
// frames and turns commands into what a player's touches, keys and UI buttons would do.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands. Start resets the engine and every static field of the game's
/// assembly, sets up a portrait screen and registers the three scenes, then loads SplashScene. Each
/// input helper feeds Input or calls into a scene object, then advances EngineLoop by whole frames,
/// so its effect is in place before the next command runs. Click, Move, Hit and Show all locate
/// objects through Find. Text results go out through the print callback stored in output.
/// </summary>
public static class Host
{
    /// <summary>
    /// A no-op until Start installs the caller's printer, so printing before then drops the text
    /// instead of throwing.
    /// </summary>
    static Action<string> output = s => { };

    /// <summary>Clears the world and starts SplashScene with its save in saveFolder, on a device set to language.</summary>
    public static void Start(string saveFolder, Action<string> print, SystemLanguage language = SystemLanguage.English)
    {
        // A null print falls back to the same no-op, so output is never null.
        output = print ?? (s => { });
        // CreateDirectory does nothing when the folder already exists, so an existing folder can
        // be passed again.
        System.IO.Directory.CreateDirectory(saveFolder);
        EngineLoop.Reset(saveFolder);
        // The store's catalogue: the prices it hands for the game's three products.
        UnityEngine.Purchasing.StandInStore.LocalizedPrices["small_pouch"] = "$1.99";
        UnityEngine.Purchasing.StandInStore.LocalizedPrices["medium_pouch"] = "$4.99";
        UnityEngine.Purchasing.StandInStore.LocalizedPrices["big_pouch"] = "$7.99";
        // A launch is a new process: the game's static fields start at their defaults.
        foreach (FieldInfo f in typeof(DataScript).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (!f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsGenericTypeDefinition && !f.DeclaringType.ContainsGenericParameters) f.SetValue(null, null);
        Debug.LogHandler = s => output(s);
        // Portrait 1080×1920. DungeonScene's HUD mapping divides by these same numbers, so a tap
        // at (540, 960) lands on HUD point (0, 0).
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.dpi = 450;
        // Set before the first scene loads at the end of Start.
        Application.systemLanguage = language;
        // Build indexes 0 to 2, each paired with the method that builds it. Only SplashScene is
        // loaded here; the other two are just registered.
        SceneManager.RegisterScene("SplashScene", 0, SplashScene.Build);
        SceneManager.RegisterScene("SettingsMenu", 1, MenuScene.Build);
        SceneManager.RegisterScene("Infinite_Dungeon", 2, DungeonScene.Build);
        SceneManager.Load("SplashScene");
    }

    /// <summary>
    /// Advances game time by seconds. EngineLoop decides how many frames that takes.
    /// </summary>
    public static void Wait(float seconds) => EngineLoop.Run(seconds);

    /// <summary>
    /// Press and release each get their own frame, so scripts that poll Input see a down frame and
    /// then an up frame at the same point.
    /// </summary>
    public static void Tap(float x, float y)
    {
        Input.Press(x, y);
        EngineLoop.Frame();
        Input.Release(x, y);
        EngineLoop.Frame();
    }

    public static void Swipe(float x1, float y1, float x2, float y2, float seconds)
    {
        // Number of drag frames: seconds divided by the frame length, rounded, and at least 1.
        // With a frame length of 0.02, a 0.1 s swipe gives 5 drags at 20%, 40% … 100% of the way.
        // A zero-length swipe still drags once, straight to the end point.
        int steps = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.FrameLength));
        Input.Press(x1, y1);
        EngineLoop.Frame();
        for (int i = 1; i <= steps; i++)
        {
            Input.Drag(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
            EngineLoop.Frame();
        }
        // The release happens where the last drag already ended, followed by one more frame.
        Input.Release(x2, y2);
        EngineLoop.Frame();
    }

    public static void Key(string name)
    {
        // The name is matched case-insensitively against KeyCode members, and an unknown name
        // throws from Enum.Parse. Only a press is sent; there is no release.
        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
        EngineLoop.Frame();
    }

    /// <summary>An object of the scene by name, active ones first.</summary>
    public static GameObject Find(string name) =>
        GameObject.Find(name) ?? EngineLoop.SceneObjects.FirstOrDefault(g => g.name == name)
        ?? throw new ArgumentException("no object named " + name);

    /// <summary>What a UI button wired to Component.Method does when pressed, then a frame.</summary>
    public static object Click(string objectName, string handler, string arg = null)
    {
        // handler has the form "Component.Method". parts[0] is compared with the component's short
        // type name and parts[1] with a public method name.
        string[] parts = handler.Split('.');
        Component target = Find(objectName).GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0])
            ?? throw new ArgumentException(objectName + " has no " + parts[0]);
        // Picks the first public method with that name that takes no parameter when arg is null,
        // or exactly one parameter otherwise. First throws if nothing matches.
        MethodInfo m = target.GetType().GetMethods().First(x => x.Name == parts[1] && x.GetParameters().Length == (arg == null ? 0 : 1));
        // The argument text is converted to the parameter's type using the invariant culture, so
        // "0.5" parses the same under any locale.
        object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        object result = m.Invoke(target, args);
        // A method returning IEnumerator only creates the routine. It runs once it is started on
        // the component, before the frame below.
        if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        EngineLoop.Frame();
        return result;
    }

    /// <summary>Places an object as the physics would.</summary>
    public static void Move(string objectName, float x, float y)
    {
        Transform t = Find(objectName).transform;
        // Keeps the object's current z.
        t.position = new Vector3(x, y, t.position.z);
        EngineLoop.Frame();
    }

    /// <summary>Delivers the contact message that objectName's scripts receive from other.</summary>
    public static void Hit(string objectName, string otherName)
    {
        GameObject go = Find(objectName), other = Find(otherName);
        Collider2D mine = go.GetComponent<Collider2D>(), theirs = other.GetComponent<Collider2D>();
        // If either collider is a trigger, the trigger message carries the other object's
        // collider. Otherwise a Collision2D built from the other object is sent.
        if (mine != null && mine.isTrigger || theirs != null && theirs.isTrigger) go.SendMessage("OnTriggerEnter2D", theirs);
        else go.SendMessage("OnCollisionEnter2D", new Collision2D(other));
        EngineLoop.Frame();
    }

    /// <summary>The active objects under root (or every scene root) with their texts, indented.</summary>
    public static string Show(string root = null)
    {
        var sb = new StringBuilder();
        // With no root, every active top-level object is listed. Otherwise only the named object
        // is listed. Find can return it while inactive, and the recursive Show then prints nothing
        // for it.
        var roots = root == null
            ? EngineLoop.SceneObjects.Where(g => g.transform.parent == null && g.activeInHierarchy).ToList()
            : new[] { Find(root) }.ToList();
        foreach (GameObject go in roots) Show(go.transform, 0, sb);
        return sb.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        // Legacy Text takes precedence over TextMeshProUGUI when an object has both.
        string text = t.GetComponent<Text>()?.text ?? t.GetComponent<TextMeshProUGUI>()?.text;
        sb.Append(new string(' ', depth * 2)).Append(t.gameObject.name);
        if (!string.IsNullOrEmpty(text)) sb.Append(": ").Append(text.Replace("\n", " "));
        sb.AppendLine();
        // Each level adds two spaces. For example, Main Camera, HUD and Hearts print at 0, 2 and 4
        // spaces.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, sb);
    }

    /// <summary>DataScript's saved values and Gold, one a line.</summary>
    public static string State()
    {
        DataScript data = DataScript.gameData;
        if (data == null) return "no game data";
        // Gold is read through the member and printed first. The loop then covers only public
        // instance fields.
        var sb = new StringBuilder("Gold = " + data.Gold + "\n");
        foreach (FieldInfo f in typeof(DataScript).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Collections other than strings print as one bracketed list, with bools as 1 and 0.
            // For example, true, false, true prints [1,0,1].
            object v = f.GetValue(data);
            if (v is System.Collections.IEnumerable list && !(v is string))
                v = "[" + string.Join(",", list.Cast<object>().Select(o => o is bool b ? (b ? "1" : "0") : o?.ToString())) + "]";
            // Single Unity object references are skipped. The check comes after the list
            // conversion, so lists of them still print.
            if (v is UnityEngine.Object) continue;
            sb.Append(f.Name).Append(" = ").Append(v).Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>Runs one command line (see README).</summary>
    public static void Command(string line)
    {
        // Splitting on null characters splits on any whitespace and drops empty entries, so
        // repeated spaces and tabs are fine.
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        // Numbers use the invariant culture. A missing argument throws IndexOutOfRangeException.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait": Wait(F(1)); break;
            case "tap": Tap(F(1), F(2)); break;
            case "swipe": Swipe(F(1), F(2), F(3), F(4), F(5)); break;
            case "key": Key(w[1]); break;
            case "click": Click(w[1], w[2], w.Length > 3 ? w[3] : null); break;
            case "move": Move(w[1], F(2), F(3)); break;
            case "hit": Hit(w[1], w[2]); break;
            // Pause and resume each set the flag and then run one frame.
            case "pause": EngineLoop.SetPaused(true); EngineLoop.Frame(); break;
            case "resume": EngineLoop.SetPaused(false); EngineLoop.Frame(); break;
            case "show": output(Show(w.Length > 1 ? w[1] : null).TrimEnd()); break;
            case "state": output(State().TrimEnd()); break;
            // Any other first word throws.
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }
}
