// A plain stand-in for the Unity engine: the small engine types the game's scripts call.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Raised by Quit; the player ends its loop on it, and nothing ends the process.
        /// </summary>
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    /// <summary>
    /// Reads Resources/X.txt as a TextAsset and Resources/X.prefab as a GameObject from beside the
    /// build output; a missing file gives null.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (typeof(T) == typeof(TextAsset))
                return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
            return Load(path) as T;
        }

        /// <summary>
        /// A prefab is one line per object: its path from the root (the first line is the root's
        /// name), then its components by type name; a '-' before the path makes it start inactive.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (!File.Exists(file))
                return null;
            GameObject root = null;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                string objectPath = words[0].TrimStart('-');
                int slash = objectPath.LastIndexOf('/');
                GameObject obj = new GameObject(objectPath.Substring(slash + 1), null);
                if (root == null)
                    root = obj;
                else
                    obj.transform.SetParent(slash < 0 ? root.transform : root.transform.Find(objectPath.Substring(0, slash)));
                obj.SetActive(!words[0].StartsWith("-"));
                for (int i = 1; i < words.Length; i++)
                {
                    obj.AddComponent(ComponentType(words[i]));
                }
            }
            return root;
        }

        private static Type ComponentType(string name)
        {
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (string space in new[] { "", "UnityEngine.", "UnityEngine.UI.", "TMPro." })
                {
                    Type t = a.GetType(space + name);
                    if (t != null && typeof(Component).IsAssignableFrom(t))
                        return t;
                }
            }
            throw new TypeLoadException("No component type " + name);
        }
    }
}
