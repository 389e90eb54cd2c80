// Stand-in for HeavyDutyInspector: NamedMonoBehaviour, the global-namespace MonoBehaviour base of old HDI
using UnityEngine;

public class NamedMonoBehaviour : MonoBehaviour
{
}
