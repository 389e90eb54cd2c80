// Stand-in for UnityEngine: enums, LayerMask and the inspector/serialization attributes
using System;

namespace UnityEngine;

/// <summary>
/// Header and Range here drop their arguments and LayerMask is empty, unlike Unity, which stores
/// the text, the limits and the mask bits.
/// </summary>
public enum KeyCode
{
    Return = 13, Space = 32, A = 97
}

public enum Space { World = 0, Self = 1 }

public enum SendMessageOptions { DontRequireReceiver = 1 }

public struct LayerMask { }

public abstract class PropertyAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
public class HeaderAttribute : PropertyAttribute
{
    public HeaderAttribute(string header) { }
}

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public sealed class RangeAttribute : PropertyAttribute
{
    public RangeAttribute(float min, float max) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

// AddComponent adds the named component first when it is missing.
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;
    public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
}
