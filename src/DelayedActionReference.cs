using System.Collections;
using UnityEngine;

/// <summary>
/// Handle on an action waiting in CoroutineManager; Cancel keeps it from running.
/// </summary>
public class DelayedActionReference
{
    bool cancelled;

    public void Cancel()
    {
        cancelled = true;
    }

    public IEnumerator Run(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (!cancelled)
            action();
    }
}
