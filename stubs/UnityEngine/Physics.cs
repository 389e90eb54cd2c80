// Stand-in for UnityEngine: colliders (all spheres), Rigidbody, Collision and the physics step
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Every enabled collider is treated as a sphere scaled by its largest scale axis, and any other
/// collider type as radius 0.5, unlike Unity, which uses each collider's real shape.
/// </summary>
public class Collider : Component
{
    [SerializeField] internal bool m_Enabled = true;
    [SerializeField] internal bool m_IsTrigger;

    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    public bool isTrigger { set => m_IsTrigger = value; }

    // The Rigidbody on this object or its nearest ancestor.
    public Rigidbody attachedRigidbody
    {
        get
        {
            for (var t = go.tr; t is object; t = t.m_Parent)
                foreach (var c in t.go.comps) if (c is Rigidbody r) return r;
            return null;
        }
    }
}

public class SphereCollider : Collider
{
    [SerializeField] internal float m_Radius = 0.5f;
    public float radius { get => m_Radius; set => m_Radius = value; }
}

public class Rigidbody : Component
{
    [SerializeField] Vector3 m_Velocity;
    [SerializeField] bool m_UseGravity = true;
    Vector3 force;

    public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }
    public bool useGravity { set => m_UseGravity = value; }
    public void AddForce(Vector3 force) => this.force += force;

    // Mass 1: the accumulated force is the acceleration.
    internal void Integrate(float dt)
    {
        m_Velocity += (force + (m_UseGravity ? new Vector3(0f, -9.81f, 0f) : Vector3.zero)) * dt;
        force = Vector3.zero;
        transform.position += m_Velocity * dt;
    }
}

public class Collision
{
    internal Collision(Collider other) { collider = other; }
    public Collider collider { get; }
}

internal static class Sim
{
    internal static readonly Dictionary<(int, int), (Collider a, Collider b, bool trigger)> pairs = new Dictionary<(int, int), (Collider, Collider, bool)>();

    static float Radius(Collider c)
    {
        var s = c.go.tr.lossyScale;
        return (c is SphereCollider sc ? sc.m_Radius : 0.5f) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
    }

    internal static void Step(float dt)
    {
        var cols = new List<Collider>();
        foreach (var g in Host.objects.ToArray())
            if (g.activeInHierarchy)
                foreach (var c in g.comps)
                    if (c is Rigidbody r) r.Integrate(dt);
                    else if (c is Collider k && k.m_Enabled) cols.Add(k);
        var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
        var enter = new List<(Collider a, Collider b, bool trigger)>();
        for (int i = 0; i < cols.Count; i++)
            for (int j = i + 1; j < cols.Count; j++)
            {
                Collider a = cols[i], b = cols[j];
                Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                if (ReferenceEquals(a.go, b.go) || (ra is object && ReferenceEquals(ra, rb))) continue;
                bool trigger = a.m_IsTrigger || b.m_IsTrigger;
                // Trigger pairs count here even when neither side has a Rigidbody, unlike Unity,
                // which sends trigger messages only when one side has one.
                if (!trigger && ra is null && rb is null) continue;
                if (Vector3.Distance(a.go.tr.position, b.go.tr.position) >= Radius(a) + Radius(b)) continue;
                var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                now[key] = (a, b, trigger);
                if (!pairs.ContainsKey(key)) enter.Add((a, b, trigger));
            }
        var exit = new List<(Collider a, Collider b, bool trigger)>();
        // Only trigger pairs get an exit here, and no Stay messages are sent, unlike Unity, which
        // also sends OnCollisionExit and the Stay messages.
        foreach (var p in pairs) if (p.Value.trigger && !now.ContainsKey(p.Key)) exit.Add(p.Value);
        pairs.Clear();
        foreach (var p in now) pairs[p.Key] = p.Value;
        foreach (var (a, b, _) in exit) { Tell(a, "OnTriggerExit", b); Tell(b, "OnTriggerExit", a); }
        foreach (var (a, b, trigger) in enter)
            if (trigger) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
            else { Tell(a, "OnCollisionEnter", new Collision(b)); Tell(b, "OnCollisionEnter", new Collision(a)); }
    }

    // To the collider's object and, when different, its rigidbody's object.
    static void Tell(Collider c, string message, object arg)
    {
        if (c.destroyed) return;
        var rb = c.attachedRigidbody;
        Tell(c.go, message, arg);
        if (rb is object && !ReferenceEquals(rb.go, c.go)) Tell(rb.go, message, arg);
    }

    static void Tell(GameObject g, string message, object arg)
    {
        foreach (var c in g.comps.ToArray())
            if (c is Behaviour && c.live && !c.destroyed) Host.Send(c, message, new[] { arg });
    }
}
