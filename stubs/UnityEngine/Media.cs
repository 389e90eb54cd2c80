// Stand-in for UnityEngine: renderers, materials, textures, lights, cameras, animation and audio (state only, nothing drawn or heard)
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Renderer : Component
{
    [SerializeField] bool m_Enabled = true;
    [SerializeField] Material[] m_Materials = new Material[0];
    readonly HashSet<Material> instances = new();   // this renderer's own copies

    public bool enabled { get => m_Enabled; set => m_Enabled = value; }

    public Material sharedMaterial
    {
        get => m_Materials.Length > 0 ? m_Materials[0] : null;
        set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
    }

    public Material[] sharedMaterials
    {
        get => (Material[])m_Materials.Clone();
        set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
    }

    public Material material => m_Materials.Length > 0 ? Own(0) : null;

    // Reading hands out per-renderer copies; the array returned is a copy to assign back.
    public Material[] materials
    {
        get { for (int i = 0; i < m_Materials.Length; i++) Own(i); return (Material[])m_Materials.Clone(); }
        set => sharedMaterials = value;
    }

    Material Own(int i)
    {
        var m = m_Materials[i];
        if (m is null || instances.Contains(m)) return m;
        var c = new Material(m) { name = m.name + " (Instance)" };
        instances.Add(c);
        return m_Materials[i] = c;
    }
}

public class MeshRenderer : Renderer { }
public class ParticleSystemRenderer : Renderer { }
public class TrailRenderer : Renderer { }
public class ParticleSystem : Component { }

public class Material : Object
{
    readonly Dictionary<string, float> floats = new();
    readonly Dictionary<string, Color> colors = new();
    readonly Dictionary<string, Texture> textures = new();
    readonly HashSet<string> keywords = new();

    public Material(string name) { m_Name = name; }

    public Material(Material source)
    {
        m_Name = source.m_Name;
        floats = new Dictionary<string, float>(source.floats);
        colors = new Dictionary<string, Color>(source.colors);
        textures = new Dictionary<string, Texture>(source.textures);
        keywords = new HashSet<string>(source.keywords);
        mainTextureOffset = source.mainTextureOffset;
    }

    public Vector2 mainTextureOffset { get; set; }
    /// <summary>
    /// This is true only for names given a value on this material or on the material it was copied
    /// from; Unity answers from the shader's declared properties, so there a name can be true
    /// before any value is set.
    /// </summary>
    public bool HasProperty(string name) => name != null && (floats.ContainsKey(name) || colors.ContainsKey(name) || textures.ContainsKey(name));
    public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    public void SetFloat(string name, float value) => floats[name] = value;
    public Color GetColor(string name) => colors.TryGetValue(name, out var v) ? v : default;
    public void SetColor(string name, Color value) => colors[name] = value;
    public void SetTexture(string name, Texture value) => textures[name] = value;
    public void EnableKeyword(string keyword) => keywords.Add(keyword);
    public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
}

public class Texture : Object { }

public class Light : Behaviour
{
    [SerializeField] float m_Intensity = 1f;
    [SerializeField] Color m_Color = Color.white;
    public float intensity { get => m_Intensity; set => m_Intensity = value; }
    public Color color { get => m_Color; set => m_Color = value; }
}

public class Projector : Behaviour
{
    [SerializeField] Material m_Material;
    public Material material { get => m_Material; set => m_Material = value; }
}

public class Camera : Behaviour
{
    // The first enabled camera on an active object tagged MainCamera.
    public static Camera main
    {
        get
        {
            foreach (var g in Host.objects.ToArray())
                if (g.m_Tag == "MainCamera" && g.activeInHierarchy)
                    foreach (var c in g.comps) if (c is Camera cam && cam.enabled) return cam;
            return null;
        }
    }
}

public class AnimationClip : Object
{
    public AnimationClip(string name, float length) { m_Name = name; this.length = length; }
    public float length { get; }
}

public class AnimationState
{
    internal AnimationState(AnimationClip clip) { this.clip = clip; }
    public AnimationClip clip { get; }
    public float time { get; set; }
    public float speed { get; set; } = 1f;
    public int layer { get; set; }
    public bool enabled { get; set; }   // playing
    public float length => clip != null ? clip.length : 0f;
    public float normalizedTime { set => time = value * length; }
    internal void Halt() { enabled = false; time = 0f; }
}

public class Animation : Behaviour
{
    [SerializeField] AnimationClip m_Clip;
    [SerializeField] List<string> m_Names = new();
    [SerializeField] List<AnimationClip> m_Clips = new();
    Dictionary<string, AnimationState> states;

    Dictionary<string, AnimationState> States
    {
        get
        {
            if (states == null)
            {
                states = new Dictionary<string, AnimationState>();
                for (int i = 0; i < m_Names.Count; i++) states[m_Names[i]] = new AnimationState(m_Clips[i]);
            }
            return states;
        }
    }

