/*
 * Tests the shared utilities under a simulated host advanced in 0.1 s steps. The areas covered are
 * input polling, callbacks and disable switches, and placeholders that replace themselves with
 * prefab instances. They also include leveled item rolls, the singleton bases, scene registration
 * and tags, a file-backed string list, and config lookup. The rest are byte-order-aware serialized
 * integers and two animation behaviours. Console output is captured by swapping Console.Out, and
 * its lines are joined with | so several log lines can be compared as one string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Features;
using HeavyDutyInspector;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Concrete type used to test the singleton base that loads its object from Resources.
/// </summary>
public class ResMgr : MonoSingletonResources<ResMgr> { }

public class UtilityTests
{
    /// <summary>
    /// _triedOnce is a static flag on the generic singleton type. It is cleared for each test so a
    /// value from an earlier test cannot carry over.
    /// </summary>
    public UtilityTests() { Host.Reset(); MonoSingletonPrefab<PrefabInstantiatorManager>._triedOnce = false; }

    static void Step(int n = 1) { for (int i = 0; i < n; i++) Host.Step(.1f); }
    /// <summary>
    /// Console.Out is restored even if the action throws. Line endings are then normalised and
    /// lines joined with |, so "A\r\nB\n" becomes "A|B".
    /// </summary>
    static string Log(Action a)
    {
        var o = Console.Out; var w = new StringWriter(); Console.SetOut(w);
        try { a(); } finally { Console.SetOut(o); }
        return w.ToString().Replace("\r", "").TrimEnd().Replace("\n", "|");
    }
    /// <summary>
    /// Counts live transforms with exactly this name; used to check how many clones exist.
    /// </summary>
    static int N(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    /// <summary>
    /// The component is added while the object is inactive, so the setter runs before activation
    /// callbacks see the component.
    /// </summary>
    static T Add<T>(GameObject g, Action<T> set) where T : Component
    {
        g.SetActive(false); var c = g.AddComponent<T>(); set(c); g.SetActive(true); return c;
    }
    static GameObject Prefab(string n) => GameObject.Prefab(n);
    static string L() => Log(() => Step());

    [Fact]
    public void InputManagerTestGetsKeysAndMouseAndReturnRemovesAll()
    {
        new GameObject("t").AddComponent<InputManagerTest>();
        var m = InputManager.Instance;
        Input.SetKey(KeyCode.Space, true);
        // Holding Space logs Down and Pressed on the first frame, only Pressed on later frames,
        // and Up on release.
        Assert.Equal("Spacebar Down|Spacebar Pressed", L());
        Assert.Equal("Spacebar Pressed", L());
        Input.SetKey(KeyCode.Space, false);
        Assert.Equal("Spacebar Up", L());
        Input.SetMouseButton(2, true); Input.mousePosition = new Vector3(3, 4, 0);
        // Mouse button 2 produces three events in one frame, in the order KeyPressed, KeyDown,
        // PositionChanged. The last of these reports button 0.
        Assert.Equal("MouseEvent|(3.00, 4.00, 0.00)|KeyPressed|Button nb 2|MouseEvent|(3.00, 4.00, 0.00)|KeyDown|Button nb 2|MouseEvent|(3.00, 4.00, 0.00)|PositionChanged|Button nb 0", L());
        // Return removes every registration. With nothing registered, the manager object is gone
        // after the step and later input logs nothing.
        Input.SetKey(KeyCode.Return, true);
        Step();
        Assert.True(m == null);
        Input.SetKey(KeyCode.Space, true); Input.SetMouseButton(2, false);
        Assert.Equal("", L());
    }

    [Fact]
    public void InputManagerAxesAndDisableSwitches()
    {
        var m = InputManager.Instance; var got = new List<string>();
        m.RegisterCallback(KeyCode.A, InputEvent.KeyPressed, () => got.Add("k"));
        m.RegisterMouseEvent((p, e, b) => got.Add("m" + e));
        m.RegisterHorizontalAxisEvent(x => got.Add("h" + x));
        m.RegisterVerticalAxisEvent(y => got.Add("v" + y));
        m.RegisterAxisEvent(v => got.Add("a" + v.x + v.y));
        // Runs one step, then reports the callbacks that fired, followed by the polled key, mouse,
        // axis, raw axis and button values.
        string F()
        {
            got.Clear(); Step();
            return string.Join(",", got) + ";" + m.GetKey(KeyCode.A) + m.GetMouseButton(0) + m.GetAxis("Horizontal") + m.GetAxisRaw("Horizontal") + m.GetButton("Fire");
        }
        Input.SetKey(KeyCode.A, true); Input.SetMouseButton(0, true); Input.SetButton("Fire", true);
        Input.SetAxis("Horizontal", .5f);
        // With Horizontal at 0.5 and Vertical at 0, the h and combined events fire but v does not;
        // a0.50 means x is 0.5 and y is 0.
        Assert.Equal("k,mKeyPressed,mKeyDown,h0.5,a0.50;TrueTrue0.50.5True", F());
        Assert.True(m.GetKeyDown(KeyCode.A) && m.GetMouseButtonDown(0) && m.GetButtonDown("Fire"));
        Input.SetAxis("Horizontal", 0); Input.SetAxis("Vertical", -1);
        // Axis events fire only for non-zero parts. Horizontal 0 suppresses h, Vertical -1 adds v,
        // and the combined vector still fires.
        Assert.Equal("k,mKeyPressed,v-1,a0-1;TrueTrue00True", F());
        Input.SetAxis("Horizontal", .5f);
        // Each disable flag mutes only its own group, for both callbacks and polled values. The
        // axis flag also makes GetButton return false.
        m.disableKeyboardInput = true;
        Assert.Equal("mKeyPressed,h0.5,v-1,a0.5-1;FalseTrue0.50.5True", F());
        m.disableKeyboardInput = false; m.disableMouseInput = true;
        Assert.Equal("k,h0.5,v-1,a0.5-1;TrueFalse0.50.5True", F());
        m.disableMouseInput = false; m.disableAxisInput = true;
        Assert.Equal("k,mKeyPressed;TrueTrue00False", F());
        // disablePlayerInput blocks everything, including the Up queries after release.
        m.disableAxisInput = false; m.disablePlayerInput = true;
        Input.SetKey(KeyCode.A, false); Input.SetMouseButton(0, false); Input.SetButton("Fire", false);
        Assert.Equal(";FalseFalse00False", F());
        Assert.False(m.GetKeyUp(KeyCode.A) || m.GetMouseButtonUp(0) || m.GetButtonUp("Fire"));
    }

    [Fact]
    public void InputManagerStaysWhileAxisListenersRemain()
    {
        new GameObject("t").AddComponent<InputManagerTest>();
        var m = InputManager.Instance; float h = 0;
        Action<float> a = x => h += x;
        m.RegisterHorizontalAxisEvent(a);
        // Holding Return would otherwise remove the manager, but the remaining horizontal listener
        // keeps it alive. Two steps at 1 add up to 2, and once the listener is removed the manager
        // goes on the next step.
        Input.SetKey(KeyCode.Return, true); Input.SetAxis("Horizontal", 1);
        Step(2);
        Assert.True(m != null);
        Assert.Equal(2, h);
        m.RemoveHorizontalAxisEvent(a); Step();
        Assert.True(m == null);
    }

    [Fact]
    public void InputManagerCallbacksMayRemoveAndRegisterCallbacksDuringDispatch()
    {
        var m = InputManager.Instance; var got = new List<string>();
        Action down = null;
        // This handler removes itself and registers a KeyUp handler during dispatch. The Space
        // handler in the same frame still runs, and the new handler fires on release.
        down = () => { got.Add("down"); m.RemoveCallback(KeyCode.A, InputEvent.KeyDown, down); m.RegisterCallback(KeyCode.A, InputEvent.KeyUp, () => got.Add("up")); };
        m.RegisterCallback(KeyCode.A, InputEvent.KeyDown, down);
        m.RegisterCallback(KeyCode.Space, InputEvent.KeyDown, () => got.Add("space"));
        Input.SetKey(KeyCode.A, true); Input.SetKey(KeyCode.Space, true); Step();
        Input.SetKey(KeyCode.A, false); Step();
        Assert.Equal("down,space,up", string.Join(",", got));
    }

    [Fact]
    public void PrefabInstantiatorSingleReplacesItselfOnceWithNestedPlaceholders()
    {
        var inner = Prefab("Inner");
        var outer = Prefab("Outer"); outer.transform.localScale = new Vector3(2, 1, 1);
        // Outer carries a slot for Inner, and Refresh on the slot creates one Inner child
        // immediately.
        var slot = new GameObject("slot"); slot.transform.parent = outer.transform;
        slot.AddComponent<PrefabInstantiatorSingle>().prefab = inner.transform;
        slot.GetComponent<PrefabInstantiatorSingle>().Refresh();
        Assert.Equal(1, slot.transform.childCount);
        var parent = new GameObject("parent");
        var made = new List<GameObject>(); int n = 0;
        // The placeholder's scale (0.5,3,1) multiplied by Outer's (2,1,1) gives the clone's
        // expected scale of (1,3,1).
        var g = new GameObject("ph"); g.transform.parent = parent.transform; g.transform.localScale = new Vector3(.5f, 3, 1);
        Add<PrefabInstantiatorSingle>(g, c => { c.prefab = outer.transform; c.onCreatePrefab = x => { made.Add(x); n = N("Inner(Clone)"); }; });
        var root = new GameObject("root");
        Add<PrefabInstantiatorSingle>(root, c => c.prefab = outer.transform);
        Step();
        // The placeholder replaces itself: the clone goes under the placeholder's parent and the
        // placeholder is destroyed. The parentless root is left in place and creates nothing.
        var o = made.Single();
        Assert.Equal("Outer(Clone)", o.name);
        Assert.Same(parent.transform, o.transform.parent);
        Assert.True(g == null && root != null && o.transform.localScale == new Vector3(1, 3, 1));
        // The callback already saw one Inner clone, so nested slots are filled before
        // onCreatePrefab runs. Only one Outer and one Inner exist in total.
        Assert.Equal((1, 1, 1, 1), (n, N("Outer(Clone)"), N("Inner(Clone)"), parent.transform.childCount));
        Assert.Equal("Inner(Clone)", o.transform.GetChild(0).name);
        Assert.Equal(1, o.transform.childCount);
        var f = new GameObject("f"); f.transform.localScale = Vector3.zero;
        // forceGenerate makes a parentless placeholder instantiate. The clone keeps the prefab's
        // own scale of (2,1,1), not the placeholder's zero scale.
        Add<PrefabInstantiatorSingle>(f, c => { c.prefab = outer.transform; c.forceGenerate = true; c.onCreatePrefab = made.Add; });
        Step();
        Assert.Null(made[1].transform.parent);
        Assert.True(made[1].transform.localScale == new Vector3(2, 1, 1));
    }

    [Fact]
    public void PrefabInstantiatorRandomPicksAndNoReplacementDrawsEachOncePerRound()
    {
        var ps = new[] { Prefab("A"), Prefab("B"), Prefab("C"), Prefab("D") };
        // List id 4 holds D; list id 3 holds A, B and C.
        Add<PrefabInstantiatorManager>(new GameObject("mgr"), c => c.prefabs.AddRange(new[] {
            new PrefabList { id = 4, prefabs = ps.Skip(3).ToList() }, new PrefabList { id = 3, prefabs = ps.Take(3).ToList() } }));
        var parent = new GameObject("p");
        string Make<T>(Action<T> set) where T : PrefabInstantiator
        {
            var g = new GameObject("ph"); g.transform.parent = parent.transform;
            string n = null; Add<T>(g, c => { set(c); c.onCreatePrefab = o => n = o?.name; }); return n;
        }
        // Nine draws from list 3 form three rounds, and each round contains A, B and C exactly
        // once in some order.
        var drawn = Enumerable.Range(0, 9).Select(_ => Make<PrefabInstantiatorMultiRandomNoReplacement>(c => c.buffListID = 3)).ToList();
        for (int i = 0; i < 9; i += 3)
            Assert.Equal(new[] { "A(Clone)", "B(Clone)", "C(Clone)" }, drawn.Skip(i).Take(3).OrderBy(x => x));
        // With no list id set, nothing is created and the callback receives null.
        Assert.Null(Make<PrefabInstantiatorMultiRandomNoReplacement>(c => { }));
        var two = ps.Take(2).Select(p => p.transform).ToList();
        // Twenty random picks between two prefabs are expected to hit both.
        var picked = Enumerable.Range(0, 20).Select(_ => Make<PrefabInstantiatorMultiRandom>(c => c.prefabs = two)).Distinct().OrderBy(x => x);
        Assert.Equal(new[] { "A(Clone)", "B(Clone)" }, picked);
        var pv = new GameObject("pv").AddComponent<PrefabInstantiatorMultiRandom>();
        // indexPlaceHolder picks the prefab for Refresh. A repeated Refresh, and then index 2,
        // still leave a single child named B(Clone), and the object is renamed after B.
        pv.prefabs = two; pv.indexPlaceHolder = 1;
        pv.Refresh(); pv.Refresh();
        pv.indexPlaceHolder = 2; pv.Refresh();
        Assert.Equal("B(Clone)", pv.transform.GetChild(0).name);
        Assert.Equal(1, pv.transform.childCount);
        Assert.Equal("B_instantiator", pv.name);
        // Unlike the placeholders filled through Add, this object still exists after a step.
        Step();
        Assert.True(pv != null);
    }

    [Fact]
    public void LeveledListConfigGetItems()
    {
        var cfg = ScriptableObject.CreateInstance<LeveledListConfig>();
        var t = new[] { "A", "B", "C", "D", "E" }.Select(n => Prefab(n).transform).ToArray();
        void Item(int l, float p, int i) => cfg.leveledItems.Add(new LeveledItem { level = l, probability = p, prefab = t[i] });
        // B at level 3 with p 0.2, A at level 1 with p 1, C at level 3 with p 0.6, D at level 5
        // with p 1.
        Item(3, .2f, 1); Item(1, 1, 0); Item(3, .6f, 2); Item(5, 1, 3);
        List<string> Roll(int level, int n) => Enumerable.Range(0, n).SelectMany(_ => cfg.GetItems(level)).Select(x => x.name).ToList();
        Log(() =>
        {
            // Level 0 yields nothing, level 1 yields A and level 5 yields only D. At level 4 each
            // roll yields exactly one of B or C, with C about 0.6/0.8 = 75% of the time (around
            // 300 of 400).
            Assert.Empty(cfg.GetItems(0));
            Assert.Equal(new[] { "A", "A" }, Roll(1, 2));
            Assert.Equal(new[] { "D" }, Roll(5, 1));
            var r = Roll(4, 400);
            int C(string n) => r.Count(x => x == n);
            Assert.Equal((400, 400), (r.Count, C("B") + C("C")));
            Assert.InRange(C("C"), 270, 330);
            // With calculateForAllItems, each item at or below the level is rolled on its own
            // probability. A (p 1) gives 200, D above the level gives 0, and E (p 0 plus p 0.5) is
            // about 100. C (0.6) is about 120 and B (0.2) about 40.
            cfg.calculateForAllItems = true;
            Item(2, 0, 4); Item(2, .5f, 4);
            r = Roll(4, 200);
            Assert.Equal((200, 0), (C("A"), C("D")));
            Assert.InRange(C("E"), 80, 120); Assert.InRange(C("C"), 100, 140); Assert.InRange(C("B"), 25, 55);
        });
    }

    [Fact]
    public void MonoSingletonRemakesItsObjectAndDelayedActionRuns()
    {
        var c = CoroutineManager.Instance;
        Assert.Same(c, CoroutineManager.Instance);
        var caller = new GameObject("c").AddComponent<NamedMonoBehaviour>();
        int ran = 0;
        // The 0.25 s delay runs even though the caller is destroyed, and the cancelled action
        // never runs. Nothing has run after 0.2 s; after 0.7 s it has run once.
        caller.DelayedAction(() => ran++, .25f);
        caller.DelayedAction(() => ran += 10, .25f).Cancel();
        Object.Destroy(caller.gameObject);
        Step(2);
        Assert.Equal(0, ran);
        Step(5);
        Assert.Equal(1, ran);
        // After the singleton's object is destroyed, Instance creates a fresh one, and only one
        // object named CoroutineManager exists.
        Object.Destroy(c.gameObject); Step();
        var c2 = CoroutineManager.Instance;
        Assert.True(c == null && c2 != null);
        Assert.Equal(1, N("CoroutineManager"));
    }

    [Fact]
    public void SceneSingletonsFindOrMakeTheirOne()
    {
        for (int i = 0; i < 2; i++)
        {
            var m = new GameObject("m").AddComponent<PrefabInstantiatorManager>();
            // A manager placed in the scene is what Instance returns. After both scene managers
            // are destroyed, Instance is null.
            Assert.Same(m, PrefabInstantiatorManager.Instance);
            Object.Destroy(m.gameObject); Step();
        }
        Assert.Null(PrefabInstantiatorManager.Instance);
        MonoSingletonPrefab<PrefabInstantiatorManager>._triedOnce = false;

        // With nothing registered at Prefabs/ResMgr, the lookup logs "could not be found" and
        // returns null. Once registered, Instance is a new active copy rather than the prefab
        // itself, and the same copy is returned on later calls.
        Assert.Contains("could not be found", Log(() => Assert.Null(ResMgr.Instance)));
        var p = Prefab("P"); p.AddComponent<ResMgr>();
        Resources.Register("Prefabs/ResMgr", p);
        var r = ResMgr.Instance;
        Assert.True(r.gameObject != p && r.gameObject.activeInHierarchy);
        Assert.Same(r, ResMgr.Instance);
        Object.Destroy(r.gameObject); Step();
        // Once the loaded copy is gone, an instance added to the scene is what Instance returns.
        var s = new GameObject("s").AddComponent<ResMgr>();
        Assert.Same(s, ResMgr.Instance);

        // The first SingletonGameObject survives. b, made in the same frame, and d, made later,
        // are both destroyed, and only after a is removed does a new one survive.
        GameObject S() { var g = new GameObject("S"); g.AddComponent<SingletonGameObject>(); return g; }
        var a = S(); var b = S(); Step();
        var d = S(); Step();
        Assert.True(a != null && b == null && d == null);
        Object.Destroy(a); Step();
        var e = S(); Step();
        Assert.True(e != null);
    }

    [Fact]
    public void RegisterObjectFillsSceneManagerAndTagsKeepUnityTagFirst()
    {
        // RegisterObject records the object, its tag and its listed components in SceneManager.
        // Asking for Behaviour returns empty, so only the exact registered type matches.
        var g = new GameObject("g") { tag = "Player" };
        var l = g.AddComponent<Light>();
        Add<RegisterObject>(g, r => r.components = new Component[] { l });
        var sm = SceneManager.Instance;
        Assert.Same(sm, SceneManager.Instance);
        Assert.Equal(new[] { g }, sm.FindObjectsOfType<GameObject>());
        Assert.Equal(new[] { g }, sm.FindGameObjectsWithTag("Player"));
        Assert.Empty(sm.FindGameObjectsWithTag("Enemy"));
        Assert.Equal(new[] { l }, sm.GetComponents<Light>());
        Assert.Empty(sm.GetComponents<Behaviour>());
        // Once the object is destroyed, the queries return null rather than an empty result.
        Object.Destroy(g); Step();
        Assert.Null(sm.FindObjectsOfType<GameObject>());
        Assert.Null(sm.GetComponents<Light>());

        var t = new GameObject("t") { tag = "Enemy" };
        // Without a Tags component, the Unity tag is returned alone. Adding Tags seeds its list
        // with that tag, and Tags() then returns that same list object.
        Assert.Equal(new[] { "Enemy" }, t.Tags());
        var tg = t.AddComponent<Tags>(); Step();
        Assert.Equal(new[] { "Enemy" }, tg.tagsList);
        Assert.Same(tg.tagsList, t.Tags());
        var u = new GameObject("u") { tag = "Player" };
        Add<Tags>(u, x => x.tagsList = new List<string> { "x", "fire" }); Step();
        // A preset list has its first entry replaced by the Unity tag, so x becomes Player.
        Assert.Equal(new[] { "Player", "fire" }, u.Tags());
    }

    [Fact]
    public void LFFListMakesItsFileThenReadsIt()
    {
        var cwd = Directory.GetCurrentDirectory();
        // Runs in a temporary working directory because the attribute reads and creates files
        // relative to it, and the original directory is restored afterwards.
        var dir = Directory.CreateTempSubdirectory().FullName;
        Directory.SetCurrentDirectory(dir);
        try
        {
            // Constructing the attribute yields an empty list and creates EditorData, without
            // which the write below would fail.
            for (int i = 0; i < 2; i++) Assert.Empty(new LFFListAttribute().m_allStrings);
            File.WriteAllText(Path.Combine(dir, "EditorData", "LFFList.xml"), "<ArrayOfString><string>a</string><string>b</string></ArrayOfString>");
            // The field named by the path variable carries an LFFListAttribute that reads the two
            // strings from the file written above.
            var f = typeof(NamedWithListSelection).GetField(new ListFromFileAttribute().m_pathVariable);
            Assert.Equal(new[] { "a", "b" }, f.GetCustomAttribute<LFFListAttribute>().m_allStrings);
        }
        finally { Directory.SetCurrentDirectory(cwd); Directory.Delete(dir, true); }
    }

    /// <summary>
    /// The wrapper must give the same value after its bytes are reversed and its endianness flag
    /// flipped, and must give 0 for a one-byte array.
    /// </summary>
    static void Bytes<T>(T s, Func<T, long> v, long want)
    {
        FieldInfo F(string n) => typeof(T).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Equal(want, v(s));
        F("_bytes").SetValue(s, ((byte[])F("_bytes").GetValue(s)).Reverse().ToArray());
        F("_endianness").SetValue(s, !BitConverter.IsLittleEndian);
        Assert.Equal(want, v(s));
        F("_bytes").SetValue(s, new byte[1]);
        Assert.Equal(0, v(s));
    }

    [Fact]
    public void KeywordStringLoadsConfigAndSerializedIntegersReadEitherByteOrder()
    {
        var k = ScriptableObject.CreateInstance<KeywordsConfig>();
        Resources.Register("Config/Keys", k);
        Resources.Register("Config/Mat", new Material("m"));
        // Config is returned only for a KeywordsConfig under Config/. A Material stored at that
        // path and a missing path both give null.
        Assert.Same(k, new KeywordStringAttribute("Keys").Config);
        Assert.Null(new KeywordStringAttribute("Mat").Config);
        Assert.Null(new KeywordStringAttribute("No").Config);
        Bytes<UInt16S>((ushort)0x1234, s => (ushort)s, 0x1234);
        Bytes<UInt32S>(0x12345678u, s => (uint)s, 0x12345678);
        Bytes<UInt64S>(0x0102030405060708ul, s => (long)(ulong)s, 0x0102030405060708);
        Bytes<Int16S>((short)-2, s => (short)s, -2);
        Bytes<Int64S>(-2L, s => (long)s, -2);
    }

    [Fact]
    public void ScriptTalkOpensTheMouthWithALouderVoice()
    {
        var ch = new GameObject("ch"); var an = ch.AddComponent<Animation>();
        var clip = new AnimationClip("mouth", .3f); an.AddClip(clip, "mouth");
        AudioSource Src(string n)
        {
            var a = new GameObject(n).AddComponent<AudioSource>();
            a.clip = new AudioClip(n, Enumerable.Range(0, 30000).Select(i => i / 30000f).ToArray(), 10240); a.Play(); return a;
        }
        // Records the mouth clip time after each 0.1 s step, optionally running an action before
        // every step.
        string T(int n, Action each = null) => string.Join(" ", Enumerable.Range(0, n).Select(_ => { each?.Invoke(); Step(); return an["mouth"].time.ToString("0.0"); }));
        Src("music");
        Add<ScriptTalk>(new GameObject("st"), s => { s.character = ch; s.clip = clip; s.tagSoundName = "voice"; });
        // The untagged music source never moves the mouth.
        Assert.Equal("0.0 0.0 0.0 0.0", T(4));
        var v = Src("voice1");
        // A voice source at full volume holds the mouth for two steps, then opens it 0.1 per step
        // up to the clip's 0.3 s length.
        Assert.Equal("0.0 0.0 0.1 0.2 0.3 0.3", T(6));
        // Halving the volume each step closes the mouth again at the same rate.
        Assert.Equal("0.3 0.3 0.2 0.1 0.0 0.0", T(6, () => v.volume *= .5f));
        v.volume = 1;
        // At full volume again it reopens at once, without the earlier two-step hold.
        Assert.Equal("0.1 0.2", T(2));
        v.enabled = false;
        // A disabled source counts as silent, so the mouth closes from 0.2 to 0.
        Assert.Equal("0.1 0.0 0.0", T(3));
    }

    [Fact]
    public void SENBDLCameraOrbitsAndCubeGlowsInverted()
    {
        var cam = new GameObject("cam").AddComponent<SENBDLCameraAnimation>().transform;
        new GameObject("main").AddComponent<SENBDLMainCube>().glowColor = new Color(.2f, .4f, .6f, 1);
        var cube = new GameObject("cube"); var r = cube.AddComponent<Renderer>(); r.sharedMaterial = new Material("m");
        var li = cube.AddComponent<Light>(); cube.AddComponent<SENBDLGlowingOrbitingCube>();
        var ds = new List<float>(); var fs = new List<float>();
        for (int i = 0; i < 300; i++)
        {
            Step();
            var p = cam.position; ds.Add(p.magnitude);
            // forward plus the normalised position is near zero, so the camera faces the origin.
            Assert.True((cam.forward + p.normalized).magnitude < 1e-3f);
            var c = r.material.GetColor("_EmissionColor");
            Assert.Equal(c, li.color);
            // Each channel is one common factor times 0.82, 0.64 and 0.46, and the light colour
            // always equals the emission colour.
            fs.Add(c.r / .82f);
            Assert.Equal(fs[i], c.g / .64f, 3); Assert.Equal(fs[i], c.b / .46f, 3);
        }
        // Over 300 steps the camera distance sweeps from 15 to 50, and the colour factor from 0 to
        // 1.
        Assert.Equal(15, ds.Min(), 2); Assert.Equal(50, ds.Max(), 2);
        Assert.Equal(0, fs.Min(), 2); Assert.Equal(1, fs.Max(), 2);
        Assert.Equal(1.5f, cube.transform.localScale.x);
    }
}
