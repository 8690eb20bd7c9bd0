// The level editor and its tools (jobs 15-20): a level made in the editor, written, added to the data and
// won by its own hints; SetEditorData, GameColor, EiditorItem, CubeRound, TimeManager, the pools and EventCenter.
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

    // Job 15. A designer makes a 3x3x3 level (red no-move 1_1_1, green no-move 1_1_3, blue can-move 2_1_1),
    // records a move and a turn, and saves it; the editor writes it to Data/LEVELDATA under the working
    // folder. Added to a copy of the level data (level 16), it is played from the editor and won by its hints.
    [Fact]
    public void EditorMakesALevelThatIsWonByItsOwnHints()
    {
        string dir = Path.Combine(Path.GetTempPath(), "cube-editor-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Data"));
        string cwd = Directory.GetCurrentDirectory(), root = Resources.Root;
        try
        {
            Directory.SetCurrentDirectory(dir);
            string script = "wait 1\nclick btn-BeginEditor\n";
            for (int x = 1; x <= 3; x++)
                for (int y = 1; y <= 3; y++)
                    for (int z = 1; z <= 3; z++)
                    {
                        string c = x + "_" + y + "_" + z;
                        if (c != "1_1_1" && c != "2_1_1" && c != "1_1_3") script += "set begin/" + c + " active false\n";
                    }
            script += "set begin/1_1_1 EiditorItem.mColor eRed\nset begin/1_1_1 EiditorItem.IsSaveColor true\n"
                + "set begin/2_1_1 EiditorItem.mEItmType eCanMove\nset begin/2_1_1 EiditorItem.mColor eBlue\nset begin/2_1_1 EiditorItem.IsSaveColor true\n"
                + "set begin/1_1_3 EiditorItem.mColor eGreen\nset begin/1_1_3 EiditorItem.IsSaveColor true\nwait 0.1\nshow\n"
                + "click btn-SaveBegin\nwait 1\nmove 2_1 3_1\nwait 1\ndrag 540 300 900 300\nwait 1\nshow\n"
                + "click btn-SaveEnd\nclick btn-SaveLast\nwait 0.5\n";
            string made = HostSession.Play(script, null, "--editor");
            Assert.Contains("   1 | 1:N 4:C -", made);                       // the front layer as set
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
        Assert.Equal("1=R10", record(new[] { -10, -10, -10 }));
        Assert.Equal("", record(new[] { -1, -1, -1, -1 }));
        Assert.Equal("1=R-1", record(new[] { 1, 10, -10, 1, 1 }));
        Assert.Equal("1=R1|2=R10|3=R-1", record(new[] { 1, 10, -1 }));
        Assert.Equal("1=R1|2=C1_1_1-2_1_1+2_1_1|3=R-1", record(new[] { 1, 99, -1 }));
        Assert.Equal("1=R1|2=C1_1_1-2_1_1+2_1_1|3=R1|4=R1", record(new[] { 1, 99, 1, 1 }));
        Assert.Equal("1=R2|2=R2", record(new[] { 2, 2, 1, -1 }));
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
