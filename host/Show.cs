// What the screen shows (the `show` command) and the lookups the commands share: scene objects by path
// suffix, the drag handler under the finger, the screen point of a front cell of the puzzle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Show
{
    static TextWriter Out { get { return Console.Out; } }

    // ---- scene lookups -----------------------------------------------------------------------------

    // Every scene object, depth first in hierarchy order; inactive subtrees only when asked.
    internal static IEnumerable<GameObject> Objects(bool includeInactive)
    {
        Stack<Transform> stack = new Stack<Transform>();
        List<GameObject> roots = new List<GameObject>(Engine.Roots);
        // Roots are pushed last to first, and children likewise below, so pops come out in sibling
        // order. With roots A and B, the whole subtree of A is yielded before B.
        for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
        while (stack.Count > 0)
        {
            Transform t = stack.Pop();
            // Unity's == treats a destroyed object as null, so one destroyed while this walk is
            // paused is skipped. An inactive object is dropped before its children are pushed, so
            // its whole subtree goes with it.
            if (t == null || (!includeInactive && !t.gameObject.activeSelf)) continue;
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
        }
    }

    internal static string PathOf(GameObject go)
    {
        string p = go.name;
        // Names are prepended while walking up the parents, giving "Canvas/Panel/Play". Names are
        // not escaped, so a name holding '/' reads as two levels.
        for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
        return p;
    }

    // The object's path ends with the given '/'-joined names.
    internal static bool PathMatches(GameObject go, string path)
    {
        // With the trim, "/Panel/Play/" works like "Panel/Play". The "/" before the suffix forces
        // whole names: "Play" matches "Canvas/Play" but not "Canvas/Replay". The comparison is
        // case-sensitive.
        path = path.Trim('/');
        string p = PathOf(go);
        return p == path || p.EndsWith("/" + path, StringComparison.Ordinal);
    }

    internal static string PathList(List<Component> cs)
    {
        List<string> names = new List<string>();
        // Only the first six paths are listed. With eight components, six paths are followed by ",
        // ...".
        for (int i = 0; i < cs.Count && i < 6; i++) names.Add(PathOf(cs[i].gameObject));
        return string.Join(", ", names) + (cs.Count > 6 ? ", ..." : "");
    }

    // The drag handler under the finger: the topmost (last in UI order) active one.
    internal static Component DragHandler()
    {
        Component last = null;
        // Every active object is visited in hierarchy order and each match overwrites the last, so
        // the latest in that order wins. The result is null when there is no match.
        foreach (GameObject go in Objects(false))
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                // Only enabled Behaviours count. A component implementing these interfaces that is
                // not a Behaviour is ignored.
                if (b != null && b.enabled && (c is IBeginDragHandler || c is IDragHandler)) last = c;
            }
        return last;
    }

    static Transform RayRoot(string path)
    {
        // GameObject.Find sees only active objects, so an inactive GameRoot gives null.
        // Transform.Find then follows the '/'-separated path relative to it.
        GameObject root = GameObject.Find("GameRoot");
        return root == null ? null : root.transform.Find(path);
    }

    // The puzzle's ray markers by front cell (x from the left, y from the bottom): children "X_Y_1".
    static Dictionary<string, Transform> Cells(Transform parent, out int n)
    {
        Dictionary<string, Transform> cells = new Dictionary<string, Transform>();
        n = 0;
        if (parent == null) return cells;
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            string[] p = t.name.Split('_');
            int x, y;
            // The name must have exactly three '_' parts, with the first two integers. The third
            // part is not checked. Inactive markers are skipped, and a repeated X_Y overwrites the
            // earlier one.
            if (!t.gameObject.activeSelf || p.Length != 3 || !int.TryParse(p[0], out x) || !int.TryParse(p[1], out y)) continue;
            cells[x + "_" + y] = t;
            // n is the largest x or y seen, and the puzzle is taken as n by n. Children 1_1_1 to
            // 3_3_1 give n = 3. No parent or no match leaves n at 0, which callers read as "no
            // puzzle".
            n = Math.Max(n, Math.Max(x, y));
        }
        return cells;
    }

    static bool Cast(Transform marker, float length, out RaycastHit hit)
    {
        // The ray leaves along the marker's own forward axis, up to length units, and reports the
        // first collider hit.
        return Physics.Raycast(marker.position, marker.TransformDirection(Vector3.forward), out hit, length);
    }

    // The screen point of a front cell: where the puzzle's own ray for it meets the front face.
    internal static bool CellScreenPoint(string cell, out Vector3 screen, out string why)
    {
        screen = Vector3.zero;
        why = null;
        string[] p = cell.Split('_');
        int x, y;
        // "X_Y" and "X_Y_Z" are both accepted, and any third part is ignored: "2_3_1" gives x = 2,
        // y = 3.
        if (p.Length < 2 || p.Length > 3 || !int.TryParse(p[0], out x) || !int.TryParse(p[1], out y))
        {
            why = "say a front cell as X_Y, e.g. 1_2 (x from the left, y from the bottom)";
            return false;
        }
        int n;
        Dictionary<string, Transform> cells = Cells(RayRoot("GameRay/GameBegin/tfBegin"), out n);
        if (n == 0) { why = "no puzzle on screen"; return false; }
        Transform marker;
        if (!cells.TryGetValue(x + "_" + y, out marker)) { why = "no front cell " + x + "_" + y + " (the puzzle is " + n + "x" + n + ")"; return false; }
        RaycastHit hit;
        Vector3 point;
        // A ray that hits nothing falls back to the same cell's blank marker, and failing that to
        // the ray marker itself.
        if (Cast(marker, 150f, out hit)) point = hit.point;
        else
        {
            Transform blank = RayRoot("GameRay/GameBegin/tfBlank/" + x + "_" + y + "_1");
            point = blank != null ? blank.position : marker.position;
        }
        if (Camera.main == null) { why = "no main camera"; return false; }
        Vector3 s = Camera.main.WorldToScreenPoint(point);
        // The depth that WorldToScreenPoint returns is dropped, leaving pixel coordinates measured
        // from the bottom left. On success, why stays null.
        screen = new Vector3(s.x, s.y, 0f);
        return true;
    }

    // ---- show --------------------------------------------------------------------------------------

    public static void Print()
    {
        // Sections print in this fixed order. Each one writes nothing when its objects are absent,
        // except that the camera section prints "camera: none".
        PrintCamera();
        PrintUI();
        PrintTurned();
        PrintCubes();
        PrintPuzzle();
        PrintTarget();
        PrintEditorCells();
    }

    static void PrintCamera()
    {
        Camera cam = Camera.main;
        if (cam == null) { Out.WriteLine("camera: none"); return; }
        // All of this goes on one line, such as "camera perspective (switching), glow on, music
        // playing". Glow and music appear only when their components exist.
        StringBuilder sb = new StringBuilder("camera " + (cam.orthographic ? "orthographic" : "perspective"));
        if (ChangeCamera.Instance != null && ChangeCamera.Instance.changing) sb.Append(" (switching)");
        Bloom bloom = cam.GetComponent<Bloom>();
        if (bloom != null) sb.Append(", glow " + (bloom.enabled ? "on" : "off"));
        if (SoundController.instance != null)
        {
            AudioSource music = SoundController.instance.GetComponent<AudioSource>();
            if (music != null) sb.Append(", music " + (music.isPlaying ? "playing" : "off"));
        }
        Out.WriteLine(sb.ToString());
    }

    // Hidden under a CanvasGroup faded out.
    static bool Faded(GameObject go)
    {
        // The object itself and every ancestor are tested. Each CanvasGroup is checked alone;
        // alphas are not multiplied, so two groups at 0.1 each do not count as faded.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if (g != null && g.alpha <= 0.01f) return true;
        }
        return false;
    }

    static void PrintUI()
    {
        foreach (GameObject go in Objects(false))
        {
            Text text = go.GetComponent<Text>();
            Button button = go.GetComponent<Button>();
            Image image = go.GetComponent<Image>();
            InputField input = go.GetComponent<InputField>();
            bool hasText = text != null && text.enabled;
            bool hasButton = button != null && button.enabled;
            bool hasInput = input != null && input.enabled;
            bool hasImage = image != null && image.enabled && image.color.a > 0.01f;
            // Images that are disabled or have alpha at or below 0.01 do not count as visible.
            if (!hasText && !hasButton && !hasInput && !hasImage) continue;
            if (Faded(go)) continue;
            string path = PathOf(go);
            // One object can give an input line, a text line and a button line together. A text
            // component with an empty string prints nothing, but still blocks the image line.
            if (hasInput)
                Out.WriteLine("input " + path + " \"" + input.text + "\"");
            if (hasText && !string.IsNullOrEmpty(text.text))
                Out.WriteLine("text " + path + " \"" + text.text.Replace("\n", "\\n") + "\"" + ColorNote(text.color));
            if (hasButton)
                Out.WriteLine("button " + path + (image != null ? ColorNote(image.color) : "") + (button.interactable ? "" : " (not interactable)"));
            else if (!hasText && !hasInput && hasImage)
                Out.WriteLine("image " + path + ColorNote(image.color) + (image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : ""));
        }
    }

    // UI objects turned on screen (spinning icons, the settings menu), in world angles; children turned
    // with their parent are not repeated.
    static void PrintTurned()
    {
        foreach (GameObject go in Objects(false))
        {
            string path = PathOf(go);
            // Only objects whose root name ends with "Canvas" are shown, such as "Canvas" or
            // "UICanvas".
            if (!path.Split('/')[0].EndsWith("Canvas") || Faded(go)) continue;
            Vector3 e = go.transform.eulerAngles;
            // Angles are rounded before testing, so 359.7 counts as 0 and a barely turned object
            // is treated as unturned.
            if (Angle(e.x) == 0 && Angle(e.y) == 0 && Angle(e.z) == 0) continue;
            Transform parent = go.transform.parent;
            // A child whose world rotation is within 0.5° of its parent's was turned with the
            // parent and is not printed again.
            if (parent != null && Quaternion.Angle(parent.rotation, go.transform.rotation) < 0.5f) continue;
            Out.WriteLine("turned " + path + " (" + Angle(e.x) + ", " + Angle(e.y) + ", " + Angle(e.z) + ")");
        }
    }

    static int Angle(float a)
    {
        // Math.Round rounds halves to even (2.5 gives 2), and % keeps the sign. So -90 becomes
        // 270, and 359.7 becomes 360, which wraps to 0.
        int d = (int)Math.Round(a) % 360;
        return d < 0 ? d + 360 : d;
    }

    // Groups of 3D blocks outside the puzzle and the target (the Home preview, the level previews).
    static void PrintCubes()
    {
        foreach (GameObject go in Objects(false))
        {
            string path = PathOf(go);
            // This is a prefix test on the path, so any root whose name begins with these words is
            // skipped.
            if (path.StartsWith("GameRoot") || path.StartsWith("Pools")) continue;
            int count = 0;
            List<string> colors = new List<string>();
            // Only direct active children that have a MeshRenderer are counted. Deeper blocks are
            // counted when their own parent is visited, and objects with none are skipped.
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject ch = go.transform.GetChild(i).gameObject;
                MeshRenderer r = ch.activeSelf ? ch.GetComponent<MeshRenderer>() : null;
                if (r == null) continue;
                count++;
                // In Unity, Renderer.material gives the renderer its own material instance,
                // creating one on first read.
                string c = ColorName(r.material.color);
                if (!colors.Contains(c)) colors.Add(c);
            }
            if (count == 0) continue;
            // The sort is ordinal, so hex names come before words: "#FF8000 red white".
            colors.Sort(StringComparer.Ordinal);
            Vector3 e = go.transform.eulerAngles;
            string turned = Angle(e.x) == 0 && Angle(e.y) == 0 && Angle(e.z) == 0 ? "" : " turned (" + Angle(e.x) + ", " + Angle(e.y) + ", " + Angle(e.z) + ")";
            Out.WriteLine("cubes " + path + ": " + count + " (" + string.Join(" ", colors) + ")" + turned);
        }
    }

    static string TypeCode(EItemType t)
    {
        // This matches on the enum's name rather than its number. An unlisted name is printed in
        // full.
        switch (t.ToString())
        {
            case "eNoMove": return "N";
            case "eSwapMove": return "S";
            case "eCanMove": return "C";
            case "eSideMove": return "D";
            case "eGravityMove": return "G";
            case "eObliqueMove": return "O";
            default: return t.ToString();
        }
    }

    static object PrivateField(object o, string name)
    {
        if (o == null) return null;
        // The field is looked up by exact name on the runtime type. Private fields declared on a
        // base class are not found. The result is null when the object is null or the field is
        // missing.
        FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        return f == null ? null : f.GetValue(o);
    }

    // The front face of the puzzle read as the game reads it: each ray from GameRay/GameBegin/tfBegin,
    // first thing hit; hint markers (GamePrompt's begin and end marks) marked * and +.
    static void PrintPuzzle()
    {
        int n;
        Dictionary<string, Transform> cells = Cells(RayRoot("GameRay/GameBegin/tfBegin"), out n);
        // With no puzzle, nothing from this section is printed, the hint included.
        if (n == 0) return;

        Dictionary<string, string> marks = new Dictionary<string, string>();
        // The singleton's static field is read by reflection. Null means there is no prompt
        // object, and the hint part is then skipped.
        object prompt = typeof(MivoVik.Singleton<GamePrompt>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        string hintLine = null;
        // true.Equals gives false when the field is missing or is not a bool, instead of failing a
        // cast.
        if (prompt != null && true.Equals(PrivateField(prompt, "IsStartPrompt")) && GameData.Instance.mDicPrompt != null)
        {
            int step = (int)PrivateField(prompt, "currentPrompt");
            string[] s;
            if (GameData.Instance.mDicPrompt.TryGetValue(step, out s))
            {
                // The step is a key of mDicPrompt, and the total is its entry count: "hint step
                // 2/5: ...".
                hintLine = "hint step " + step + "/" + GameData.Instance.mDicPrompt.Count + ": " + string.Join(" ", s);
                GameObject arrow = PrivateField(prompt, "goCurrentPosPrompt") as GameObject;
                if (arrow != null) hintLine += ", arrow " + arrow.name.Replace("Prompt", "");
            }
            GameObject from = PrivateField(prompt, "mBeginPrompt") as GameObject;
            Mark(marks, from, "*");
            // Begin and end marks on the same cell combine into "*+", because Mark appends.
            Mark(marks, PrivateField(prompt, "mEndPrompt") as GameObject, "+");
            // GameRoot takes the move when the finger reaches the object named mEndName.
            string endName = PrivateField(prompt, "mEndName") as string;
            string fromCell = from != null ? FrontCell(from.transform.position) : null;
            string toCell = string.IsNullOrEmpty(endName) ? null : FrontCellOfName(endName);
            // The drag pair is added only when a hint line exists and both cells resolve.
            if (hintLine != null && fromCell != null && toCell != null) hintLine += " (drag " + fromCell + " to " + toCell + ")";
        }

        // The grid is sized n + 1 so that x and y index it directly from 1. Row and column 0 stay
        // null.
        string[,] grid = new string[n + 1, n + 1];
        for (int x = 1; x <= n; x++)
            for (int y = 1; y <= n; y++)
            {
                string key = x + "_" + y, token = ".";
                Transform marker;
                RaycastHit hit;
                if (cells.TryGetValue(key, out marker) && Cast(marker, 150f, out hit))
                {
                    GameObject g = hit.collider.gameObject;
                    GameItem item;
                    // A "." means no marker, no hit, or a hit on a Blank. Otherwise the token is
                    // colour:type of the block hit, such as "red:C", or "?" for an object
                    // mDicGoGameItem does not know.
                    if (g.tag == "Blank") token = ".";
                    else if (GameData.Instance.mDicGoGameItem != null && GameData.Instance.mDicGoGameItem.TryGetValue(g, out item) && item != null)
                        token = item.mColor + ":" + TypeCode(item.mEItemType);
                    else token = "?";
                }
                string mark;
                // Marks are appended to the token, so "red:C*" is the hint's start block.
                if (marks.TryGetValue(key, out mark)) token += mark;
                grid[x, y] = token;
            }
        Vector3 low, high;
        string why, at = "";
        // Both corners must resolve for the screen positions to be added. The reason for a failure
        // is discarded here.
        if (CellScreenPoint("1_1", out low, out why) && CellScreenPoint(n + "_" + n, out high, out why))
            at = ", cell 1_1 at screen (" + (int)Math.Round(low.x) + ", " + (int)Math.Round(low.y) + "), " + n + "_" + n + " at (" + (int)Math.Round(high.x) + ", " + (int)Math.Round(high.y) + ")";
        Out.WriteLine("puzzle " + n + "x" + n + " front" + at + (SeeThrough() ? ", see-through" : "") + " (colour:type; N no-move, S swap, C can-move, D side-move, G gravity, O oblique; * hint from, + hint to):");
        PrintGrid(grid, n);
        if (hintLine != null) Out.WriteLine(hintLine);
    }

    // The puzzle's blocks drawn see-through: ItemFeatures.onChangeBeginShader turned depth writes off (_ZWrite 0).
    static bool SeeThrough()
    {
        if (GameData.Instance.mBeginMaterial == null || GameData.Instance.mBeginMaterial.Count == 0) return false;
        // Only the first start material is checked. Its private "floats" table is read by
        // reflection, and the result is false when the table or _ZWrite is missing.
        Dictionary<string, float> floats = PrivateField(GameData.Instance.mBeginMaterial[0], "floats") as Dictionary<string, float>;
        float z;
        return floats != null && floats.TryGetValue("_ZWrite", out z) && z == 0f;
    }

    // The front cell (x_y) of the blank marker nearest to a world point, within half a cell.
    static string FrontCell(Vector3 world)
    {
        int n;
        Transform blanks = RayRoot("GameRay/GameBegin/tfBlank");
        Dictionary<string, Transform> cells = Cells(blanks, out n);
        if (n == 0) return null;
        string best = null;
        float bestD = float.MaxValue;
        foreach (KeyValuePair<string, Transform> kv in cells)
        {
            // The distance is straight-line to each active blank marker. Because the test is
            // strict, a tie keeps the first one found.
            float d = (kv.Value.position - world).magnitude;
            if (d < bestD) { bestD = d; best = kv.Key; }
        }
        // Half a cell is taken as half of tfBlank's own local x scale: a scale of 2 accepts points
        // within 1 unit.
        return bestD < Mathf.Abs(blanks.localScale.x) * 0.5f ? best : null;
    }

    // The front cell of a blank marker or a block known by its name.
    static string FrontCellOfName(string name)
    {
        Transform blank = RayRoot("GameRay/GameBegin/tfBlank/" + name);
        // An active blank marker with this name is tried first. Otherwise the first block in
        // mDicGoGameItem with that name is used. Either position must still fall within half a
        // cell of a front blank.
        if (blank != null && blank.gameObject.activeSelf) return FrontCell(blank.position);
        if (GameData.Instance.mDicGoGameItem != null)
            foreach (GameObject g in GameData.Instance.mDicGoGameItem.Keys)
                if (g != null && g.name == name) return FrontCell(g.transform.position);
        return null;
    }

    // A hint marker sits on the front cell whose blank marker it is nearest to, within half a cell.
    static void Mark(Dictionary<string, string> marks, GameObject marker, string sign)
    {
        if (marker == null) return;
        string cell = FrontCell(marker.transform.position);
        // When the marker is null or no cell is close enough, nothing is marked.
        if (cell != null) marks[cell] = marks.ContainsKey(cell) ? marks[cell] + sign : sign;
    }

    static void PrintTarget()
    {
        int n;
        Dictionary<string, Transform> cells = Cells(RayRoot("GameRay/GameResult"), out n);
        if (n == 0) return;
        string[,] grid = new string[n + 1, n + 1];
        for (int x = 1; x <= n; x++)
            for (int y = 1; y <= n; y++)
            {
                string token = ".";
                Transform marker;
                RaycastHit hit;
                GameItem item;
                // Target cells use 100-unit rays and accept only hits tagged Result. The item is
                // found by the hit object's name, not by the object as in the puzzle, and only its
                // colour is shown.
                if (cells.TryGetValue(x + "_" + y, out marker) && Cast(marker, 100f, out hit) && hit.collider.gameObject.tag == "Result"
                    && GameData.Instance.mDicResultGameItem != null && GameData.Instance.mDicResultGameItem.TryGetValue(hit.collider.gameObject.name, out item) && item != null)
                    token = item.mColor;
                grid[x, y] = token;
            }
        Out.WriteLine("target " + n + "x" + n + " front (colour):");
        PrintGrid(grid, n);
    }

    // The editor's cells before the start is saved: one grid per layer, front (z=1) first.
    static void PrintEditorCells()
    {
        // This path is taken under GameRoot.
        Transform begin = RayRoot("GameBegin/begin");
        if (begin == null) return;
        Dictionary<string, EditorItem> items = new Dictionary<string, EditorItem>();
        int n = 0;
        for (int i = 0; i < begin.childCount; i++)
        {
            EditorItem e = begin.GetChild(i).GetComponent<EditorItem>();
            if (e == null) continue;
            items[e.name] = e;
            // Every integer part of every name raises n, so "3_2_4" makes n = 4. n is then used
            // both as the grid size and as the number of layers.
            foreach (string part in e.name.Split('_')) { int v; if (int.TryParse(part, out v)) n = Math.Max(n, v); }
        }
        // A begin object without EditorItem children prints nothing.
        if (items.Count == 0) return;
        for (int z = 1; z <= n; z++)
        {
            string[,] grid = new string[n + 1, n + 1];
            for (int x = 1; x <= n; x++)
                for (int y = 1; y <= n; y++)
                {
                    EditorItem e;
                    string token = "-";
                    // A missing or inactive cell shows "-". A cell without a colorItem shows "?"
                    // for its colour.
                    if (items.TryGetValue(x + "_" + y + "_" + z, out e) && e.gameObject.activeSelf)
                        token = (e.colorItem != null ? e.colorItem.key : "?") + ":" + TypeCode(e.mEItmType);
                    grid[x, y] = token;
                }
            Out.WriteLine("editor cells z=" + z + (z == 1 ? " (front)" : "") + " (colour:type, - inactive):");
            PrintGrid(grid, n);
        }
    }

    // Rows top (y=n) to bottom (y=1), columns x=1..n from the left.
    static void PrintGrid(string[,] grid, int n)
    {
        int w = 1;
        // Every column takes the width of the longest token anywhere, at least 1, so columns line
        // up. Every cell from 1 to n must be non-null, and all callers fill them.
        foreach (string s in grid) if (s != null) w = Math.Max(w, s.Length);
        for (int y = n; y >= 1; y--)
        {
            // The row label "  NN |" is six characters, which matches the six spaces before the
            // footer's column numbers.
            StringBuilder sb = new StringBuilder("  " + y.ToString().PadLeft(2) + " |");
            for (int x = 1; x <= n; x++) sb.Append(' ').Append(grid[x, y].PadRight(w));
            // TrimEnd removes the padding after the last column.
            Out.WriteLine(sb.ToString().TrimEnd());
        }
        StringBuilder foot = new StringBuilder("      ");
        for (int x = 1; x <= n; x++) foot.Append(' ').Append(x.ToString().PadRight(w));
        Out.WriteLine(foot.ToString().TrimEnd());
    }

    /// <summary>
    /// The yellow entry has the same value as Unity's Color.yellow.
    /// </summary>
    static readonly KeyValuePair<string, Color>[] Named =
    {
        new KeyValuePair<string, Color>("white", new Color(1f, 1f, 1f, 1f)),
        new KeyValuePair<string, Color>("black", new Color(0f, 0f, 0f, 1f)),
        new KeyValuePair<string, Color>("red", new Color(1f, 0f, 0f, 1f)),
        new KeyValuePair<string, Color>("green", new Color(0f, 1f, 0f, 1f)),
        new KeyValuePair<string, Color>("blue", new Color(0f, 0f, 1f, 1f)),
        new KeyValuePair<string, Color>("yellow", new Color(1f, 0.92f, 0.016f, 1f)),
        new KeyValuePair<string, Color>("cyan", new Color(0f, 1f, 1f, 1f)),
        new KeyValuePair<string, Color>("magenta", new Color(1f, 0f, 1f, 1f)),
        new KeyValuePair<string, Color>("gray", new Color(0.5f, 0.5f, 0.5f, 1f)),
    };

    static string ColorName(Color c)
    {
        foreach (KeyValuePair<string, Color> kv in Named)
            if (Mathf.Abs(kv.Value.r - c.r) < 0.01f && Mathf.Abs(kv.Value.g - c.g) < 0.01f && Mathf.Abs(kv.Value.b - c.b) < 0.01f && Mathf.Abs(kv.Value.a - c.a) < 0.01f)
                return kv.Key;
        // Each channel is clamped and scaled to 255 with half-to-even rounding. (1, 0.5, 0, 1)
        // gives 127.5, which rounds to 128, so the result is "#FF8000".
        Func<float, string> hex = v => ((int)Math.Round(Mathf.Clamp01(v) * 255f)).ToString("X2");
        // Alpha is appended only below 0.995: the same colour at alpha 0.5 gives "#FF800080".
        return "#" + hex(c.r) + hex(c.g) + hex(c.b) + (c.a < 0.995f ? hex(c.a) : "");
    }

    // Nothing for white (the default), else the colour in brackets.
    static string ColorNote(Color c)
    {
        string name = ColorName(c);
        return name == "white" ? "" : " [" + name + "]";
    }
}
