/*
 * Instantiator that draws from the manager's PrefabList whose id is buffListID. Placeholders
 * sharing a list therefore get no repeats until that list's pool runs out. The preview reads the
 * entry at indexPlaceHolder without using up a draw, and both return null without a manager or a
 * matching list.
 */
using UnityEngine;

public class PrefabInstantiatorMultiRandomNoReplacement : PrefabInstantiator
{
    public int indexPlaceHolder;
    public int buffListID = -1;

    public override GameObject GetPrefabToGenerate()
    {
        if (PrefabInstantiatorManager.Instance != null)
        {
            GameObject nextGo = PrefabInstantiatorManager.Instance.GetRandomPrefab(buffListID);
            if (nextGo != null)
            {
                return nextGo;
            }
        }
        return null;
    }

    public override GameObject GetPrefabToShow()
    {
        if (PrefabInstantiatorManager.Instance != null)
        {
            GameObject nextGo = PrefabInstantiatorManager.Instance.GetItemAt(indexPlaceHolder, buffListID);
            if (nextGo != null)
            {
                return nextGo;
            }
        }
        return null;
    }
}
