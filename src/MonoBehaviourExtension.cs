using UnityEngine;

public static class MonoBehaviourExtension
{
    /// <summary>
    /// The wait runs on CoroutineManager's persistent object, so it outlives the caller: the
    /// action may run after the caller was destroyed.
    /// </summary>
    public static DelayedActionReference DelayedAction(this MonoBehaviour self, System.Action action, float delay)
    {
        DelayedActionReference reference = new DelayedActionReference();
        CoroutineManager.Instance.StartCoroutine(reference.Run(action, delay));
        return reference;
    }
}
