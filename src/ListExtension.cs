using System.Collections.Generic;

public static class ListExtension
{
    /// <summary>
    /// A random entry, or the default value for an empty list.
    /// </summary>
    public static T GetRandom<T>(this List<T> list)
    {
        if (list.Count == 0)
            return default(T);

        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// A new list without null entries, destroyed Unity objects included.
    /// </summary>
    public static List<T> RemoveNullRefs<T>(this List<T> list)
    {
        return list.FindAll(item => item is UnityEngine.Object ? (item as UnityEngine.Object) != null : item != null);
    }
}
