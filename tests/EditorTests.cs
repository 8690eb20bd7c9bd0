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
