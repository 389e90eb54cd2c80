/*
 * Registers its GameObject and each listed component with SceneManager on Awake, and removes them
 * again on destroy.
 */
using UnityEngine;

public class RegisterObject : MonoBehaviour
{
    public Component[] components;

    void Awake()
    {
        SceneManager.Instance.Register(gameObject);

        foreach (var item in components)
        {
            // Each item is stored under Component rather than its concrete type, because T is
            // inferred from the array's element type.
            SceneManager.Instance.Register(item);
        }
    }

    void OnDestroy()
    {
        SceneManager.Instance.Unregister(gameObject);

        foreach (var item in components)
        {
            SceneManager.Instance.Unregister(item);
        }
    }
}
