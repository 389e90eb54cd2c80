// Stand-in for UnityEngine: the host's frame loop (Host), Time, Input, Resources, Debug, coroutines and ScriptableObject
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine;

public static class Host
{
    internal static readonly List<GameObject> objects = new();   // live, creation order
    internal static readonly List<(Object obj, float due)> pending = new List<(Object, float)>();
    static readonly List<Coroutine> routines = new();
    static readonly Dictionary<(Type, string), (MethodInfo m, int n)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();

    // Runs one frame.
    public static void Step(float deltaTime)
    {
        Time.frameCount++;
        Time.unscaledDeltaTime = deltaTime;
        Time.deltaTime = deltaTime * Time.timeScale;
        Time.time += Time.deltaTime;
        var snap = new List<Behaviour>();
        foreach (var g in objects.ToArray())
            if (g.InScene) foreach (var c in g.comps) if (c is Behaviour b) snap.Add(b);
        foreach (var b in snap) Starts(b);
        // FixedUpdate runs exactly once per frame, and the simulation step uses the frame's
        // deltaTime, whereas Unity runs it zero or more times per frame on a fixed timestep.
        Call(snap, "FixedUpdate");
        Sim.Step(Time.deltaTime);
        Call(snap, "Update");
        Run(false);
        Call(snap, "LateUpdate");
        Run(true);
        for (bool again = true; again;)
        {
            again = false;
            foreach (var p in pending.ToArray())
                if (p.due <= Time.time) { pending.Remove(p); Kill(p.obj); again = true; }
        }
    }

    // For tests: back to an empty world at time 0.
    public static void Reset()
    {
        pending.Clear();
        StopAll();
        foreach (var g in objects.ToArray()) if (g.tr.m_Parent is null) Kill(g);
        foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
        objects.Clear();
        pending.Clear();
        StopAll();
        Resources.registry.Clear();
        Input.Clear();
        Sim.pairs.Clear();
        Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0f;
        Time.frameCount = 0;
        Time.timeScale = 1f;
        Random.Seed();
        SceneManagement.SceneManager.Reset();
    }

    static bool Starts(Behaviour b)
    {
        if (b.destroyed || !b.live) return false;
        if (!b.started) { b.started = true; Send(b, "Start"); }
        return !b.destroyed && b.live;
    }

    static void Call(List<Behaviour> snap, string message)
    {
        foreach (var b in snap) if (Starts(b)) Send(b, message);
    }

    internal static IEnumerable<Component> SceneComponents()
    {
        foreach (var g in objects.ToArray())
            if (g.activeInHierarchy) foreach (var c in g.comps.ToArray()) yield return c;
    }

    internal static void Refresh(GameObject g)
    {
        if (g.destroyed) return;
        foreach (var c in g.comps.ToArray()) c.UpdateState();
        foreach (var ch in g.tr.m_Children.ToArray()) Refresh(ch.go);
    }

    static void Tree(GameObject g, List<GameObject> all)
    {
        all.Add(g);
        foreach (var ch in g.tr.m_Children) Tree(ch.go, all);
    }

    // Destroys now: OnDisable, then OnDestroy (if Awake ran), children included.
    internal static void Kill(Object o)
    {
        if (o.destroyed) return;
        if (o is GameObject g)
        {
            var all = new List<GameObject>();
            Tree(g, all);
            foreach (var x in all)
                foreach (var c in x.comps.ToArray())
                    if (c.live && !c.destroyed) { c.live = false; Send(c, "OnDisable"); }
            foreach (var x in all)
            {
                foreach (var c in x.comps.ToArray()) End(c);
                x.destroyed = true;
                objects.Remove(x);
            }
            g.tr.m_Parent?.m_Children.Remove(g.tr);
            g.tr.m_Parent = null;
        }
        else if (o is Component c)
        {
            if (c is Transform) return;
            if (c.live) { c.live = false; Send(c, "OnDisable"); }
            End(c);
            c.go.comps.Remove(c);
        }
        else o.destroyed = true;
    }

    static void End(Component c)
    {
        if (c.destroyed) return;
        StopCoroutines(c);
        if (c.awoken) Send(c, "OnDestroy");
        c.destroyed = true;
    }

