// The start: does Unity's part for the game in src/. It builds the scene (Scene.cs), steps the frame loop,
// turns typed commands into input and prints what the screen shows (Show.cs). It holds no game logic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Entry point: hands the process's standard input and output to HostProgram.Run, so a script of
/// commands can be piped in and the transcript read back.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        HostProgram.Run(args, Console.In, Console.Out);
    }
}

/// <summary>
/// One session's flow: Run resets engine and game statics, ApplyOptions sets platform, language,
/// prefs and screen, Scene.Build makes the objects, then Execute dispatches each command line. The
/// editorScene flag is shared between ApplyOptions (which sets it) and Add (which reads it).
/// </summary>
public static class HostProgram
{
    /// <summary>
    /// Numbers in commands are parsed with the invariant culture, so "0.5" means a half on every
    /// machine and "0,5" is not read as one.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Set again on every Run from --editor; Add refuses SetEditorData while it is false.
    /// </summary>
    static bool editorScene;

    // Runs one game: options, scene, then the commands read from input, one a line. Everything printed
    // (the game's Debug.Log too) goes to output. Tests may call it several times in one process.
    public static void Run(string[] args, TextReader input, TextWriter output)
    {
        // Saved so the finally block can put it back even when a command or the scene build
        // throws; Fail and PrintException write to Console.Out, so the redirect makes their lines
        // land in output.
        TextWriter oldOut = Console.Out;
        Console.SetOut(output);
        try
        {
            // Resets come before ApplyOptions, so the platform, language, prefs path and screen it
            // sets are not wiped by a reset.
            Engine.Reset();
            Scene.ResetGameStatics();
            // A null args array counts as no options.
            editorScene = ApplyOptions(args ?? new string[0]);
            if (editorScene) Directory.CreateDirectory("Data"); // Unity's project folder holds Data/, where the editor writes
            // A failed build is printed as a "!" line, not thrown: the frame step and the command
            // loop still run on whatever part of the scene exists.
            try { Scene.Build(editorScene); }
            catch (Exception e) { Fail("the scene could not be built: " + e.GetType().Name + ": " + e.Message); }
            // One frame before the first command, so commands see the scene after its first
            // update.
            Engine.Step();

            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped without an echo.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // Each command is echoed with "> " so its output follows it in the transcript.
                output.WriteLine("> " + line);
                // Only quit returns false; the loop also ends when input runs out.
                if (!Execute(line)) break;
            }
        }
        finally
        {
            // Flushed before the old writer comes back, so nothing buffered is lost.
            output.Flush();
            Console.SetOut(oldOut);
        }
    }

    // --platform Editor|Android|IPhonePlayer, --language <SystemLanguage>, --prefs FILE, --editor.
    static bool ApplyOptions(string[] args)
    {
        // Defaults: the Editor platform, a language taken from the UI culture (null), and a prefs
        // file in the user's application data folder (null).
        string platform = "Editor", language = null, prefs = null;
        bool editor = false;
        for (int i = 0; i < args.Length; i++)
        {
            string a = args[i];
            // An option that needs a value but is the last word falls through to the
            // unknown-option message, e.g. a trailing "--prefs" alone.
            bool hasValue = i + 1 < args.Length;
            if (a == "--editor") editor = true;
            else if (a == "--platform" && hasValue) platform = args[++i];
            else if (a == "--language" && hasValue) language = args[++i];
            else if (a == "--prefs" && hasValue) prefs = args[++i];
            else Console.Out.WriteLine("! unknown option " + a + " (options: --platform Editor|Android|IPhonePlayer, --language NAME, --prefs FILE, --editor)");
        }

        // Platform names match case-insensitively and "ios" is accepted for IPhonePlayer; anything
        // not recognised becomes the Windows editor.
        switch (platform.ToLowerInvariant())
        {
            case "android": Application.platform = RuntimePlatform.Android; Application.isEditor = false; break;
            case "iphoneplayer": case "ios": Application.platform = RuntimePlatform.IPhonePlayer; Application.isEditor = false; break;
            default:
                if (platform.ToLowerInvariant() != "editor")
                    Console.Out.WriteLine("! unknown platform " + platform + ", using Editor");
                Application.platform = RuntimePlatform.WindowsEditor;
                Application.isEditor = true;
                break;
        }

        SystemLanguage lang;
        if (language != null)
        {
            // Enum.TryParse also accepts plain numbers, returning that value even when no member
            // has it, so any integer text is rejected here: "--language 10" gives Unknown.
            if (!Enum.TryParse(language, true, out lang) || int.TryParse(language, out _))
            {
                Console.Out.WriteLine("! unknown language " + language + ", using Unknown");
                lang = SystemLanguage.Unknown;
            }
        }
        else lang = CultureLanguage();
        Application.systemLanguage = lang;

        if (prefs == null)
            prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "cube-puzzle", "prefs");
        // The folder of the prefs file is created up front so writing the file cannot fail on a
        // missing directory; GetDirectoryName gives null for a root path, hence the check.
        string dir = Path.GetDirectoryName(Path.GetFullPath(prefs));
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        PlayerPrefs.FilePath = prefs;

        // A fixed portrait screen; click's pointer lands at its middle, (540, 960).
        Screen.width = 1080;
        Screen.height = 1920;
        // Layer names mapped to the numbers 8, 9 and 10 before the scene is built.
        LayerMask.Register("Begin", 8);
        LayerMask.Register("Result", 9);
        LayerMask.Register("UICube", 10);
        return editor;
    }

    // What Unity reports as the system language: the user's UI culture, by its English name.
    static SystemLanguage CultureLanguage()
    {
        CultureInfo c = CultureInfo.CurrentUICulture;
        // Chinese splits by script or region: "zh-TW", "zh-HK" or a name with "Hant" give
        // ChineseTraditional, while "zh-CN" gives ChineseSimplified.
        if (c.TwoLetterISOLanguageName == "zh")
            return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
        // A specific culture uses its neutral parent: "de-DE" yields "German". Only the first word
        // is kept, so a name like "Norwegian Bokmål" becomes "Norwegian" before matching the enum.
        string name = c.IsNeutralCulture ? c.EnglishName : c.Parent.EnglishName;
        int cut = name.IndexOf(' ');
        if (cut > 0) name = name.Substring(0, cut);
        SystemLanguage lang;
        return Enum.TryParse(name, true, out lang) ? lang : SystemLanguage.Unknown;
    }

    // Runs one command; false ends the session.
    static bool Execute(string line)
    {
        // A null separator splits on any whitespace; Run has dropped blank lines, so w[0] always
        // exists.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Command names are case-insensitive; their arguments keep their case.
        string cmd = w[0].ToLowerInvariant();
        try
        {
            switch (cmd)
            {
                case "quit": return false;
                case "wait":
                    // A missing, non-numeric or negative time prints the usage and runs no frames.
                    if (w.Length != 2 || !TryFloat(w[1], out float s) || s < 0) { Fail("usage: wait SECONDS"); break; }
                    Engine.Run(s);
                    break;
                case "show": Show.Print(); break;
                // The path is the rest of the line, so object names containing spaces work.
                case "click": if (w.Length < 2) Fail("usage: click PATH"); else Click(Rest(line, 1)); break;
                case "drag": Drag(w); break;
                case "move": Move(w); break;
                case "set": Set(line, w); break;
                case "call": Call(line, w); break;
                case "new": New(w); break;
                case "add": Add(w); break;
                case "away": Away(w); break;
                case "send": Send(line, w); break;
                default: Fail("unknown command '" + w[0] + "' (wait, show, click, drag, move, set, call, new, add, away, send, quit)"); break;
            }
        }
        catch (Exception e)
        {
            // Any exception from a command becomes a "! host error" line and the session goes on.
            Fail("host error: " + e.GetType().Name + ": " + e.Message);
        }
        return true;
    }

    /// <summary>
    /// The "!" prefix separates host complaints from the game's own output.
    /// </summary>
    internal static void Fail(string why) { Console.Out.WriteLine("! " + why); }

    /// <summary>
    /// NumberStyles.Float takes a sign, a decimal point and an exponent, but no thousands
    /// separators.
    /// </summary>
    static bool TryFloat(string s, out float f) { return float.TryParse(s, NumberStyles.Float, Inv, out f); }

    // The text after the first n words of the line (keeps its spaces).
    static string Rest(string line, int n)
    {
        // Skips n words with their leading spaces: Rest("set A/b C.f hello world", 3) passes
        // "set", "A/b" and "C.f" and returns "hello world". With fewer than n words it returns an
        // empty string.
        int i = 0;
        for (int k = 0; k < n; k++)
        {
            while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
            while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
        }
        return line.Substring(i).Trim();
    }

    // An exception thrown into the host by game code, printed as the engine prints one from a message.
    internal static void PrintException(Exception e)
    {
        while ((e is TargetInvocationException || e is TypeInitializationException) && e.InnerException != null) e = e.InnerException;
        string where = "";
        if (e.StackTrace != null)
        {
            // Only the top frame is kept, with "at " and the " in file:line" tail cut off, giving
            // "(at Type.Method(args))".
            string first = e.StackTrace.Split('\n')[0].Trim();
            if (first.StartsWith("at ")) first = first.Substring(3);
            int cut = first.IndexOf(" in ");
            if (cut > 0) first = first.Substring(0, cut);
            where = " (at " + first + ")";
        }
        Console.Out.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + where);
    }

    // ---- click -------------------------------------------------------------------------------------

    static void Click(string path)
    {
        // Each object that Show.Objects(false) yields and that matches the path adds one target:
        // an enabled Button wins, otherwise the first enabled IPointerClickHandler. Disabled or
        // non-Behaviour components are skipped.
        List<Component> found = new List<Component>();
        foreach (GameObject go in Show.Objects(false))
        {
            if (!Show.PathMatches(go, path)) continue;
            Component target = null;
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (b == null || !b.enabled) continue;
                if (c is Button) { target = c; break; }
                if (c is IPointerClickHandler && target == null) target = c;
            }
            if (target != null) found.Add(target);
        }
        if (found.Count == 0) { Fail("no active button or click target ends with " + path); return; }
        // Ambiguous paths click nothing; the message lists every match so a longer path can be
        // given.
        if (found.Count > 1) { Fail(found.Count + " matches for " + path + ": " + Show.PathList(found)); return; }

        Component t = found[0];
        Button button = t as Button;
        // A Button that is not interactable is refused, as a real tap would do nothing.
        if (button != null && !button.interactable) { Fail(Show.PathOf(t.gameObject) + " is not interactable"); return; }
        try
        {
            // A Button's onClick listeners run directly; any other handler gets a pointer event at
            // the screen's middle.
            if (button != null) button.onClick.Invoke();
            else ((IPointerClickHandler)t).OnPointerClick(Pointer(new Vector2(Screen.width / 2f, Screen.height / 2f)));
        }
        catch (Exception e) { PrintException(e); }
        // A frame runs after the click even if the handler threw.
        Engine.Step();
    }

    static PointerEventData Pointer(Vector2 p)
    {
        // The event has no EventSystem behind it; only its position is set.
        PointerEventData ev = new PointerEventData(null);
        ev.position = p;
        return ev;
    }

    // ---- drag --------------------------------------------------------------------------------------

    // A finger drag: press, move a little each frame (OnBeginDrag/OnDrag to the drag handler under the
    // finger), release (OnEndDrag), then a few frames.
    static void Drag(string[] w)
    {
        // Without a SECONDS word the drag lasts 0.3 seconds.
        float x1, y1, x2, y2, secs = 0.3f;
        if (w.Length < 5 || !TryFloat(w[1], out x1) || !TryFloat(w[2], out y1) || !TryFloat(w[3], out x2) || !TryFloat(w[4], out y2)
            || (w.Length > 5 && (!TryFloat(w[5], out secs) || secs < 0)))
        {
            Fail("usage: drag X1 Y1 X2 Y2 [SECONDS]  (screen pixels, origin bottom left)");
            return;
        }
        Vector2 a = new Vector2(x1, y1), b = new Vector2(x2, y2);
        Component handler = Show.DragHandler();
        // The drag runs for its time divided by the frame time, rounded, with at least two steps,
        // so a zero-second drag still has a begin and a move.
        int frames = Math.Max(2, (int)Math.Round(secs / Engine.FrameTime));

        // The press gets a frame of its own so the game sees it before the finger moves.
        Input.SetMouse(new Vector3(a.x, a.y, 0f), true);
        Engine.Step();
        for (int i = 1; i <= frames; i++)
        {
            // i/frames reaches exactly 1 on the last step, so the finger ends on the end point.
            Vector2 p = Vector2.Lerp(a, b, i / (float)frames);
            Input.SetMouse(new Vector3(p.x, p.y, 0f), true);
            // OnBeginDrag goes only with the first step and carries the start point; OnDrag
            // follows on every step.
            if (i == 1 && handler is IBeginDragHandler) Deliver(() => ((IBeginDragHandler)handler).OnBeginDrag(Pointer(a)));
            if (handler is IDragHandler) Deliver(() => ((IDragHandler)handler).OnDrag(Pointer(p)));
            Engine.Step();
        }
        // The release happens at the end point, with OnEndDrag delivered there too.
        Input.SetMouse(new Vector3(b.x, b.y, 0f), false);
        if (handler is IEndDragHandler) Deliver(() => ((IEndDragHandler)handler).OnEndDrag(Pointer(b)));
        Engine.Step();
        // After the release frame, three more frame times run.
        Engine.Run(3 * Engine.FrameTime);
    }

    static void Deliver(Action a)
    {
        // A handler exception is printed and the drag carries on with its next step.
        try { a(); } catch (Exception e) { PrintException(e); }
    }

    // ---- move --------------------------------------------------------------------------------------

    // Drags from one front cell of the puzzle to another, as GameRoot reads a finger: press on the first
    // cell, hold over the second for a few frames, release.
    static void Move(string[] w)
    {
        if (w.Length != 3) { Fail("usage: move X_Y X_Y  (front cells of the puzzle, x from the left, y from the bottom)"); return; }
        Vector3 from, to;
        string why;
        // If the first cell fails, the second is not looked up; either failure leaves its reason
        // in why.
        if (!Show.CellScreenPoint(w[1], out from, out why) || !Show.CellScreenPoint(w[2], out to, out why)) { Fail(why); return; }
        // Six frames in all: press on the first cell, four frames held over the second, then
        // release.
        Input.SetMouse(from, true);
        Engine.Step();
        for (int i = 0; i < 4; i++)
        {
            Input.SetMouse(to, true);
            Engine.Step();
        }
        Input.SetMouse(to, false);
        Engine.Step();
    }

    // ---- set / call / new / add --------------------------------------------------------------------

    // The one scene object (inactive too) whose path ends with path; when several match and exactly one
    // of them is active, that one.
    static GameObject FindOne(string path)
    {
        // Show.Objects(true) includes inactive objects, so set, call and add can reach hidden
        // windows.
        List<GameObject> all = new List<GameObject>();
        foreach (GameObject go in Show.Objects(true))
            if (Show.PathMatches(go, path)) all.Add(go);
        if (all.Count == 1) return all[0];
        if (all.Count == 0) { Fail("no object ends with " + path); return null; }
        // Several matches are narrowed to the active ones; two or more active, or none, is still
        // ambiguous.
        List<GameObject> active = all.FindAll(g => g.activeInHierarchy);
        if (active.Count == 1) return active[0];
        // Transforms stand in for the objects so Show.PathList can print their paths.
        List<Component> ts = all.ConvertAll(g => (Component)g.transform);
        Fail(all.Count + " matches for " + path + ": " + Show.PathList(ts));
        return null;
    }

    static Component FindComponent(GameObject go, string typeName)
    {
        // Both failures print their own reason and return null, so callers just return.
        Type t = Inspector.FindType(typeName);
        if (t == null) { Fail("unknown component " + typeName); return null; }
        Component c = go.GetComponent(t);
        if (c == null) Fail(Show.PathOf(go) + " has no " + typeName);
        return c;
    }

    static void Set(string line, string[] w)
    {
        if (w.Length < 4) { Fail("usage: set PATH Component.field VALUE | set PATH active BOOL"); return; }
        GameObject go = FindOne(w[1]);
        if (go == null) return;
        string value = Rest(line, 3);
        // "active" is a reserved field word: true or false, any case, switches the object on or
        // off.
        if (w[2] == "active")
        {
            bool on;
            if (!bool.TryParse(value, out on)) { Fail("active takes true or false"); return; }
            go.SetActive(on);
            return;
        }
        int dot = w[2].IndexOf('.');
        // Rejects a name with no dot or a leading dot, such as ".field".
        if (dot <= 0) { Fail("say Component.field, e.g. EditorItem.mEItmType"); return; }
        Component c = FindComponent(go, w[2].Substring(0, dot));
        if (c == null) return;
        // Surrounding quotes are removed, so "\"\"" sets an empty string and a quoted value may
        // contain spaces.
        if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\"")) value = value.Substring(1, value.Length - 2);
        // References in the value are resolved under the object's root transform.
        try { Inspector.Set(c, w[2].Substring(dot + 1), value, go.transform.root); }
        catch (Exception e) { Fail("can't set " + w[2] + ": " + Unwrap(e).Message); }
    }

    static Exception Unwrap(Exception e)
    {
        while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
        return e;
    }

    // call PATH Component.method [ARGS]: a public method, arguments parsed to its parameter types (a single
    // string parameter takes the rest of the line); then one frame.
    static void Call(string line, string[] w)
    {
        if (w.Length < 3 || w[2].IndexOf('.') <= 0) { Fail("usage: call PATH Component.method [ARGS]"); return; }
        GameObject go = FindOne(w[1]);
        if (go == null) return;
        int dot = w[2].IndexOf('.');
        Component c = FindComponent(go, w[2].Substring(0, dot));
        // Store listeners are refused before any method is looked up.
        if (c == null || StoreListener(c)) return;
        string name = w[2].Substring(dot + 1);
        string[] argv = new string[w.Length - 3];
        Array.Copy(w, 3, argv, 0, argv.Length);

        MethodInfo chosen = null;
        object[] values = null;
        string lastWhy = "no public method " + name + " on " + c.GetType().Name;
        // Overloads are tried in GetMethods order; the first whose argument count fits and whose
        // every argument parses is taken. If none does, the last reason seen is reported.
        foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
        {
            if (m.Name != name || m.IsGenericMethodDefinition) continue;
            ParameterInfo[] ps = m.GetParameters();
            string[] use = argv;
            // A single string parameter with several words takes the rest of the line: "call X
            // C.Say hello there" passes "hello there".
            if (ps.Length == 1 && ps[0].ParameterType == typeof(string) && argv.Length > 1) use = new[] { Rest(line, 3) };
            if (ps.Length != use.Length) { lastWhy = name + " takes " + ps.Length + " argument(s)"; continue; }
            object[] vals = new object[ps.Length];
            bool ok = true;
            for (int i = 0; i < ps.Length && ok; i++)
            {
                ok = TryParseArg(use[i], ps[i].ParameterType, out vals[i]);
                if (!ok) lastWhy = "can't read '" + use[i] + "' as " + ps[i].ParameterType.Name;
            }
            if (ok) { chosen = m; values = vals; break; }
        }
        if (chosen == null) { Fail(lastWhy); return; }
        object result = null;
        bool threw = false;
        // Static methods are invoked with no target.
        try { result = chosen.Invoke(chosen.IsStatic ? null : c, values); }
        catch (Exception e) { PrintException(e); threw = true; }
        // Void methods print nothing; others print "= " and the result in invariant form, or
        // "null".
        if (!threw && chosen.ReturnType != typeof(void)) Console.Out.WriteLine("= " + (result == null ? "null" : Convert.ToString(result, Inv)));
        // The frame runs whether or not the call threw.
        Engine.Step();
    }

    static bool TryParseArg(string s, Type t, out object v)
    {
        v = null;
        try
        {
            // Numbers pass through double, so "2.9" given to an int becomes 3 by Convert's
            // rounding, and "2.5" becomes 2 because Convert rounds half to even.
            if (t == typeof(string)) v = s;
            else if (t == typeof(bool)) v = bool.Parse(s);
            else if (t.IsEnum) v = Enum.Parse(t, s, true);
            else if (t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(long))
                v = Convert.ChangeType(double.Parse(s, NumberStyles.Float, Inv), t, Inv);
            else if (t == typeof(Vector3) || t == typeof(Vector2))
            {
                // Vectors are written "x,y" or "x,y,z" without spaces; a Vector2 ignores a third
                // part, a missing z is 0, and fewer than two parts throws and is caught as a
                // failed parse.
                string[] p = s.Split(',');
                float x = float.Parse(p[0], Inv), y = float.Parse(p[1], Inv), z = p.Length > 2 ? float.Parse(p[2], Inv) : 0f;
                v = t == typeof(Vector3) ? (object)new Vector3(x, y, z) : new Vector2(x, y);
            }
            else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                // The word "null" passes a null reference; a path FindOne cannot resolve prints
                // its own reason and fails the parse.
                GameObject g = s == "null" ? null : FindOne(s);
                if (g == null) return s == "null";
                // For a component type, the matching object must carry one, or the argument fails.
                v = t == typeof(GameObject) ? (object)g : g.GetComponent(t);
                return v != null;
            }
            else return false;
            return true;
        }
        catch (Exception) { return false; }
    }

    // new PATH [X Y Z]: a new empty object at that local position; missing parents are made too.
    static void New(string[] w)
    {
        Vector3 pos = Vector3.zero;
        float x = 0, y = 0, z = 0;
        // Either the path alone or the path and three numbers; three or four words are rejected.
        if (w.Length < 2 || (w.Length != 2 && w.Length != 5) || (w.Length == 5 && (!TryFloat(w[2], out x) || !TryFloat(w[3], out y) || !TryFloat(w[4], out z))))
        {
            Fail("usage: new PATH [X Y Z]");
            return;
        }
        if (w.Length == 5) pos = new Vector3(x, y, z);
        // Slashes at either end are trimmed before the path is built.
        GameObject go = MakePath(w[1].Trim('/'));
        if (go != null) go.transform.localPosition = pos;
    }

    static GameObject MakePath(string path)
    {
        // "a/b/c" splits into parent "a/b" and the name "c"; the last segment is always created
        // anew, even when an object with that path exists.
        int cut = path.LastIndexOf('/');
        Transform parent = null;
        if (cut > 0)
        {
            string parentPath = path.Substring(0, cut);
            bool exists = false;
            foreach (GameObject g in Show.Objects(true)) if (Show.PathMatches(g, parentPath)) { exists = true; break; }
            // An existing parent, active or not, is resolved with FindOne, so an ambiguous parent
            // fails and creates nothing; a missing one is made by recursion.
            GameObject p = exists ? FindOne(parentPath) : MakePath(parentPath);
            if (p == null) return null;
            parent = p.transform;
        }
        GameObject go = new GameObject(path.Substring(cut + 1));
        // SetParent with false keeps local values, so New's local position applies relative to the
        // parent.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static void Add(string[] w)
    {
        if (w.Length != 3) { Fail("usage: add PATH Component"); return; }
        GameObject go = FindOne(w[1]);
        if (go == null) return;
        Type t = Inspector.FindType(w[2]);
        if (t == null) { Fail("unknown component " + w[2]); return; }
        // SetEditorData may only be added in a session started with --editor.
        if (t == typeof(SetEditorData) && !editorScene) { Fail("SetEditorData is the level editor's tool: start with --editor"); return; }
        // Exceptions raised while adding the component are printed and the session goes on.
        try { go.AddComponent(t); }
        catch (Exception e) { PrintException(e); }
    }

    // ---- away / send -------------------------------------------------------------------------------

    // The app leaves the foreground for S seconds (a share sheet, the home button) and comes back: pause
    // and focus go out, the app is suspended for S seconds (no frames run, only real time passes, as on a
    // phone), pause and focus come back, then one frame runs.
    static void Away(string[] w)
    {
        float s;
        if (w.Length != 2 || !TryFloat(w[1], out s) || s < 0) { Fail("usage: away SECONDS"); return; }
        // Leaving sends pause before focus loss; coming back sends unpause before focus gain.
        Engine.SendApplicationPause(true);
        Engine.SendApplicationFocus(false);
        Engine.Suspend(s);
        Engine.SendApplicationPause(false);
        Engine.SendApplicationFocus(true);
        Engine.Step();
    }

    // In the game only the store calls its listener: a purchase's reward comes from the store alone.
    static bool StoreListener(Component c)
    {
        // Returns true when the component was refused; Call and Send both stop on it.
        if (c is IStoreListener) Fail(c.GetType().Name + " is the store's listener: only the store calls it");
        return c is IStoreListener;
    }

    // send OBJECT METHOD [ARG]: SendMessage as a native plugin calls back (UnitySendMessage), then a frame.
    static void Send(string line, string[] w)
    {
        if (w.Length < 3) { Fail("usage: send OBJECT METHOD [ARG]"); return; }
        // GameObject.Find is tried first; failing that, the first object from Show.Objects(false)
        // whose name matches exactly is used.
        GameObject go = GameObject.Find(w[1]);
        if (go == null)
            foreach (GameObject g in Show.Objects(false))
                if (g.name == w[1]) { go = g; break; }
        if (go == null) { Fail("no active object named " + w[1]); return; }
        foreach (Component c in go.GetComponents<Component>())
            if (Array.Exists(c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == w[2]) && StoreListener(c)) return;
        // An argument is the rest of the line as one string; without one the method gets no
        // argument.
        if (w.Length > 3) go.SendMessage(w[2], Rest(line, 3));
        else go.SendMessage(w[2]);
        // One frame after the message so its effects show.
        Engine.Step();
    }
}
