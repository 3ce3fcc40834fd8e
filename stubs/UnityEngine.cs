// Stand-in for the Unity engine (UnityEngine): the objects, components and services that the
// app's scripts call, with only the members they use. The frame loop, scenes and layout files
// live in Engine.cs; the host drives them through Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_name;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        // Unity's null semantics: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Destroy(obj, t);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isTemplate;
        bool m_active = true;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, false)
        {
            Engine.roots.Add(this);
        }

        /// <summary>
        /// Every object built here starts with a RectTransform as components[0], which the
        /// transform property casts to. Unity's new GameObject gets a plain Transform instead.
        /// </summary>
        internal GameObject(string name, bool isTemplate)
        {
            this.name = name;
            this.isTemplate = isTemplate;
            var rect = new RectTransform();
            rect.gameObject = this;
            components.Add(rect);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isTemplate || !m_active)
                {
                    return false;
                }
                var parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_active = value;
            if (!was && activeInHierarchy)
            {
                Engine.Activate(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            var own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                Engine.Wake(component);
            }
            return component;
        }

        /// <summary>
        /// A name, or a path "a/b/c" whose first part names any active object of the scene.
        /// </summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split(new[] { '/' }, 2);
            foreach (var go in Engine.SceneObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy)
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                var found = go.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal Component ShallowCopy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.ScheduleInvoke(this, methodName, time);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_parent;

        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// worldPositionStays is ignored and localPosition is left as it is. Unity, given true,
        /// changes the local position so that the world position stays put.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var go = gameObject;
            bool was = go.activeInHierarchy;
            if (m_parent != null)
            {
                m_parent.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(go);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else if (!go.isTemplate)
            {
                Engine.roots.Add(go);
            }
            if (!was && go.activeInHierarchy)
            {
                Engine.Activate(go);
            }
        }

        /// <summary>
        /// A path of child names relative to this transform; finds inactive children too.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black
        {
            get { return new Color(0, 0, 0); }
        }

        public static Color red
        {
            get { return new Color(1, 0, 0); }
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }

        public string text
        {
            get { return new StreamReader(new MemoryStream(bytes), System.Text.Encoding.UTF8, true).ReadToEnd(); }
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Takes the size from the PNG header; false when the bytes are no PNG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG is accepted here, and only its width and height are read; no pixels are
            // decoded. Unity's LoadImage also takes JPG and loads the pixel data.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is ignored in this stub, unlike Unity, which keeps it on the
            // sprite.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds path plus any extension in the Resources folder: .xml, .txt, .bytes give a
        /// TextAsset, .png a Texture2D, .prefab a template GameObject.
        /// </summary>
        public static Object Load(string path)
        {
            return Engine.LoadResource(path);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var result = Engine.LoadResource(path);
            return systemTypeInstance.IsInstanceOfType(result) ? result : null;
        }
    }

    public static class Application
    {
        static string m_persistentDataPath;

        public static string persistentDataPath
        {
            get { return m_persistentDataPath; }
            internal set
            {
                m_persistentDataPath = value;
                Directory.CreateDirectory(value);
            }
        }

        /// <summary>
        /// No browser here: the URL is recorded for the host to show.
        /// </summary>
        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
        }

        /// <summary>
        /// Recorded; the host ends.
        /// </summary>
        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    /// <summary>
    /// Strings and ints kept in a file in persistentDataPath, written on each set.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                values[line.Substring(0, tab)] = line.Substring(tab + 1);
                            }
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }

        public static int GetInt(string key)
        {
            int value;
            int.TryParse(GetString(key), out value);
            return value;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum TouchScreenKeyboardType
    {
        Default,
        NumbersAndPunctuation,
        NumberPad
    }

    /// <summary>
    /// Per-frame input that the host sets for the next frame.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }
}
