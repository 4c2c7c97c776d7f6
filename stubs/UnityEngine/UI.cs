// Stand-in for the Unity engine, which these machines lack: the UI, events, scene management and
// assertions namespaces that the game's scripts use.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        [SerializeField] private float m_Value;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Kept within 0..1; a change is sent to the listeners.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (clamped != m_Value)
                {
                    m_Value = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }
}

namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The scene loads at the end of the frame, built by the host's builder for that name.</summary>
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.activeScene };
        }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>Present because LevelManager imports this namespace; it calls nothing in it.</summary>
    public static class Assert
    {
    }
}
