// The level editor and its tools: a level made in the editor, written, added to the data and
// won by its own hints; SetEditorData, GameColor, EditorItem, CubeRound, TimeManager, the pools and EventCenter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EditorTests
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    static void SetField(object o, string name, object v) { o.GetType().GetField(name, Any).SetValue(o, v); }
    static object Invoke(object o, string name, params object[] a) { return o.GetType().GetMethod(name, Any).Invoke(o, a); }

    static readonly string Record = "1_1_1=0#1|1_1_3=0#3|2_1_1=2#4^3_1_1=0#1|1_1_1=0#3|3_1_3=2#4^1=C,2_1_1-3_1_1+3_1_1|2=R,1^1-1,3@";

    // A designer makes a 3x3x3 level (red no-move 1_1_1, green no-move 1_1_3, blue can-move 2_1_1),
    // records a move and a turn, and saves it; the editor writes it to Data/LEVELDATA under the empty working
    // folder. Added to a copy of the level data (level 16), it is played from the editor and won by its hints.
    [Fact]
    public void EditorMakesALevelThatIsWonByItsOwnHints()
    {
        string dir = Path.Combine(Path.GetTempPath(), "cube-editor-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string cwd = Directory.GetCurrentDirectory(), root = Resources.Root;
        try
        {
            Directory.SetCurrentDirectory(dir);
            string script = "wait 1\nclick btn-BeginEditor\n";
            for (int i = 0; i < 27; i++)
            {
                string c = (i / 9 + 1) + "_" + (i / 3 % 3 + 1) + "_" + (i % 3 + 1);
                if (c != "1_1_1" && c != "2_1_1" && c != "1_1_3") script += "set begin/" + c + " active false\n";
            }
            script += "set begin/1_1_1 EditorItem.mColor eRed\nset begin/1_1_1 EditorItem.IsSaveColor true\n"
                + "set begin/2_1_1 EditorItem.mEItmType eCanMove\nset begin/2_1_1 EditorItem.mColor eBlue\nset begin/2_1_1 EditorItem.IsSaveColor true\n"
                + "set begin/1_1_3 EditorItem.mColor eGreen\nset begin/1_1_3 EditorItem.IsSaveColor true\nwait 0.1\n"
                + "click btn-SaveBegin\nwait 1\nmove 2_1 3_1\nwait 1\ndrag 540 300 900 300\nwait 1\nshow\n"
                + "click btn-SaveEnd\nclick btn-SaveLast\nwait 0.5\n";
            string made = HostSession.Play(script, null, "--editor");
            Assert.Contains("   1 | 3:N .   1:N", HostSession.After(made, "drag")); // moved, then turned right
            Assert.Contains("[log] " + Record, made);
            Assert.Equal(Record + Environment.NewLine, File.ReadAllText(Path.Combine(dir, "Data", "LEVELDATA")));

            // The designer adds the record to the level data: a copy of the built Resources.
            string data = Path.Combine(dir, "Resources");
            foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(data, Path.GetRelativePath(root, f));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            File.AppendAllText(Path.Combine(data, "Data", "LEVELDATA.txt"), File.ReadAllText(Path.Combine(dir, "Data", "LEVELDATA")));
            Resources.Root = data;
            string played = HostSession.Play("wait 1\nclick btn-BeginEditor\nclick btn-SaveBegin\nclick btn-PlayLevel\nwait 5\n"
                + "click btn-prompt\nwait 3\nshow\nmove 2_1 3_1\nwait 1\nshow\ndrag 540 300 900 300\nwait 5\nshow\n", null, "--editor");
            Assert.Contains("hint step 1/2: C 2_1_1-3_1_1+3_1_1 (drag 2_1 to 3_1)", HostSession.After(played, "click btn-prompt"));
            Assert.Contains("hint step 2/2: R 1", HostSession.After(played, "move 2_1 3_1"));
            string won = HostSession.After(played, "drag");
            Assert.Contains("完成关卡16", won);
            Assert.Contains("WinPanel/btn-Next", won);

            // Saving over an existing slot rewrites the file from the level table, every record ended by '@'.
            Invoke(LevelEditor.Instance, "SaveLineData", "new@", 2);
            string[] lines = File.ReadAllLines(Path.Combine(dir, "Data", "LEVELDATA"));
            Assert.Equal(16, lines.Length);
            Assert.Equal("new@", lines[1]);
            Assert.Equal(Record, lines[15]);
            Assert.All(lines, l => Assert.EndsWith("@", l));
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            Resources.Root = root;
            Directory.Delete(dir, true);
        }
    }

    // SetPromptR's merging: 0 is dropped; neighbouring turns of one size merge (opposites cancel, three in a
    // row fold into one the other way); turns of another size, a C step between, or a 2 stop the merging.
    [Fact]
    public void SetPromptRMergesTurns()
    {
        Engine.Reset();
        LevelEditor editor = new GameObject("editor").AddComponent<LevelEditor>();
        Func<int[], string> record = codes =>
        {
            Dictionary<int, string[]> hints = new Dictionary<int, string[]>();
            SetField(editor, "dicPrompt", hints);
            SetField(editor, "num", 1);
            foreach (int c in codes)
                if (c == 99) { editor.mBeginName = "1_1_1"; editor.mEndName = "2_1_1"; editor.SetPromptC("2_1_1"); }
                else editor.SetPromptR(c);
            List<string> s = new List<string>();
            foreach (KeyValuePair<int, string[]> h in hints) s.Add(h.Key + "=" + h.Value[0] + h.Value[1]);
            // The next step goes on after the last one.
            editor.SetPromptC("3_1_1");
            Assert.True(hints.ContainsKey(s.Count + 1));
            return string.Join("|", s);
        };
        Assert.Equal("1=R1", record(new[] { 0, 1, 0 }));
        Assert.Equal("", record(new[] { 10, -10 }));
        Assert.Equal("1=R1|2=R1", record(new[] { 1, 1 }));
        Assert.Equal("1=R-1", record(new[] { 1, 1, 1 }));
        Assert.Equal("1=R-1", record(new[] { 1, 10, -10, 1, 1 }));
        Assert.Equal("1=R1|2=R10|3=R-1", record(new[] { 1, 10, -1 }));
        Assert.Equal("1=R1|2=C1_1_1-2_1_1+2_1_1|3=R-1", record(new[] { 1, 99, -1 }));
        Assert.Equal("1=R1|2=C1_1_1-2_1_1+2_1_1|3=R1|4=R1", record(new[] { 1, 99, 1, 1 }));
        Assert.Equal("1=R2|2=R2", record(new[] { 2, 2, 1, -1 }));
    }

    // SetEditorData's switches, GameColor's key and EditorItem's apply, set as in the Inspector.
    [Fact]
    public void EditorToolsRunFromSet()
    {
        string prefs = HostSession.NewPrefs();
        string output = HostSession.Play("wait 1\nset SetEditorData SetEditorData.IsOpenLevel true\nwait 0.1\n"
            + "set SetEditorData SetEditorData.IsEXMainGame true\nwait 2\nclick btn-begin\nwait 2\nshow\n"
            + "click btn-back\nset SetEditorData SetEditorData.isCearData true\nwait 0.1\nclick btn-begin\nwait 2\nshow\n"
            + "set SetEditorData SetEditorData.IsRemoveAllAds true\nset SetEditorData SetEditorData.mPOS 1.26,-0.04,2.71\n"
            + "set SetEditorData SetEditorData.IsPos true\nset SetEditorData SetEditorData.IsShowmater true\n"
            + "set GameColor GameColor.eItemColor eRed\nset GameColor GameColor.IsOpen true\nwait 0.1\nclick btn-BeginEditor\n"
            + "set begin/1_1_1 EditorItem.mEItmType eSideMove\nset begin/1_1_1 EditorItem.mColor eYellow\n"
            + "set begin/1_1_1 EditorItem.IsSaveColor true\nwait 0.1\nshow\n", prefs, "--editor");
        int from = output.IndexOf("> click btn-begin");
        string opened = output.Substring(from, output.IndexOf("> click btn-back") - from);
        Assert.Contains("Content/2/nun \"3/3\"", opened);               // all levels open
        Assert.DoesNotContain("Content/2/lock", opened);
        string cleared = HostSession.After(output, "click btn-begin");
        Assert.Contains("Content/1/nun \"1/12\"", cleared);            // data cleared: only level 1
        Assert.Contains("Content/2/lock", cleared);
        Assert.Contains("   1 | 2:D 0:N 0:N", HostSession.After(output, "click btn-BeginEditor")); // yellow side-move
        string saved = File.ReadAllText(prefs);
        Assert.Contains("ADS\t1", saved);
        Assert.Contains("ALLADS\t1", saved);

        SetEditorData tools = (SetEditorData)UnityEngine.Object.FindObjectOfType(typeof(SetEditorData));
        Assert.Equal("(1.3, 0.0, 2.7)", tools.mPOS.ToString());
        Assert.Same(GameData.Instance.mBeginMaterial, tools.materials);
        Assert.Equal("1000,433,433,1000", GameColor.Instance.mColorItem.key);
        MeshRenderer cell = GameObject.Find("GameRoot/GameBegin/begin/1_1_1").GetComponent<MeshRenderer>();
        Assert.NotNull(cell.material.mainTexture);
    }

    // A cube made from the host with a Go-orign child holding the 12 edge middles rolls over the
    // nearest edge below it: right, (left ignored while rolling), up, up, left, down.
    [Fact]
    public void CubeRoundRollsAQuarterTurnEachWay()
    {
        string script = "new Roller 0 0.5 0\nnew Roller/body\nadd Roller/body MeshRenderer\nnew Roller/Go-orign\n";
        string[] pivots = { "0 -0.5 -0.5", "0 -0.5 0.5", "0 0.5 -0.5", "0 0.5 0.5", "-0.5 0 -0.5", "-0.5 0 0.5",
            "0.5 0 -0.5", "0.5 0 0.5", "-0.5 -0.5 0", "-0.5 0.5 0", "0.5 -0.5 0", "0.5 0.5 0" };
        for (int i = 0; i < pivots.Length; i++) script += "new Roller/Go-orign/" + (i + 1) + " " + pivots[i] + "\n";
        script += "add Roller CubeRound\nset Roller CubeRound.mRootCube Roller\nwait 0.1\n"
            + "call Roller CubeRound.btnRight\ncall Roller CubeRound.btnLeft\nwait 1.2\nshow\n"
            + "call Roller CubeRound.btnUp\nwait 1.2\ncall Roller CubeRound.btnUp\nwait 1.2\nshow\n"
            + "call Roller CubeRound.btnLeft\nwait 1.2\ncall Roller CubeRound.btnDown\nwait 1.2\nshow\n";
        string output = HostSession.Play(script);
        Assert.Contains("cubes Roller: 1 (white) turned (0, 0, 270)", HostSession.After(output, "call Roller CubeRound.btnRight"));
        Assert.Contains("cubes Roller: 1 (white) turned (0, 180, 90)", HostSession.After(output, "call Roller CubeRound.btnUp"));
        Assert.Contains("cubes Roller: 1 (white) turned (90, 180, 0)", HostSession.After(output, "call Roller CubeRound.btnDown"));
        Assert.Equal("(0.0, 0.5, 1.0)", GameObject.Find("Roller").transform.position.ToString());
    }

    // TimeManager counts each second from 00:00 and prints hours once there are any; OnEndTime stops it.
    [Fact]
    public void TimeManagerCountsAndPrints()
    {
        string output = HostSession.Play("new Timer\nadd Timer TimeManager\ncall Timer TimeManager.InitTiming\n"
            + "call Timer TimeManager.OnBeginTime\nwait 2.5\nset Timer TimeManager.second 3723\nwait 1\n"
            + "call Timer TimeManager.OnEndTime\ncall Timer TimeManager.InitTiming\ncall Timer TimeManager.OnBeginTime\nwait 2.5\n"
            + "call Timer TimeManager.OnEndTime\nwait 3\n");
        Assert.Contains("[log] 00:00", HostSession.After(output, "call Timer TimeManager.OnBeginTime"));
        Assert.Contains("[log] 00:01\n[log] 00:02\n> set", output.Replace("\r", ""));
        Assert.Contains("[log] 01:02:04", output);
        // begun again at once: one count, not the stopped one beside it
        Assert.Contains("[log] 00:02", HostSession.After(output, "call Timer TimeManager.OnBeginTime"));
        Assert.DoesNotContain("[log] 00:03", output);
        Assert.DoesNotContain("[log]", HostSession.After(output, "call Timer TimeManager.OnEndTime"));
    }

    // Named pools give copies up to their limit, take them back inactive and give them again; typed
    // pools call their hooks and report an object released twice.
    [Fact]
    public void PoolsGiveTakeAndLimit()
    {
        HostSession.Play("wait 0.1\n");
        StringWriter log = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(log);
        try
        {
            GameObject prefab = new GameObject("shot");
            PoolManager.Instance.CreatePool("shots", 1, 2, prefab);
            GameObject a = PoolManager.Instance.Get("shots"), b = PoolManager.Instance.Get("shots");
            Assert.True(a != null && b != null && a != b && a.activeSelf);
            Assert.Null(PoolManager.Instance.Get("shots"));                  // past the limit of 2
            PoolManager.Instance.Release("shots", a);
            Assert.False(a.activeSelf);
            Assert.Equal("Pools", a.transform.parent.name);
            Assert.Same(a, PoolManager.Instance.Get("shots"));
            Assert.Null(PoolManager.Instance.Get("nothing"));

            List<string> hooks = new List<string>();
            PoolManager.Instance.CreatePool<System.Text.StringBuilder>(x => hooks.Add("get " + x), x => hooks.Add("release " + x));
            System.Text.StringBuilder sb = new System.Text.StringBuilder("s");
            PoolManager.Instance.Release(sb);
            PoolManager.Instance.Release(sb);
            Assert.Same(sb, PoolManager.Instance.Get<System.Text.StringBuilder>());
            Assert.Equal(new[] { "release s", "release s", "get s" }, hooks);
            Assert.Null(PoolManager.Instance.Get<Uri>());
        }
        finally { Console.SetOut(old); }
        string printed = log.ToString();
        Assert.Contains("[warning] 池中没有可用的对象.: shots", printed);
        Assert.Contains("[error] 指定了无效的池名称: nothing", printed);
        Assert.Contains("[error] 试图销毁已经释放到池中的对象.", printed);
    }

    // EventCenter: typed listeners and broadcasts, mismatched signatures refused, removal, and Cleanup
    // keeping only the permanent events.
    [Fact]
    public void EventCenterChecksSignaturesAndCleansUp()
    {
        Scene.ResetGameStatics();
        string got = "";
        Callback<int> onInt = n => got += "int" + n + " ";
        Callback first = () => got += "a ", second = () => got += "b ";
        Ec("AddListener", new[] { typeof(int) }, EGameEvent.eUI_InitMainGame, onInt);
        Ec("Broadcast", new[] { typeof(int) }, EGameEvent.eUI_InitMainGame, 3);
        Ec("AddListener", new Type[0], EGameEvent.eUI_LoginShow, first);
        Ec("AddListener", new Type[0], EGameEvent.eUI_LoginShow, second);
        Ec("Broadcast", new Type[0], EGameEvent.eUI_LoginShow);
        Ec("Broadcast", new Type[0], EGameEvent.eUI_LoginHide);                 // no listener: nothing
        Assert.Equal("int3 a b ", got);

        Func<Action, string> fails = a => Assert.ThrowsAny<Exception>(a).GetType().Name;
        Assert.Equal("ListenerException", fails(() => Ec("AddListener", new Type[0], EGameEvent.eUI_InitMainGame, first)));
        Assert.Equal("BroadcastException", fails(() => Ec("Broadcast", new Type[0], EGameEvent.eUI_InitMainGame)));
        Assert.Equal("BroadcastException", fails(() => Ec("Broadcast", new[] { typeof(string) }, EGameEvent.eUI_InitMainGame, "x")));
        Assert.Equal("ListenerException", fails(() => Ec("RemoveListener", new Type[0], EGameEvent.eUI_InitMainGame, first)));
        Assert.Equal("ListenerException", fails(() => Ec("RemoveListener", new Type[0], EGameEvent.eUI_LoginHide, first)));

        IDictionary<EGameEvent, Delegate> table = (IDictionary<EGameEvent, Delegate>)EventCenterType.GetField("mEventTable").GetValue(null);
        Ec("RemoveListener", new[] { typeof(int) }, EGameEvent.eUI_InitMainGame, onInt);
        Assert.False(table.ContainsKey(EGameEvent.eUI_InitMainGame));           // the last one gone: the event too
        Ec("AddListener", new[] { typeof(int) }, EGameEvent.eUI_InitMainGame, onInt);
        Ec("MarkAsPermanent", new Type[0], EGameEvent.eUI_LoginShow);
        Ec("Cleanup", new Type[0]);
        Assert.Equal(new[] { EGameEvent.eUI_LoginShow }, new List<EGameEvent>(table.Keys));
        got = "";
        Ec("Broadcast", new Type[0], EGameEvent.eUI_LoginShow);
        Ec("Broadcast", new[] { typeof(int) }, EGameEvent.eUI_InitMainGame, 4);
        Assert.Equal("a b ", got);
    }

    static readonly Type EventCenterType = typeof(GameRoot).Assembly.GetType("EventCenter");

    // EventCenter is internal to the game: its static methods by name, generic arity and argument count.
    static void Ec(string name, Type[] generic, params object[] args)
    {
        foreach (MethodInfo m in EventCenterType.GetMethods(BindingFlags.Public | BindingFlags.Static))
        {
            if (m.Name != name || m.GetParameters().Length != args.Length || m.GetGenericArguments().Length != generic.Length) continue;
            try { (generic.Length > 0 ? m.MakeGenericMethod(generic) : m).Invoke(null, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
            return;
        }
        throw new MissingMethodException(name);
    }

    // KeepPos: (front at press, top at press, front at release) -> the turn. The face that ends at the front
    // tells the turn: the left face = drag right (1), the right face = -1, the bottom = drag up (10), the top =
    // -10, the same face 0, the back 2. Checked for every front/top pair against the geometry of the keep faces.
    [Fact]
    public void KeepPosDirectionTableMatchesTheCubeFaces()
    {
        Engine.Reset();
        Dictionary<int, Vector3> face = new Dictionary<int, Vector3> {
            { 1, Vector3.back }, { 3, Vector3.forward }, { 2, Vector3.right }, { 4, Vector3.left }, { 5, Vector3.up }, { 6, Vector3.down } };
        KeepPos keep = new GameObject("keep").AddComponent<KeepPos>();
        List<string> wrong = new List<string>();
        foreach (int f in face.Keys)
            foreach (int u in face.Keys)
                foreach (int e in face.Keys)
                {
                    Vector3 a = face[f], b = face[u];
                    bool square = a != b && a != -b;
                    Vector3 right = new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
                    int expected = !square ? 99 : e == f ? 0 : face[e] == -face[f] ? 2 : e == u ? -10 : face[e] == -face[u] ? 10
                        : face[e] == right ? -1 : 1;
                    keep.moveDirection = 99;
                    SetField(keep, "mBegin", f);
                    SetField(keep, "mUpBegin", u);
                    SetField(keep, "mEnd", e);
                    Invoke(keep, "GetResultNum");
                    if (keep.moveDirection != expected) wrong.Add(f + "," + u + "," + e + " -> " + keep.moveDirection + " not " + expected);
                }
        Assert.Empty(wrong);
    }
}
