// The scene Unity would load (ENGINE.md, "The scene the host builds"): objects, their scripts and their
// Inspector fields. Each root is built inactive, wired, then activated, so Awake sees wired fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scene
{
    // A fresh process in Unity starts with fresh statics; tests run several games in one process, so the
    // game's static fields are set back to what their initializers made: singletons null, tables (the
    // EventCenter's, the loaded-window cache, a lock object) new and empty. (.NET runs a type
    // initializer only once, so it can't simply be run again.)
    public static void ResetGameStatics()
    {
        Assembly game = typeof(GameRoot).Assembly;
        List<Type> types = new List<Type>();
        foreach (Type t in game.GetTypes())
        {
            if (t.IsGenericTypeDefinition || t.IsInterface || t.IsEnum) continue;
            types.Add(t);
            for (Type b = t.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && b.Assembly == game && !types.Contains(b)) types.Add(b);
        }
        const BindingFlags F = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (Type t in types)
            foreach (FieldInfo f in t.GetFields(F))
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                object fresh = null;
                if (f.FieldType.IsValueType) fresh = Activator.CreateInstance(f.FieldType);
                else
                {
                    object v = f.GetValue(null);
                    Type rt = v == null ? null : v.GetType();
                    if (rt != null && rt.Namespace != null && rt.Namespace.StartsWith("System") && rt.GetConstructor(Type.EmptyTypes) != null)
                        fresh = Activator.CreateInstance(rt);
                }
                f.SetValue(null, fresh);
            }
    }

    static GameObject Obj(string name, Transform parent, Vector3 localPos, params Type[] comps)
    {
        GameObject go = new GameObject(name, comps);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = localPos;
        return go;
    }

    static GameObject Obj(string name, Transform parent, params Type[] comps) { return Obj(name, parent, Vector3.zero, comps); }

    // An inactive root to build under; SetActive(true) later wakes it.
    static GameObject Root(string name, params Type[] comps)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in comps) go.AddComponent(t);
        return go;
    }

    // The Inspector's part: a field of a script, from text (references as @path under context).
    static void Wire(Component c, string field, string value, GameObject context)
    {
        Inspector.Set(c, field, value, context.transform);
    }

    static BoxCollider Box(GameObject go, Vector3 size)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.size = size;
        return b;
    }

    static MeshRenderer Renderer(GameObject go, Color color)
    {
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        Material m = new Material(Shader.Find("Standard"));
        m.color = color;
        r.material = m;
        return r;
    }

    // A [Serializable] ColorItem as the Inspector holds it (Unity makes it without its constructor).
    static ColorItem SerializedColorItem(string key, Color color)
    {
        ColorItem ci = (ColorItem)RuntimeHelpers.GetUninitializedObject(typeof(ColorItem));
        ci.key = key;
        ci.color = color;
        return ci;
    }

    static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
    }

    public static void Build(bool editor)
    {
        // Prefab-like templates the scene refers to (a sound voice, the editor's cell): kept under an
        // inactive holder so they neither run nor get hit; copies made from them are active.
        GameObject prefabs = Root("Prefabs");
        GameObject voice = Obj("goSound", prefabs.transform, typeof(AudioSource));

        // Main Camera
        GameObject cam = Root("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cam.AddComponent<Camera>();
        camera.orthographic = false;
        camera.fieldOfView = 60f;
        cam.AddComponent<Bloom>();
        cam.SetActive(true);

        // MainCanvas: touchMove (the full-screen turn area, shown by GameMainWindow) and LoadUI (windows).
        GameObject canvas = Root("MainCanvas");
        canvas.layer = 5;
        GameObject touchMove = Obj("touchMove", canvas.transform, typeof(RectTransform), typeof(Image), typeof(TouchConCtl));
        touchMove.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        touchMove.SetActive(false);
        Obj("LoadUI", canvas.transform, typeof(RectTransform));

        // GameRoot: the puzzle (GameBegin), the target (GameResult) and the ray markers (GameRay).
        GameObject root = Root("GameRoot", typeof(GameRoot));
        GameObject begin = Obj("GameBegin", root.transform);
        Obj("begin", begin.transform);
        Obj("Beginkuang", begin.transform).SetActive(false);

        // keep: six boxes named for the faces they sit on, read by KeepPos's fixed rays.
        GameObject keep = Obj("keep", begin.transform, new Vector3(0f, -4f, -4f), typeof(KeepPos));
        string[] faceNames = { "1", "3", "2", "4", "5", "6" };
        Vector3[] faceDirs = { Vector3.back, Vector3.forward, Vector3.right, Vector3.left, Vector3.up, Vector3.down };
        for (int i = 0; i < 6; i++)
        {
            GameObject face = Obj(faceNames[i], keep.transform, faceDirs[i] * 0.5f);
            face.tag = "keep";
            Box(face, new Vector3(0.7f, 0.7f, 0.7f));
        }

        // touchbackPos: the middles of the 12 edges of a unit cube, edges parallel to X first, then Y, then Z.
        GameObject edges = Obj("touchbackPos", begin.transform);
        float h = 0.5f;
        int n = 0;
        for (int axis = 0; axis < 3; axis++)
            foreach (float a in new[] { -h, h })
                foreach (float b in new[] { -h, h })
                {
                    Vector3 p = axis == 0 ? new Vector3(0f, a, b) : axis == 1 ? new Vector3(a, 0f, b) : new Vector3(a, b, 0f);
                    Obj((++n).ToString(), edges.transform, p);
                }

        // The target cube sits above the puzzle, drawn at a tenth of its grid size.
        Vector3 targetPos = new Vector3(0f, 1.5f, 0f);
        Vector3 targetScale = new Vector3(0.1f, 0.1f, 0.1f);
        GameObject result = Obj("GameResult", root.transform, targetPos);
        result.transform.localScale = targetScale;
        Obj("result", result.transform);
        Obj("ResultKuang", result.transform);

        // GameRay: begin rays in front of the puzzle and blank markers at it; result rays placed and
        // scaled as the target, in front of it.
        GameObject ray = Obj("GameRay", root.transform);
        GameObject rayBegin = Obj("GameBegin", ray.transform);
        Obj("tfBegin", rayBegin.transform, new Vector3(0f, 0f, -3f));
        Obj("tfBlank", rayBegin.transform, Vector3.zero);
        GameObject rayResult = Obj("GameResult", ray.transform, targetPos + new Vector3(0f, 0f, -3f));
        rayResult.transform.localScale = targetScale;

        Wire(touchMove.GetComponent<TouchConCtl>(), "player", "@GameBegin", root);
        canvas.SetActive(true);
        Wire(root.GetComponent<GameRoot>(), "mainCanvas", "MainCanvas", root);
        root.SetActive(true);

        // The manager object: language, sound, pools, windows, the snap and the camera switch.
        GameObject manager = Root("GameManager");
        AudioSource music = manager.AddComponent<AudioSource>();
        music.clip = Clip("music", 30f);
        music.loop = true;
        SoundController sound = manager.AddComponent<SoundController>();
        sound.mAudioClipList = new List<AudioClip> { Clip("click", 0.2f), Clip("move", 0.3f), Clip("win", 1.5f) };
        manager.AddComponent<LanguageController>();
        GameResManager res = manager.AddComponent<GameResManager>();
        res.goCubeItem = Resources.Load("goBeginItem") as GameObject;
        res.goRayItem = Resources.Load("Item/goBlank") as GameObject;
        res.btnSound = voice;
        manager.AddComponent<UILoginState>();
        Wire(manager.AddComponent<TouchBack>(), "trans_play", "@GameBegin", root);
        manager.AddComponent<ChangeCamera>();

        if (editor) BuildEditor(prefabs, root);
        manager.SetActive(true);
    }

    // --editor: the level editor, its cell view and canvas, GameColor and SetEditorData.
    static void BuildEditor(GameObject prefabs, GameObject root)
    {
        GameObject cell = Obj("goEditorItem", prefabs.transform);
        Renderer(cell, Color.white);
        Box(cell, Vector3.one);
        EditorItem item = cell.AddComponent<EditorItem>();
        Wire(item, "mColor", "eWhite", cell);
        item.colorItem = SerializedColorItem(((int)EItemColor.eWhite).ToString(), Color.white);

        GameObject ui = Root("EditorCanvas");
        ui.layer = 5;
        GameObject panel = Obj("Editor", ui.transform, typeof(RectTransform));
        panel.SetActive(false);
        Obj("input-Level", panel.transform, typeof(RectTransform), typeof(InputField));

        GameObject le = Root("LevelEditor", typeof(LevelEditor));
        LevelEditor editor = le.GetComponent<LevelEditor>();
        Wire(editor, "IsEditor", "true", le);
        Wire(editor, "mBeginRoot", "@GameBegin/begin", root);
        editor.goEditorItem = cell;
        Wire(editor, "mainCanvas", "@Editor", ui);
        Wire(editor, "mInputField", "@Editor/input-Level", ui);

        // Buttons with the editor's public calls as their listeners; goBtnList holds the three saves.
        Action<Transform, string, string, UnityEngine.Events.UnityAction> button = (parent, name, label, call) =>
        {
            GameObject b = Obj(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
            b.GetComponent<Button>().onClick.AddListener(call);
            Obj("lb", b.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = label;
        };
        button(ui.transform, "btn-BeginEditor", "Begin editor", editor.OnBeginEditor);
        button(ui.transform, "btn-PlayLevel", "Play level", editor.OnPlayMainGametx);
        button(ui.transform, "btn-GetDic", "Print hints", editor.OnBtnGetDic);
        button(panel.transform, "btn-SaveBegin", "Save begin", editor.OnSaveBegin);
        button(panel.transform, "btn-SaveEnd", "Save end", editor.OnSaveEnd);
        button(panel.transform, "btn-SaveLast", "Save level", editor.OnSaveLast);
        Wire(editor, "goBtnList", "@Editor/btn-SaveBegin;@Editor/btn-SaveEnd;@Editor/btn-SaveLast", ui);

        GameObject colors = Root("GameColor", typeof(GameColor));
        Renderer(Obj("color", colors.transform), Color.white);
        colors.GetComponent<GameColor>().mColorItem = SerializedColorItem(((int)EItemColor.eWhite).ToString(), Color.white);

        GameObject data = Root("SetEditorData", typeof(SetEditorData));

        ui.SetActive(true);
        le.SetActive(true);
        colors.SetActive(true);
        data.SetActive(true);
    }
}
