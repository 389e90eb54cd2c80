// Stand-in for UnityEngine: GameObject, Component, Behaviour, MonoBehaviour and Transform, with the lifecycle rules
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal readonly Transform tr;
    internal bool m_Active = true;
    internal bool asset;   // set on a prefab root: it and its children stay out of the scene
    internal string m_Tag = "Untagged";

    public GameObject(string name)
    {
        m_Name = name;
        tr = new Transform { go = this };
        comps.Add(tr);
        Host.objects.Add(this);
    }

    // A prefab asset root, outside the scene until Instantiate copies it.
    public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

    public Transform transform => tr;
    public GameObject gameObject => this;
    /// <summary>
    /// Any string is accepted as a tag here, whereas Unity rejects a tag that is not defined in the
    /// project.
    /// </summary>
    public string tag { get => m_Tag; set => m_Tag = value; }
    public bool activeSelf => m_Active;
    internal bool Chain => m_Active && (tr.m_Parent is null || tr.m_Parent.go.Chain);
    internal bool InScene
    {
        get { var t = tr; while (t.m_Parent is object) t = t.m_Parent; return !t.go.asset && !destroyed; }
    }
    public bool activeInHierarchy => Chain && InScene;

    public void SetActive(bool value)
    {
        if (m_Active == value) return;
        m_Active = value;
        Host.Refresh(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            if (Find(rc.m_Type0) == null) AddComponent(rc.m_Type0);
        var c = (Component)Activator.CreateInstance(componentType, true);
        c.go = this;
        comps.Add(c);
        Serial.Init(c, 0);
        c.UpdateState();
        return c;
    }

    internal Component Find(Type t)
    {
        foreach (var c in comps) if (t.IsInstanceOfType(c)) return c;
        return null;
    }

    public T GetComponent<T>()
    {
        foreach (var c in comps) if (c is T r) return r;
        return default;
    }

    public T GetComponentInChildren<T>()
    {
        var a = GetComponentsInChildren<T>();
        return a.Length > 0 ? a[0] : default;
    }

    // Only objects active in their own hierarchy are searched, as Unity does.
    public T[] GetComponentsInChildren<T>()
    {
        var r = new List<T>();
        if (Chain) Collect(r);
        return r.ToArray();
    }

    void Collect<T>(List<T> r)
    {
        if (!m_Active) return;
        foreach (var c in comps) if (c is T t) r.Add(t);
        foreach (var ch in tr.m_Children) ch.go.Collect(r);
    }

    public T GetComponentInParent<T>()
    {
        for (var t = tr; t is object; t = t.m_Parent)
            if (t.go.Chain)
                foreach (var c in t.go.comps) if (c is T r) return r;
        return default;
    }
}

public class Component : Object
{
    internal GameObject go;
    internal bool awoken, live, started;   // live: OnEnable sent and OnDisable not yet

    public GameObject gameObject => go;
    public Transform transform => go.tr;
    /// <summary>
    /// Read-only here, while Unity's Component.tag can also be set.
    /// </summary>
    public string tag => go.m_Tag;
    public T GetComponent<T>() => go.GetComponent<T>();
    public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();

    /// <summary>
    /// The options argument is ignored, so nothing is reported when no component receives the
    /// message, unlike Unity with RequireReceiver.
    /// </summary>
    public void SendMessageUpwards(string methodName, SendMessageOptions options) => Upwards(methodName, null);
    public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => Upwards(methodName, new[] { value });

    void Upwards(string methodName, object[] args)
    {
        for (var t = go.tr; t is object; t = t.m_Parent)
            if (t.go.activeInHierarchy)
                foreach (var c in t.go.comps.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) Host.Send(c, methodName, args);
    }

    internal virtual bool Enabled => true;

    // Brings the messages in line with the state: Awake on first activity, then OnEnable/OnDisable.
    internal void UpdateState()
    {
        if (destroyed) return;
        bool act = go.activeInHierarchy;
        if (act && !awoken)
        {
            awoken = true;
            Host.Send(this, "Awake");
            if (destroyed) return;
            act = go.activeInHierarchy;
        }
        bool want = act && Enabled;
        if (want != live)
        {
            live = want;
            Host.Send(this, want ? "OnEnable" : "OnDisable");
        }
        if (!act) Host.StopCoroutines(this);
    }
}

public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;

    public bool enabled
    {
        get => m_Enabled;
        set { if (m_Enabled == value) return; m_Enabled = value; if (go != null) UpdateState(); }
    }

    internal override bool Enabled => m_Enabled;
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine);
    public void StopAllCoroutines() => Host.StopCoroutines(this);
}

public class Transform : Component, IEnumerable
{
    [SerializeField] internal Vector3 m_Pos;
    [SerializeField] internal Quaternion m_Rot = Quaternion.identity;
    [SerializeField] internal Vector3 m_Scale = Vector3.one;
    internal Transform m_Parent;
    internal readonly List<Transform> m_Children = new();

    internal Transform() { }

    Vector3 ToWorld(Vector3 p)
    {
        for (var t = this; t is object; t = t.m_Parent) p = t.m_Rot * Vector3.Mul(t.m_Scale, p) + t.m_Pos;
        return p;
    }

    Vector3 ToLocal(Vector3 p)
    {
        if (m_Parent is object) p = m_Parent.ToLocal(p);
        return Vector3.Div(Quaternion.Inverse(m_Rot) * (p - m_Pos), m_Scale);
    }

    public Vector3 position
    {
        get => m_Parent is null ? m_Pos : m_Parent.ToWorld(m_Pos);
        set => m_Pos = m_Parent is null ? value : m_Parent.ToLocal(value);
    }

    public Quaternion rotation
    {
        get => m_Parent is null ? m_Rot : m_Parent.rotation * m_Rot;
        set => m_Rot = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
    }

    /// <summary>
    /// Internal here, while Unity exposes lossyScale publicly.
    /// </summary>
    internal Vector3 lossyScale => m_Parent is null ? m_Scale : Vector3.Mul(m_Parent.lossyScale, m_Scale);
    public Vector3 localPosition { get => m_Pos; set => m_Pos = value; }
    public Quaternion localRotation { get => m_Rot; set => m_Rot = value; }
    public Vector3 localScale { get => m_Scale; set => m_Scale = value; }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 localEulerAngles { get => m_Rot.eulerAngles; set => m_Rot = Quaternion.Euler(value); }
    public Vector3 forward => rotation * Vector3.forward;

    // Reparenting keeps the world pose.
    public Transform parent
    {
        get => m_Parent;
        set
        {
            if (ReferenceEquals(value, m_Parent) || (value is object && value.destroyed)) return;
            for (var t = value; t is object; t = t.m_Parent) if (ReferenceEquals(t, this)) return;
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            m_Parent?.m_Children.Remove(this);
            m_Parent = value;
            value?.m_Children.Add(this);
            position = p;
            rotation = r;
            m_Scale = value is null ? s : Vector3.Div(s, value.lossyScale);
            Host.Refresh(go);
        }
    }

    public int childCount => m_Children.Count;
    public Transform GetChild(int index) => m_Children[index];
    public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
    {
        var q = Quaternion.Euler(eulers);
        if (relativeTo == Space.Self) m_Rot = Quaternion.Norm(m_Rot * q);
        else rotation = Quaternion.Norm(q * rotation);
    }

    public void LookAt(Vector3 worldPosition)
    {
        var d = worldPosition - position;
        if (d.magnitude > 1e-6f) rotation = Quaternion.LookRotation(d);
    }
}
