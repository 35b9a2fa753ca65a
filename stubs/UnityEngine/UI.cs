// A plain stand-in for the Unity engine: the UI components (UnityEngine.UI), events
// (UnityEngine.Events) and scenes (UnityEngine.SceneManagement) that the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        private float current;
        public float minValue;
        public float maxValue = 1;

        /// <summary>
        /// Kept within minValue and maxValue.
        /// </summary>
        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }

    public class Button : Component
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Gives a copied Button its own listeners, each one that calls an object of the copied
        /// tree bound to that object's copy.
        /// </summary>
        internal void Rebind(Dictionary<object, object> copies)
        {
            ButtonClickedEvent copy = new ButtonClickedEvent();
            foreach (UnityAction call in onClick.listeners)
            {
                copy.AddListener(call.Target != null && copies.TryGetValue(call.Target, out object target)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method)
                    : call);
            }
            onClick = copy;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public string name;
        internal readonly List<GameObject> roots = new List<GameObject>();

        public GameObject[] GetRootGameObjects()
        {
            return roots.ToArray();
        }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        private static Scene active = new Scene();
        internal static readonly Scene dontDestroyOnLoad = new Scene { name = "DontDestroyOnLoad" };

        /// <summary>
        /// Raised when a scene opens, before its scripts start; the player makes the scene's
        /// objects here.
        /// </summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static Scene GetSceneByName(string name)
        {
            return name == dontDestroyOnLoad.name ? dontDestroyOnLoad : name == active.name ? active : null;
        }

        /// <summary>
        /// Closes the open scene, all but the objects kept across scenes, opens the named one and
        /// runs Start once on each of its scripts.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in active.GetRootGameObjects())
            {
                Object.Destroy(root);
            }
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            foreach (GameObject root in active.GetRootGameObjects())
            {
                root.Start();
            }
        }
    }
}
