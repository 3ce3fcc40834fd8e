// Stand-in for the Unity engine's runtime: the frame loop, messages sent by name, Invoke, deferred
// Destroy, Instantiate, scene loading from the host's layout files, Resources, and the host-facing
// calls (Host) that the player and the tests use to run frames, tap, type, pick, drag and press keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// What the host (the player, or a test) calls to run the program.
    /// </summary>
    public static class Host
    {
        public static string ResourcesFolder;

        /// <summary>Seconds of game time one frame takes.</summary>
        public static float FrameTime = 0.05f;

        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;

        /// <summary>Exceptions thrown by the app's code during messages and events.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static float Time
        {
            get { return Engine.time; }
        }

        public static IReadOnlyList<GameObject> Roots
        {
            get { return Engine.roots; }
        }

        public static void SetPersistentDataPath(string path)
        {
            Application.persistentDataPath = path;
        }

        public static void RegisterScene(string name, string layoutFile)
        {
            Engine.scenes[name] = layoutFile;
        }

        /// <summary>
        /// Empties the scene, timers, tweens, input and records, for a fresh start.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in Engine.roots.ToList())
            {
                Engine.MarkDestroyed(go);
            }
            Engine.roots.Clear();
            Engine.invokes.Clear();
            Engine.destroys.Clear();
            Engine.prefabs.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Engine.pendingScene = null;
            Engine.time = 0;
            Input.keysDown.Clear();
            Input.touches.Clear();
            Engine.tapTarget = null;
            Engine.dragTarget = null;
            OpenedUrls.Clear();
            Errors.Clear();
            QuitRequested = false;
        }

        public static void LoadScene(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        public static void RunFrame()
        {
            Engine.RunFrame();
        }

        /// <summary>
        /// True when no scene load, Start, Invoke, tween, destroy or input is waiting.
        /// </summary>
        public static bool IsIdle
        {
            get
            {
                return Engine.pendingScene == null && Engine.invokes.Count == 0 && Engine.destroys.Count == 0
                    && DG.Tweening.DOTween.tweens.Count == 0 && Input.keysDown.Count == 0
                    && Engine.tapTarget == null && Engine.dragTarget == null
                    && !Engine.ActiveBehaviours().Any(b => !b.started);
            }
        }

        /// <summary>
        /// Runs frames until nothing is pending, for at most maxSeconds of game time.
        /// </summary>
        public static void RunUntilIdle(float maxSeconds = 5f)
        {
            float end = Engine.time + maxSeconds;
            do
            {
                Engine.RunFrame();
            }
            while (!IsIdle && Engine.time < end && !QuitRequested);
        }

        /// <summary>The key is down in the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        /// <summary>
        /// A touch that ends in the next frame on target: Update sees it first, then the target
        /// gets pointer-up and click.
        /// </summary>
        public static void Tap(GameObject target)
        {
            Engine.tapTarget = target;
            Input.touches.Add(new Touch { phase = TouchPhase.Ended });
        }

        /// <summary>Begin, drag and end on target in the next frame, moving by dy.</summary>
        public static void Drag(GameObject target, float dy)
        {
            Engine.dragTarget = target;
            Engine.dragDelta = dy;
        }

        /// <summary>Sets the field's text, then ends the edit.</summary>
        public static void Type(InputField field, string text)
        {
            field.text = text;
            Engine.Safely(() => field.onEndEdit.Invoke(text));
        }

        /// <summary>Chooses option index of the dropdown and closes its list.</summary>
        public static void Pick(Dropdown dropdown, int index)
        {
            Engine.Safely(() => dropdown.value = index);
            dropdown.Hide();
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, string> scenes = new Dictionary<string, string>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        internal static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
        internal static string pendingScene;
        internal static float time;
        internal static GameObject tapTarget;
        internal static GameObject dragTarget;
        internal static float dragDelta;

        static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

        internal static void Safely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Host.Errors.Add(e);
                Console.Error.WriteLine("error: " + e);
            }
        }

        /// <summary>
        /// Calls the named message on the component, public or not, when it has one.
        /// </summary>
        internal static void Send(Component component, string message, params object[] args)
        {
            var key = Tuple.Create(component.GetType(), message);
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (var t = component.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[key] = method;
            }
            if (method != null)
            {
                Safely(() => method.Invoke(component, args));
            }
        }

        internal static void Wake(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            // OnEnable goes to every component of an active object here, disabled behaviours
            // included, unlike Unity, which sends it only to behaviours that are enabled.
            if (component.gameObject.activeInHierarchy && !component.destroyed)
            {
                Send(component, "OnEnable");
            }
        }

        /// <summary>
        /// Awake (the first time) and OnEnable for every object of the tree that is now active.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (var c in go.components.ToList())
            {
                Wake(c);
            }
            foreach (var child in go.transform.children.ToList())
            {
                Activate(child.gameObject);
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                {
                    stack.Push(go.transform.children[i].gameObject);
                }
            }
        }

        internal static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in SceneObjects().ToList())
            {
                if (go.activeInHierarchy)
                {
                    list.AddRange(go.components.OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed));
                }
            }
            return list;
        }

        internal static void RunFrame()
        {
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }

            foreach (var b in ActiveBehaviours())
            {
                if (!b.started && b.gameObject.activeInHierarchy && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in ActiveBehaviours())
            {
                if (b.started && b.gameObject.activeInHierarchy && !b.destroyed)
                {
                    Send(b, "Update");
                }
            }

            SendPointerEvents();

            time += Host.FrameTime;
            foreach (var call in invokes.Where(i => i.Item3 <= time).ToList())
            {
                invokes.Remove(call);
                if (call.Item1 != null)
                {
                    Send(call.Item1, call.Item2);
                }
            }
            DG.Tweening.DOTween.Step(Host.FrameTime);
            foreach (var d in destroys.Where(d => d.Item2 <= time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Item1);
            }
            Input.keysDown.Clear();
            Input.touches.Clear();
        }

        static void SendPointerEvents()
        {
            var tap = tapTarget;
            tapTarget = null;
            if (tap != null && tap.activeInHierarchy)
            {
                SendToHandler<IPointerUpHandler>(tap, h => h.OnPointerUp(new PointerEventData(EventSystem.current)));
                SendToHandler<IPointerClickHandler>(tap, h => h.OnPointerClick(new PointerEventData(EventSystem.current)));
            }
            var drag = dragTarget;
            dragTarget = null;
            if (drag != null && drag.activeInHierarchy)
            {
                var data = new PointerEventData(EventSystem.current) { delta = new Vector2(0, dragDelta) };
                SendToHandler<IBeginDragHandler>(drag, h => h.OnBeginDrag(data));
                SendToHandler<IDragHandler>(drag, h => h.OnDrag(data));
                SendToHandler<IEndDragHandler>(drag, h => h.OnEndDrag(data));
            }
        }

        /// <summary>
        /// Sends to the handlers of the nearest object, from target up, that has any.
        /// </summary>
        static void SendToHandler<T>(GameObject target, Action<T> send)
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                // Handlers are taken whether or not their behaviour is enabled, unlike Unity's
                // event system, which skips components that are not active and enabled.
                var handlers = t.gameObject.components.OfType<T>().ToList();
                if (handlers.Count > 0)
                {
                    foreach (var h in handlers)
                    {
                        Safely(() => send(h));
                    }
                    return;
                }
            }
        }

        internal static void ScheduleInvoke(MonoBehaviour behaviour, string method, float delay)
        {
            invokes.Add(Tuple.Create(behaviour, method, time + delay));
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null)
            {
                destroys.Add(Tuple.Create(obj, time + delay));
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            var component = obj as Component;
            if (component != null && !(component is Transform))
            {
                // A destroyed component gets no OnDisable or OnDestroy in this stub, unlike Unity,
                // which sends both before it goes.
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            // Destroying a Transform removes its whole object here, unlike Unity, which refuses to
            // destroy a Transform and logs an error instead.
            var go = component != null ? component.gameObject : (GameObject)obj;
            go.transform.SetParent(null);
            roots.Remove(go);
            // The object and its children are only marked destroyed, with no OnDisable or
            // OnDestroy, both of which Unity sends.
            MarkDestroyed(go);
        }

        internal static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
            {
                c.destroyed = true;
            }
            foreach (var child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        static void LoadSceneNow(string name)
        {
            foreach (var go in roots.ToList())
            {
                // The old scene's objects are only marked destroyed, with no OnDisable or
                // OnDestroy, which Unity sends when it unloads a scene.
                MarkDestroyed(go);
            }
            roots.Clear();
            invokes.Clear();
            destroys.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            var doc = new XmlDocument();
            doc.Load(scenes[name]);
            var built = LayoutLoader.Build(doc.DocumentElement, false);
            roots.AddRange(built);
            foreach (var go in built)
            {
                Activate(go);
            }
        }

        internal static Object LoadResource(string path)
        {
            var full = Path.Combine(Host.ResourcesFolder, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault();
            if (file == null)
            {
                return null;
            }
            switch (Path.GetExtension(file))
            {
                case ".png":
                    var texture = new Texture2D(0, 0);
                    texture.LoadImage(File.ReadAllBytes(file));
                    texture.name = Path.GetFileNameWithoutExtension(file);
                    return texture;
                case ".prefab":
                    GameObject prefab;
                    if (!prefabs.TryGetValue(file, out prefab))
                    {
                        var doc = new XmlDocument();
                        doc.Load(file);
                        prefab = LayoutLoader.Build(doc.DocumentElement, true)[0];
                        prefabs[file] = prefab;
                    }
                    return prefab;
                default:
                    return new TextAsset { bytes = File.ReadAllBytes(file), name = Path.GetFileNameWithoutExtension(file) };
            }
        }

        internal static Type ComponentType(string name)
        {
            Type type;
            if (!componentTypes.TryGetValue(name, out type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a =>
                    {
                        try { return a.GetTypes(); }
                        catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
                    })
                    .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                if (type == null)
                {
                    throw new InvalidOperationException("layout names unknown component type " + name);
                }
                componentTypes[name] = type;
            }
            return type;
        }

        /// <summary>
        /// A copy of the tree with its own components and state; references inside it point
        /// into the copy. The copy is a scene root named "Name(Clone)".
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                var component = pair.Value as Component;
                if (component != null && !(component is Transform))
                {
                    RemapFields(component, map);
                }
            }
            roots.Add(copy);
            Activate(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            var rect = (RectTransform)copy.transform;
            var sourceRect = (RectTransform)source.transform;
            rect.localPosition = sourceRect.localPosition;
            rect.localEulerAngles = sourceRect.localEulerAngles;
            rect.sizeDelta = sourceRect.sizeDelta;
            map[source] = copy;
            map[source.transform] = rect;
            foreach (var c in source.components.Skip(1))
            {
                var cc = c.ShallowCopy();
                cc.gameObject = copy;
                cc.awoken = false;
                cc.started = false;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(rect, false);
            }
            return copy;
        }

        static void RemapFields(Component component, Dictionary<Object, Object> map)
        {
            for (var t = component.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(component);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped))
                    {
                        f.SetValue(component, mapped);
                    }
                    else if (value is UnityEventBase)
                    {
                        f.SetValue(component, Activator.CreateInstance(value.GetType()));
                    }
                    else if (value is Array)
                    {
                        f.SetValue(component, ((Array)value).Clone());
                    }
                    else if (value is IList && value.GetType().IsGenericType)
                    {
                        f.SetValue(component, Activator.CreateInstance(value.GetType(), value));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds objects from a layout file: GameObject elements (name, active, tag) hold children
    /// and components; a component's attributes set its public members, and a member of an
    /// object type takes a path that starts at a top-level object of the same file.
    /// </summary>
    internal static class LayoutLoader
    {
        internal static List<GameObject> Build(XmlElement root, bool template)
        {
            var tops = new List<GameObject>();
            var refs = new List<Action<List<GameObject>>>();
            var elements = root.Name == "GameObject" ? new[] { root } : root.ChildNodes.OfType<XmlElement>().ToArray();
            foreach (var e in elements)
            {
                tops.Add(BuildObject(e, template, refs));
            }
            foreach (var r in refs)
            {
                r(tops);
            }
            return tops;
        }

        static GameObject BuildObject(XmlElement e, bool template, List<Action<List<GameObject>>> refs)
        {
            var go = new GameObject(e.GetAttribute("name"), true);
            if (e.GetAttribute("active") == "false")
            {
                go.SetActive(false);
            }
            if (e.HasAttribute("tag"))
            {
                go.tag = e.GetAttribute("tag");
            }
            foreach (var child in e.ChildNodes.OfType<XmlElement>())
            {
                if (child.Name == "GameObject")
                {
                    BuildObject(child, template, refs).transform.SetParent(go.transform, false);
                    continue;
                }
                var component = go.AddComponent(Engine.ComponentType(child.Name));
                foreach (XmlAttribute attribute in child.Attributes)
                {
                    SetMember(component, attribute.Name, attribute.Value, refs);
                }
            }
            go.isTemplate = template;
            return go;
        }

        static void SetMember(Component component, string name, string value, List<Action<List<GameObject>>> refs)
        {
            var field = component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
            var property = component.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            var type = field != null ? field.FieldType : property != null ? property.PropertyType : null;
            if (type == null)
            {
                throw new InvalidOperationException(component.GetType().Name + " has no member " + name);
            }
            Action<object> set = v =>
            {
                if (field != null) field.SetValue(component, v);
                else property.SetValue(component, v);
            };
            if (typeof(Object).IsAssignableFrom(type))
            {
                refs.Add(tops =>
                {
                    var parts = value.Split(new[] { '/' }, 2);
                    var top = tops.First(t => t.name == parts[0]).transform;
                    var go = (parts.Length == 1 ? top : top.Find(parts[1])).gameObject;
                    set(type == typeof(GameObject) ? (object)go : go.GetComponent(type));
                });
            }
            else if (type.IsEnum)
            {
                set(Enum.Parse(type, value));
            }
            else
            {
                set(Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}