    public AnimationClip clip { set => m_Clip = value; }
    public AnimationState this[string name] => States.TryGetValue(name, out var s) ? s : null;

    public void AddClip(AnimationClip clip, string newName)
    {
        var s = States;
        m_Names.Add(newName);
        m_Clips.Add(clip);
        s[newName] = new AnimationState(clip);
    }

    public bool Play() => m_Clip != null && Play(m_Clip.name);

    // Rewinds the state and plays it; others on its layer stop.
    public bool Play(string animation)
    {
        var s = this[animation];
        if (s == null) return false;
        Solo(s);
        // Unity leaves a state that is already playing where it is and only stops the others,
        // while this always rewinds.
        s.time = 0f;
        return true;
    }

    // Nothing is blended: the state just plays from where it is.
    public void CrossFade(string animation, float fadeLength)
    {
        var s = this[animation];
        if (s != null) Solo(s);
    }

    void Solo(AnimationState s)
    {
        foreach (var o in States.Values) if (o != s && o.layer == s.layer) o.Halt();
        s.enabled = true;
    }

    public void Stop(string name) => this[name]?.Halt();
    public bool IsPlaying(string name) => this[name]?.enabled == true;

    // There is no pose to apply.
    public void Sample() { }

    void Update()
    {
        // There is no wrap mode, so every state stops and rewinds at its clip's end, as a
        // non-looping clip does in Unity, where a looping wrap mode could repeat it; a state
        // without a clip stops on its first update.
        foreach (var s in States.Values)
            if (s.enabled) { s.time += Time.deltaTime * s.speed; if (s.time >= s.length) s.Halt(); }
    }
}

public class Animator : Behaviour
{
    readonly Dictionary<int, string> current = new();
    public void CrossFade(string stateName, float transitionDuration) => CrossFade(stateName, transitionDuration, -1);
    /// <summary>
    /// The state becomes current at once here, while Unity makes the switch on a later update and
    /// keeps the old state current while the transition runs.
    /// </summary>
    public void CrossFade(string stateName, float transitionDuration, int layer) => current[layer < 0 ? 0 : layer] = stateName;
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(current.TryGetValue(layerIndex, out var s) ? s : null);
}

public struct AnimatorStateInfo
{
    readonly string state;
    internal AnimatorStateInfo(string state) { this.state = state; }
    public bool IsName(string name) => state != null && state == name;
}

public struct Keyframe
{
    public float time;
    public float value;
    public Keyframe(float time, float value) { this.time = time; this.value = value; }
}

[Serializable]
public class AnimationCurve
{
    [SerializeField] Keyframe[] m_Keys;

    public AnimationCurve(params Keyframe[] keys)
    {
        m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
        Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
    }

    Keyframe[] Keys => m_Keys ?? (m_Keys = new Keyframe[0]);
    public int length => Keys.Length;
    public Keyframe this[int index] => Keys[index];

    // Linear between keys, clamped at the ends.
    public float Evaluate(float time)
    {
        var k = Keys;
        if (k.Length == 0) return 0f;
        if (time <= k[0].time) return k[0].value;
        for (int i = 1; i < k.Length; i++)
            if (time < k[i].time)
                return k[i - 1].value + (k[i].value - k[i - 1].value) * (time - k[i - 1].time) / (k[i].time - k[i - 1].time);
        return k[k.Length - 1].value;
    }
}

public class AudioClip : Object
{
    internal readonly float[] data;
    internal readonly int frequency;

    public AudioClip(string name, float[] samples, int frequency)
    {
        m_Name = name;
        data = (float[])samples.Clone();
        this.frequency = frequency;
    }

    internal float length => frequency > 0 ? (float)data.Length / frequency : 0f;
}

public class AudioSource : Behaviour
{
    [SerializeField] AudioClip m_Clip;
    [SerializeField] float m_Volume = 1f;
    bool playing;
    float position;   // seconds into the clip

    public AudioClip clip { get => m_Clip; set => m_Clip = value; }
    public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp(value, 0f, 1f); }
    public bool isPlaying => playing;

    public void Play() { position = 0f; playing = m_Clip != null; }

    // The clip's samples from the play position, times the volume; zeros past the end or when silent.
    public void GetOutputData(float[] samples, int channel)
    {
        int start = m_Clip != null ? (int)(position * m_Clip.frequency) : 0;
        for (int i = 0; i < samples.Length; i++)
        {
            int j = start + i;
            samples[i] = playing && m_Clip != null && j < m_Clip.data.Length ? m_Clip.data[j] * m_Volume : 0f;
        }
    }

    void Update()
    {
        if (!playing) return;
        position += Time.deltaTime;
        if (m_Clip == null || position >= m_Clip.length) { playing = false; position = 0f; }
    }

    void OnDisable() { playing = false; }
}
