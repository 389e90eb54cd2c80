// Stand-in for UnityEngine: Object (fake null, Destroy, Instantiate, Find) and the serialized-field copier
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // [NonSerialized]/[Serializable] are what Unity reads

namespace UnityEngine;

public class Object
{
    static int s_nextId;
    internal int id = ++s_nextId;
    internal bool destroyed;
    internal string m_Name = "";

    // A component shares its GameObject's name.
    public string name
    {
        get { return this is Component c && c.go != null ? c.go.m_Name : m_Name; }
        set { if (this is Component c && c.go != null) c.go.m_Name = value; else m_Name = value; }
    }

    // Equality is by reference; a destroyed object also equals null.
    public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);
    public override int GetHashCode() => id;

    static bool IsNull(Object o) => (object)o == null || o.destroyed;
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static void Destroy(Object obj, float t = 0f)
    {
        if ((object)obj != null) Host.pending.Add((obj, t > 0f ? Time.time + t : float.NegativeInfinity));
    }

    public static void DestroyImmediate(Object obj)
    {
        if ((object)obj != null) Host.Kill(obj);
    }

    // There is one scene and no loading, so nothing needs protecting.
    public static void DontDestroyOnLoad(Object target) { }

    public static Object FindObjectOfType(Type type)
    {
        foreach (var c in Host.SceneComponents()) if (type.IsInstanceOfType(c)) return c;
        return null;
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        var r = new List<T>();
        foreach (var c in Host.SceneComponents()) if (c is T t) r.Add(t);
        return r.ToArray();
    }

    public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, default);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

    static Object Clone(Object original, Vector3? position, Quaternion rotation)
    {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        var src = original as GameObject ?? (original as Component)?.go;
        if (src == null)
        {
            // Plain assets (materials, scriptable objects...) get a shallow copy.
            var o = (Object)original.MemberwiseClone();
            o.id = ++s_nextId;
            o.m_Name = original.m_Name + "(Clone)";
            return o;
        }
        var map = new Dictionary<Object, Object>();
        var pairs = new List<(Component, Component)>();
        var root = CopyTree(src, null, map, pairs);
        foreach (var (s, d) in pairs) { Serial.CopyFields(s, d, map, 0); Serial.Init(d, 0); }
        root.m_Name = src.m_Name + "(Clone)";
        if (position != null) { root.tr.m_Pos = position.Value; root.tr.m_Rot = rotation; }
        // The copy is built outside the scene, then enters it whole: Awake/OnEnable run now.
        root.asset = false;
        Host.Refresh(root);
        return map[original];
    }

    static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
    {
        var g = new GameObject(s.m_Name) { m_Active = s.m_Active, m_Tag = s.m_Tag };
        if (parent == null) g.asset = true;
        else { g.tr.m_Parent = parent; parent.m_Children.Add(g.tr); }
        map[s] = g;
        foreach (var c in s.comps)
        {
            Component n = c is Transform ? g.tr : (Component)Serial.New(c.GetType());
            if (!(c is Transform)) { n.go = g; g.comps.Add(n); }
            map[c] = n;
            pairs.Add((c, n));
        }
        foreach (var ch in s.tr.m_Children) CopyTree(ch.go, g.tr, map, pairs);
        return g;
    }
}

// What Unity's serializer would keep: public or [SerializeField] instance fields, not [NonSerialized],
// readonly, static or delegate-typed, of serializable types.
internal static class Serial
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Dictionary<Type, FieldInfo[]> cache = new();

    internal static object New(Type t) =>
        t.GetConstructor(All & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null)?.Invoke(null) ?? RuntimeHelpers.GetUninitializedObject(t);

    static FieldInfo[] Fields(Type t)
    {
        if (cache.TryGetValue(t, out var f)) return f;
        var list = new List<FieldInfo>();
        for (var b = t; b != null && b != typeof(object) && b != typeof(Object); b = b.BaseType)
            foreach (var fi in b.GetFields(All))
                if ((fi.IsPublic || fi.IsDefined(typeof(SerializeField), false)) && !fi.IsNotSerialized && !fi.IsInitOnly
                    && !typeof(Delegate).IsAssignableFrom(fi.FieldType) && Ok(fi.FieldType))
                    list.Add(fi);
        return cache[t] = list.ToArray();
    }

    static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

    /// <summary>
    /// Delegate types pass this check, so lists and arrays of delegates, such as UnityEvent's
    /// listeners, are copied by Instantiate, while Unity's serializer keeps no delegates.
    /// </summary>
    static bool Ok(Type t) =>
        t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)
        || (t.IsArray && t.GetArrayRank() == 1 && Ok(t.GetElementType()))
        || (IsList(t) && Ok(t.GetGenericArguments()[0]))
        || (!t.IsAbstract && !t.IsInterface && (t.Attributes & TypeAttributes.Serializable) != 0 && !t.FullName.StartsWith("System."));

    internal static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth)
    {
        foreach (var f in Fields(d.GetType())) f.SetValue(d, Copy(f.GetValue(s), map, depth));
    }

    // Engine objects inside the copied hierarchy are remapped to their copies, others kept;
    // lists, arrays and [Serializable] classes are copied deeply.
    static object Copy(object v, Dictionary<Object, Object> map, int depth)
    {
        switch (v)
        {
            case null: return null;
            case Object o: return map.TryGetValue(o, out var m) ? m : o;
            case Delegate d: return d.Target is Object t && map.TryGetValue(t, out var mt) ? Delegate.CreateDelegate(d.GetType(), mt, d.Method) : d;
            case Array a:
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
                return r;
            case IList l when IsList(v.GetType()):
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(Copy(e, map, depth));
                return nl;
        }
        if (v is string || v.GetType().IsValueType || depth > 7) return v;
        var n = New(v.GetType());
        CopyFields(v, n, map, depth + 1);
        return n;
    }

    // As Unity's serializer: null serialized strings, lists, arrays and [Serializable] objects become empty ones.
    internal static void Init(object o, int depth)
    {
        foreach (var f in Fields(o.GetType()))
        {
            var t = f.FieldType;
            if (f.GetValue(o) != null || t.IsValueType || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) continue;
            if (t == typeof(string)) f.SetValue(o, "");
            else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
            else if (IsList(t)) f.SetValue(o, New(t));
            else if (depth < 7) { var n = New(t); Init(n, depth + 1); f.SetValue(o, n); }
        }
    }
}
