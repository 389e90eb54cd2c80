// Stand-in for HeavyDutyInspector: the inspector attributes src uses but does not define; they take the arguments src passes and store nothing
using UnityEngine;

namespace HeavyDutyInspector
{
	/// <summary>Hides the field unless the named bool equals the given state, or the named enum has one of the given values.</summary>
	public class HideConditionalAttribute : PropertyAttribute
	{
		public HideConditionalAttribute(string conditionVariableName, bool visibleState) { }

		public HideConditionalAttribute(string conditionVariableName, params int[] enumValues) { }
	}

	/// <summary>Lets the inspector pick one component of the referenced object.</summary>
	public class ComponentSelectionAttribute : PropertyAttribute
	{
	}

	/// <summary>Draws a button that calls the named method of the inspected behaviour.</summary>
	public class ButtonAttribute : PropertyAttribute
	{
		public ButtonAttribute(string buttonText, string buttonFunction, bool hideVariable) { }
	}
}
