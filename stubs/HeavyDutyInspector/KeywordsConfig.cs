// Stand-in for HeavyDutyInspector: KeywordsConfig, the keyword list asset that KeywordStringAttribute loads
using UnityEngine;

namespace HeavyDutyInspector
{
	public class KeywordsConfig : ScriptableObject
	{
	}
}
