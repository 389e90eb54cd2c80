// Stand-in for HeavyDutyInspector: the inspector attributes src uses but does not define; they keep their arguments
using UnityEngine;

namespace HeavyDutyInspector
{
	/// <summary>Hides the field unless the named bool equals the given state, or the named enum has one of the given values.</summary>
	public class HideConditionalAttribute : PropertyAttribute
	{
		public string ConditionVariableName { get; }
		public bool VisibleState { get; }
		public int[] EnumValues { get; }

		public HideConditionalAttribute(string conditionVariableName, bool visibleState)
		{
			ConditionVariableName = conditionVariableName;
			VisibleState = visibleState;
		}

		public HideConditionalAttribute(string conditionVariableName, params int[] enumValues)
		{
			ConditionVariableName = conditionVariableName;
			EnumValues = enumValues;
		}
	}

	/// <summary>Lets the inspector pick one component of the referenced object.</summary>
	public class ComponentSelectionAttribute : PropertyAttribute
	{
	}

	/// <summary>Draws a button that calls the named method of the inspected behaviour.</summary>
	public class ButtonAttribute : PropertyAttribute
	{
		public string ButtonText { get; }
		public string ButtonFunction { get; }
		public bool HideVariable { get; }

		public ButtonAttribute(string buttonText, string buttonFunction, bool hideVariable)
		{
			ButtonText = buttonText;
			ButtonFunction = buttonFunction;
			HideVariable = hideVariable;
		}
	}
}
