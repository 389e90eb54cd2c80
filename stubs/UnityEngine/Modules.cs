// Stand-in for UnityEngine: the UI Image, UnityEvent and the SceneManagement scene handle
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Image : Graphic { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Listeners added here are serialized and so copied by Instantiate, while Unity keeps
        /// AddListener calls out of serialization.
        /// </summary>
        [SerializeField] List<UnityAction> m_Calls = new();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void Invoke() { foreach (var call in m_Calls.ToArray()) call(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;
        public string name => m_Name ?? "";
    }

    public static class SceneManager
    {
        static Scene active;
        public static Scene GetActiveScene() => active;
        public static Scene CreateScene(string sceneName) => new Scene { m_Name = sceneName };
        public static void SetActiveScene(Scene scene) { active = scene; }
        internal static void Reset() => active = default;
    }
}