    // Calls a message by name, found on the runtime type or a base class, private ones included.
    internal static bool Send(Component c, string name, object[] args = null)
    {
        var key = (c.GetType(), name);
        if (!methods.TryGetValue(key, out var e))
        {
            for (var b = key.Item1; b != null && e.m == null; b = b.BaseType)
                foreach (var m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) { e = (m, m.GetParameters().Length); break; }
            methods[key] = e;
        }
        if (e.m == null) return false;
        object r;
        try { r = e.m.Invoke(c, e.n == 0 ? null : new[] { args?[0] }); }
        catch (TargetInvocationException x) { ExceptionDispatchInfo.Capture(x.InnerException).Throw(); throw; }
        if (r is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
        return true;
    }

    internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
    {
        var co = new Coroutine { owner = owner, body = routine };
        routines.Add(co);
        if (!co.Next()) { co.stopped = true; routines.Remove(co); }
        return co;
    }

    internal static void StopCoroutines(Component owner)
    {
        for (int i = routines.Count - 1; i >= 0; i--)
            if (ReferenceEquals(routines[i].owner, owner)) { routines[i].stopped = true; routines.RemoveAt(i); }
    }

    static void StopAll()
    {
        foreach (var co in routines) co.stopped = true;
        routines.Clear();
    }

    // Resumes the coroutines due in this phase: after Update (null, WaitForSeconds) or at the end of the frame.
    static void Run(bool endOfFrame)
    {
        foreach (var co in routines.ToArray())
        {
            if (co.stopped) continue;
            if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.stopped = true; routines.Remove(co); continue; }
            if (co.endOfFrame != endOfFrame || (!endOfFrame && (co.frame >= Time.frameCount || Time.time < co.until))) continue;
            if (!co.Next()) { co.stopped = true; routines.Remove(co); }
        }
    }
}

public sealed class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator body;
    internal bool stopped, endOfFrame;
    internal float until;
    internal int frame;

    internal Coroutine() { }

    internal bool Next()
    {
        if (stopped || !body.MoveNext() || stopped) return false;
        var cur = body.Current;
        frame = Time.frameCount;
        endOfFrame = cur is WaitForEndOfFrame;
        until = cur is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
        return true;
    }
}

public sealed class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class WaitForEndOfFrame { }

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float time { get; internal set; }
    public static int frameCount { get; internal set; }
    public static float timeScale { get; set; } = 1f;
}

public static class Input
{
    // A switch's ...Down/...Up hold in the one frame after it changed.
    sealed class Switches<K>
    {
        readonly Dictionary<K, (bool on, int down, int up)> d = new Dictionary<K, (bool, int, int)>();
        public void Set(K k, bool on)
        {
            if (!d.TryGetValue(k, out var s)) s = (false, -1, -1);
            if (s.on == on) return;
            d[k] = on ? (true, Time.frameCount + 1, s.up) : (false, s.down, Time.frameCount + 1);
        }
        public bool On(K k) => d.TryGetValue(k, out var s) && s.on;
        public bool Down(K k) => d.TryGetValue(k, out var s) && s.down == Time.frameCount;
        public bool Up(K k) => d.TryGetValue(k, out var s) && s.up == Time.frameCount;
        public void Clear() => d.Clear();
    }

    static readonly Switches<KeyCode> keys = new();
    static readonly Switches<int> mouse = new();
    static readonly Switches<string> buttons = new();
    static readonly Dictionary<string, float> axes = new();

    public static Vector3 mousePosition { get; set; }
    public static void SetKey(KeyCode key, bool down) => keys.Set(key, down);
    public static void SetMouseButton(int button, bool down) => mouse.Set(button, down);
    public static void SetButton(string buttonName, bool down) => buttons.Set(buttonName, down);
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    public static bool GetKey(KeyCode key) => keys.On(key);
    public static bool GetKeyDown(KeyCode key) => keys.Down(key);
    public static bool GetKeyUp(KeyCode key) => keys.Up(key);
    public static bool GetMouseButton(int button) => mouse.On(button);
    public static bool GetMouseButtonDown(int button) => mouse.Down(button);
    public static bool GetMouseButtonUp(int button) => mouse.Up(button);
    /// <summary>
    /// A button that was never set reads as up here, whereas Unity throws for a button name not
    /// defined in its input settings.
    /// </summary>
    public static bool GetButton(string buttonName) => buttons.On(buttonName);
    public static bool GetButtonDown(string buttonName) => buttons.Down(buttonName);
    public static bool GetButtonUp(string buttonName) => buttons.Up(buttonName);
    /// <summary>
    /// An axis that was never set reads 0 here, whereas Unity throws for an axis name not defined
    /// in its input settings.
    /// </summary>
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
    /// <summary>
    /// Returns exactly what GetAxis returns; in Unity, GetAxis applies smoothing and GetAxisRaw
    /// does not.
    /// </summary>
    public static float GetAxisRaw(string axisName) => GetAxis(axisName);

    internal static void Clear()
    {
        keys.Clear(); mouse.Clear(); buttons.Clear(); axes.Clear();
        mousePosition = Vector3.zero;
    }
}

public static class Resources
{
    internal static readonly Dictionary<string, Object> registry = new();
    public static void Register(string path, Object asset) => registry[path] = asset;
    public static Object Load(string path) => registry.TryGetValue(path, out var o) && o != null ? o : null;
}

public static class Debug
{
    public static void Log(object message) => Console.Out.WriteLine(message == null ? "Null" : message.ToString());
    /// <summary>
    /// Warnings are printed exactly like plain logs, with no warning level, unlike Unity's console.
    /// </summary>
    public static void LogWarning(object message) => Log(message);
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject
    {
        // No Awake or OnEnable is sent to the new instance here, whereas Unity calls both when it
        // creates a ScriptableObject.
        var o = (T)Activator.CreateInstance(typeof(T), true);
        Serial.Init(o, 0);
        return o;
    }
}
