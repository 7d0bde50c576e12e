// The console host: turns typed commands into the taps and camera moves a player would make.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    const float FrameTime = 0.02f;

    // Every component type a GameObject may carry, game behaviours first: `call` looks in each.
    static readonly Type[] ComponentTypes = typeof(GM).Assembly.GetTypes()
        .Concat(typeof(GameObject).Assembly.GetTypes())
        .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
        .ToArray();

    static readonly MethodInfo GetComponentOf = typeof(GameObject).GetMethods()
        .First(m => m.Name == "GetComponent" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0);

    public Host(string prefsFile, int? seed)
    {
        EngineHost.Start(prefsFile);
        if (seed.HasValue)
        {
            UnityEngine.Random.InitState(seed.Value);
        }
        // The player settings.
        Application.companyName = "Lanridor";
        Application.productName = "Cafe";
        Application.bundleIdentifier = "com.lanridor.cafe";
        Screen.width = 1280;
        Screen.height = 720;
        EngineHost.RegisterScene("Menu", Scenes.Menu);
        EngineHost.RegisterScene("Game", Scenes.Game);
    }

    public string Begin()
    {
        return Capture(() =>
        {
            EngineHost.LoadScene("Menu");
            Frames(1);
        });
    }

    /// <summary>
    /// Splits on spaces and drops empty entries, so `look  Cup   2` becomes the three words look,
    /// Cup and 2. A blank or `#` line returns empty text without touching the engine. Any exception
    /// from Do is caught by Capture and comes back as an `error:` line instead of being thrown.
    /// </summary>
    public string Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return string.Empty;
        }
        return Capture(() => Do(words));
    }

    /// <summary>
    /// Most commands act and then step one frame so their effect has run before the next command.
    /// `look` steps its frame inside Look, and `show` only prints the current state without
    /// stepping.
    /// </summary>
    void Do(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // Seconds are parsed with the invariant culture, so `0.5` works in any locale. The
                // count is rounded: `wait 0.5` gives 0.5 / 0.02 = 25 frames, `wait 0.005` rounds
                // to 0 frames, and a negative time makes no frames.
                Frames((int)Math.Round(double.Parse(Word(words, 1), CultureInfo.InvariantCulture) / FrameTime));
                break;
            case "look":
                // A trailing integer is taken as the index only when there are at least two more
                // words. `look Cup 2` targets the second Cup, while `look 3` looks for an object
                // named 3.
                if (words.Length > 2 && int.TryParse(words[words.Length - 1], out int nth))
                {
                    Look(string.Join(" ", words.Skip(1).Take(words.Length - 2)), nth);
                }
                else
                {
                    Look(Rest(words, 1), 1);
                }
                break;
            case "take":
                Player().TakeIt();
                Frames(1);
                break;
            case "cut":
                Player().CutItOff();
                Frames(1);
                break;
            case "trash":
                Player().TrashIt();
                Frames(1);
                break;
            case "call":
                // Only the object name is a single word. Everything after the method name is
                // joined into one argument, so `call GM Add 3` passes "3", and with no fourth word
                // the parameterless overload is wanted.
                Call(Find(Word(words, 1)), Word(words, 2), words.Length > 3 ? Rest(words, 3) : null);
                Frames(1);
                break;
            case "key":
                // Key names are matched to KeyCode ignoring case. An unknown name throws, and
                // Capture reports it.
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Word(words, 1), true));
                Frames(1);
                break;
            case "pause":
            case "resume":
                // Both commands share one case, and the flag is true only for `pause`.
                EngineHost.SendApplicationPause(words[0] == "pause");
                Frames(1);
                break;
            case "show":
                var sb = new StringBuilder();
                if (words.Length > 1)
                {
                    // `show NAME` prints the subtree of the first match from Find. A bare `show`
                    // walks every root object. The text is written to the console so that Capture
                    // returns it.
                    ShowTree(sb, Find(Rest(words, 1)).transform, string.Empty);
                }
                else
                {
                    foreach (GameObject root in EngineHost.SceneObjects.Where(o => o.transform.parent == null).ToList())
                    {
                        ShowScreen(sb, root.transform, null);
                    }
                }
                Console.Write(sb.ToString());
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    // Runs the action with the console captured; what it printed is returned.
    public static string Capture(Action action)
    {
        // The real console is restored in finally, so a failing action still leaves Console.Out as
        // it was. Output printed before an error is kept, and the error line comes after it.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        catch (Exception e)
        {
            // Methods called through reflection (Call, Part) wrap their exceptions. Unwrapping
            // them makes the line name the real one, e.g. `error: ArgumentException: no object
            // named Cup`.
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// The error names the command, e.g. `wait` with no seconds gives `wait: missing argument`.
    /// </summary>
    static string Word(string[] words, int i)
    {
        if (i >= words.Length)
        {
            throw new ArgumentException(words[0] + ": missing argument");
        }
        return words[i];
    }

    // The words from i on: a name or an argument may hold spaces.
    static string Rest(string[] words, int i)
    {
        // Word is called only for its bounds check; its result is unused.
        Word(words, i);
        return string.Join(" ", words.Skip(i));
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.Frame(FrameTime);
        }
    }

    // The first object named NAME, active or not, else the first NAME(Clone).
    static GameObject FindOrNull(string name)
    {
        // Scans SceneObjects in order and includes inactive objects. An exact name wins over a
        // clone anywhere in the list.
        return EngineHost.SceneObjects.FirstOrDefault(o => o.name == name)
            ?? EngineHost.SceneObjects.FirstOrDefault(o => o.name == name + "(Clone)");
    }

    static GameObject Find(string name)
    {
        GameObject go = FindOrNull(name);
        if (go == null)
        {
            throw new ArgumentException("no object named " + name);
        }
        return go;
    }

    static Transform MainCamera()
    {
        if (UnityEngine.Camera.main == null)
        {
            throw new InvalidOperationException("no main camera");
        }
        return UnityEngine.Camera.main.transform;
    }

    static PlayerController Player()
    {
        PlayerController player = MainCamera().GetComponent<PlayerController>();
        if (player == null)
        {
            throw new InvalidOperationException("no PlayerController on the main camera");
        }
        return player;
    }

    /// <summary>
    /// Walks up from t itself, so an object counts as under itself.
    /// </summary>
    static bool IsUnder(Transform t, Transform parent)
    {
        for (; t != null; t = t.parent)
        {
            if (t == parent)
            {
                return true;
            }
        }
        return false;
    }

    // Puts the camera just outside the Nth such collider, in front of its centre, facing +z: the ray
    // enters it first, and does not hit a collider it starts inside.
    static void Look(string name, int nth)
    {
        // Objects under the camera, such as the items the hand holds, are skipped so the camera
        // never targets what it carries. Only active objects with an enabled collider count toward
        // nth. With nth 0 or less, the decrement never reaches 0 and the method throws.
        Transform cam = MainCamera();
        foreach (GameObject go in EngineHost.SceneObjects)
        {
            if ((go.name == name || go.name == name + "(Clone)") && go.activeInHierarchy && !IsUnder(go.transform, cam))
            {
                Collider col = go.GetComponent<Collider>();
                if (col != null && col.enabled && --nth == 0)
                {
                    // The collider's centre is turned by the object's rotation and then moved back
                    // along -z by radius + 0.01. For a collider of radius r centred at (27, 0, 0),
                    // the camera goes to (27, 0, -r - 0.01).
                    cam.position = go.transform.position + go.transform.rotation * col.center + new Vector3(0f, 0f, -col.radius - 0.01f);
                    cam.rotation = Quaternion.identity;
                    Frames(1);
                    return;
                }
            }
        }
        throw new ArgumentException("nothing to look at named " + name);
    }

    static Component Part(GameObject go, Type type)
    {
        // GetComponent<T> can return a subclass. Keeping only exact-type matches means each
        // component is found under its own type once, not again under every base type in
        // ComponentTypes.
        var part = (Component)GetComponentOf.MakeGenericMethod(type).Invoke(go, null);
        return part != null && part.GetType() == type ? part : null;
    }

    // A button's click: METHOD on the object or one of its components, by name and argument count.
    static void Call(GameObject go, string method, string arg)
    {
        // The count is at most 1. The targets are the GameObject first, then its components in
        // ComponentTypes order. GetMethods also returns inherited public methods.
        int count = arg == null ? 0 : 1;
        var targets = new List<object> { go };
        targets.AddRange(ComponentTypes.Select(t => Part(go, t)).Where(c => c != null));
        // OrderBy puts false before true, so string overloads are tried last: a string parameter
        // accepts any argument. Because OrderBy is stable, the target order holds within each
        // group. With Set(int) and Set(string), `call X Set 3` passes the int 3.
        var candidates = targets
            .SelectMany(t => t.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.Name == method && m.GetParameters().Length == count)
                .Select(m => (target: t, method: m)))
            .OrderBy(c => count == 1 && c.method.GetParameters()[0].ParameterType == typeof(string));
        foreach (var (target, m) in candidates)
        {
            object value = null;
            if (count == 0 || TryArg(arg, m.GetParameters()[0].ParameterType, out value))
            {
                m.Invoke(target, count == 0 ? null : new[] { value });
                return;
            }
        }
        // The message shows the argument, e.g. `Client has no Serve(5)`.
        throw new MissingMethodException(go.name + " has no " + method + (count == 0 ? "()" : "(" + arg + ")"));
    }

    // ARG as an int, a bool, the named object as the GameObject, Transform or component wanted, else a string.
    static bool TryArg(string arg, Type type, out object value)
    {
        // Returns false for a failed parse or an unhandled type such as float, which lets Call try
        // the next candidate.
        value = null;
        if (type == typeof(int) && int.TryParse(arg, out int i))
        {
            value = i;
        }
        else if (type == typeof(bool) && bool.TryParse(arg, out bool b))
        {
            value = b;
        }
        else if (type == typeof(string))
        {
            value = arg;
        }
        else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = FindOrNull(arg);
            if (go != null)
            {
                // A parameter the Transform fits (Transform, Component) gets the transform. Any
                // other component type gets the exact-type component, or null when the object has
                // none.
                value = type == typeof(GameObject) ? go : type.IsInstanceOfType(go.transform) ? go.transform : Part(go, type);
            }
        }
        return value != null;
    }

    // What an object shows: its text, picture or animation state.
    static string Shows(GameObject go)
    {
        // Each part starts with a space, so the result can follow `path:` directly, e.g. ` text
        // "0" image btn_play`. It is empty when the object shows nothing, and ShowScreen relies on
        // that to skip the object.
        var sb = new StringBuilder();
        Text text = go.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
        {
            sb.Append(" text \"" + text.text + "\"");
        }
        TextMesh textMesh = go.GetComponent<TextMesh>();
        if (textMesh != null && !string.IsNullOrEmpty(textMesh.text))
        {
            sb.Append(" text \"" + textMesh.text + "\"");
        }
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            sb.Append(" image " + image.sprite.name);
        }
        Animator animator = go.GetComponent<Animator>();
        if (animator != null && !string.IsNullOrEmpty(animator.currentState))
        {
            sb.Append(" state " + animator.currentState);
        }
        return sb.ToString();
    }

    // `show`: one line per active object that shows something, with its path.
    static void ShowScreen(StringBuilder sb, Transform t, string path)
    {
        // Stopping here skips an inactive object's whole subtree, even though its children keep
        // their own activeSelf.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        // Roots are passed null so paths have no leading slash, e.g.
        // `OrderWindowBurger/ContainerBurger`.
        path = path == null ? t.name : path + "/" + t.name;
        string shows = Shows(t.gameObject);
        if (shows.Length > 0)
        {
            sb.AppendLine(path + ":" + shows);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            ShowScreen(sb, t.GetChild(i), path);
        }
    }

    // `show NAME`: the subtree, each object with its position, active flag, mesh and what it shows.
    static void ShowTree(StringBuilder sb, Transform t, string indent)
    {
        // Unlike ShowScreen, this prints inactive objects too and descends into them. Each level
        // is indented two more spaces, and positions are in world space.
        Vector3 p = t.position;
        sb.Append(indent + t.name + " (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")");
        if (!t.gameObject.activeSelf)
        {
            sb.Append(" inactive");
        }
        MeshFilter filter = t.GetComponent<MeshFilter>();
        if (filter != null && filter.mesh != null)
        {
            sb.Append(" mesh " + filter.mesh.name);
        }
        MeshRenderer renderer = t.GetComponent<MeshRenderer>();
        if (renderer != null)
        {
            sb.Append(renderer.enabled ? string.Empty : " hidden");
            sb.Append(renderer.sharedMaterial != null ? " material " + renderer.sharedMaterial.name : string.Empty);
        }
        sb.AppendLine(Shows(t.gameObject));
        for (int i = 0; i < t.childCount; i++)
        {
            ShowTree(sb, t.GetChild(i), indent + "  ");
        }
    }

    static string F(float f)
    {
        // The invariant culture keeps the decimal point a dot. For example, -5 prints as -5.00 and
        // 1.234 as 1.23.
        return f.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
