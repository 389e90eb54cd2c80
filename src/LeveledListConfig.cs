/*
 * Picks prefabs for a level from level-tagged items with probabilities. Items above the requested
 * level are dropped first. Then either every remaining item gets its own roll, or one item is
 * drawn by weight from those at the highest remaining level.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class LeveledListConfig : ScriptableObject
{
    public List<LeveledItem> leveledItems = new List<LeveledItem>();

    public bool calculateForAllItems;

    public List<Transform> GetItems(int level)
    {
        List<LeveledItem> temp = leveledItems.Where(li => li.level <= level).ToList();
        Debug.Log(level);

        if (temp.Count == 0)
        {
            return new List<Transform>();
        }

        List<Transform> result = new List<Transform>();

        if (calculateForAllItems)
        {
            foreach (LeveledItem item in temp)
            {
                if (Rand.Range(0, 1) < item.probability)
                {
                    result.Add(item.prefab);
                }
            }
        }
        else
        {
             temp.Sort((x, y) => Comparer.Default.Compare(x.level, y.level));
           // Only the top level survives: for items at levels 1, 2 and 2 and a request of 5, the
           // two level-2 items remain.
           temp = temp.Where(li => li.level == temp.Last().level).ToList();
            float totalProb = 0;

            foreach (LeveledItem item in temp)
            {
                totalProb += item.probability;
            }

            // The pick uses running sums: probabilities 1 and 3 give a total of 4, and a roll of
            // 2.5 passes the first sum of 1 and stops at 4, choosing the second item.
            float rand = Rand.Range(0, totalProb);
            float val = 0;
            foreach (LeveledItem item in temp)
            {
                val += item.probability;
                
                if (rand < val)
                {
                    result.Add(item.prefab);
                    break;
                }
            }
        }

        Debug.Log(result);

        return result;
    }
}
