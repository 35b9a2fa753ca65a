// A plain stand-in for the Unity engine: objects, components and the scene tree, with only the
// members that the game's scripts and the player call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies a GameObject with its children and components into the open scene, named
        /// "name(Clone)". Button listeners that call a component of the copied tree are bound to
        /// that component's copy, as the editor's bindings are.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<object, object> copies = new Dictionary<object, object>();
            GameObject copy = (original as GameObject).Copy(null, copies);
            copy.name += "(Clone)";
            foreach (object c in copies.Values)
            {
                (c as Button)?.Rebind(copies);
            }
            return copy as T;
        }

        /// <summary>
        /// Takes the object and its children out of its scene at once; a second call does nothing.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.MoveTo(null);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject).MoveTo(SceneManager.dontDestroyOnLoad);
        }
    }

    public class GameObject : Object
    {
        private bool active = true;
        private Scene scene;
        private readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) : this(name, SceneManager.GetActiveScene()) { }

        /// <summary>
        /// With a null scene the object belongs to no scene, as a loaded prefab does.
        /// </summary>
        internal GameObject(string name, Scene scene)
        {
            this.name = name;
            transform = new Transform(this);
            MoveTo(scene);
        }

        /// <summary>
        /// Finds an active object whose name, or whose path of names ending in it ("A/B/C"), is
        /// the one given, in the open scene and among the objects kept across scenes.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (Scene s in new[] { SceneManager.GetActiveScene(), SceneManager.dontDestroyOnLoad })
            {
                foreach (GameObject root in s.GetRootGameObjects())
                {
                    GameObject found = root.FindActive(path);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        private GameObject FindActive(string[] path)
        {
            if (!active)
                return null;
            Transform t = transform;
            for (int i = path.Length - 1; t != null && t.gameObject.name == path[i]; i--, t = t.parent)
            {
                if (i == 0)
                    return this;
            }
            foreach (Transform child in transform)
            {
                GameObject found = child.gameObject.FindActive(path);
                if (found != null)
                    return found;
            }
            return null;
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T t)
                    return t;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Takes the object from its parent or scene and, unless target is null, makes it a root
        /// of target.
        /// </summary>
        internal void MoveTo(Scene target)
        {
            transform.parent?.children.Remove(transform);
            transform.parent = null;
            scene?.roots.Remove(this);
            scene = target;
            target?.roots.Add(this);
        }

        internal GameObject Copy(Transform parent, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(name, parent == null ? SceneManager.GetActiveScene() : null);
            copy.active = active;
            if (parent != null)
                copy.transform.SetParent(parent);
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component c in components)
            {
                Component cc = c.Clone();
                cc.gameObject = copy;
                copy.components.Add(cc);
                copies[c] = cc;
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(copy.transform, copies);
            }
            return copy;
        }

        /// <summary>
        /// Runs Start once on each script of this active object and its active children.
        /// </summary>
        internal void Start()
        {
            if (!active)
                return;
            foreach (Component c in components.ToArray())
            {
                MethodInfo start = c.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (c is MonoBehaviour && start != null)
                    ((Action)Delegate.CreateDelegate(typeof(Action), c, start))();
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Start();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component { }

    /// <summary>
    /// Positions and scales are kept as they are set; nothing here lays anything out.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        internal Transform(GameObject owner)
        {
            gameObject = owner;
        }

        public void SetParent(Transform p)
        {
            gameObject.MoveTo(null);
            parent = p;
            p.children.Add(this);
        }

        /// <summary>
        /// Finds a child by its path of names ("a/b"), inactive ones too.
        /// </summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t?.children.Find(c => c.gameObject.name == part);
            }
            return t;
        }

        /// <summary>
        /// Yields a copy of the children, so that destroying them inside the loop is safe.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
