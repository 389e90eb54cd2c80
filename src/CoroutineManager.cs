/*
 * Empty component; MonoSingleton creates its instance on first access and keeps it across scenes.
 */
using UnityEngine;

public class CoroutineManager : MonoSingleton<CoroutineManager>
{
}
