using UnityEngine;

/// <summary>
/// Use NMBColor attribute to use NGUI colors!
/// </summary>
public class NMBColorAttribute : PropertyAttribute
{
	/// <summary>
	/// Marker only; it carries no data of its own.
	/// </summary>
	public NMBColorAttribute()
	{
    }
}

/// <summary>
/// Use NMBName attribute to link to your NameGeneration pathway!
/// </summary>
public class NMBNameAttribute : PropertyAttribute
{
    public NMBNameAttribute()
	{
		
	}
}
