// Stand-in for the Unity engine, not the engine: objects, components, messages and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// The type argument is dropped, so AddComponent here never adds the required component. Unity
    /// adds it automatically when the attribute's class is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Host.Instantiate(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Instantiate(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Host.Instantiate(original, parent, true, position, rotation);

        public static void Destroy(Object obj) { if (obj != null) Host.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
        /// <summary>
        /// Any object is accepted and its root is kept. Unity applies this only to root objects or
        /// their components, and logs a warning otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, keptOnLoad, isPrefab;
        public Transform transform { get; internal set; }
        public string tag = "Untagged";
        public int layer;

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            Host.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !transform.root.gameObject.isPrefab && !destroyed;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Host.Refresh(this);
        }

        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Host.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => Component.Find<T>(this);
        public T GetComponentInChildren<T>(bool includeInactive = false) => transform.GetComponentInChildren<T>(includeInactive);

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.All().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal static T Find<T>(GameObject go)
        {
            foreach (var c in go.components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public T GetComponent<T>() => Find<T>(gameObject);
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (var c in t.gameObject.components) if (c is T x && !c.destroyed) list.Add(x);
            foreach (var child in t.children.ToArray()) Collect(child, includeInactive, list);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool enabledValue = true;
        internal bool awoken, started, enableSent;
        public bool enabled
        {
            get => enabledValue;
            set { if (enabledValue == value) return; enabledValue = value; Host.Refresh(gameObject); }
        }
        public bool isActiveAndEnabled => enabledValue && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentValue; set => SetParent(value, true); }
        public Transform root => parentValue == null ? this : parentValue.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parentValue == null ? Host.roots.IndexOf(gameObject) : parentValue.children.IndexOf(this);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        /// <summary>
        /// Only world position and rotation are kept, and localScale is left as it was. Unity also
        /// adjusts the local scale to keep the world scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            if (parentValue != null) parentValue.children.Remove(this); else Host.roots.Remove(gameObject);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this); else if (!gameObject.destroyed) Host.roots.Add(gameObject);
            if (worldPositionStays) { position = pos; rotation = rot; }
            Host.Refresh(gameObject);
        }

        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);
        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }
        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// Scale is applied per axis through lossyScale. The skew that Unity's full matrix gives a
        /// rotated child of a non-uniformly scaled parent is therefore not reproduced.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta;
        /// <summary>
        /// The pivot is always taken as the center here. Unity places the rect from its pivot
        /// field, so a pivot off center gives other x and y there.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // The size goes straight into sizeDelta, which matches Unity only when the anchors on
            // that axis coincide.
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        /// <summary>
        /// Both draw nothing, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        /// <summary>
        /// Always false, where Unity reports true when running in the editor.
        /// </summary>
        public static bool isEditor => false;
        /// <summary>
        /// The system temp folder, and settable. Unity's path is read-only and specific to each
        /// application.
        /// </summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.GetTempPath();
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 at startup, so every run gives the same numbers unless InitState is
        /// called. Unity starts from a seed that differs between runs.
        /// </summary>
        static System.Random random = new System.Random(0);
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, whereas Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public struct LayerMask
    {
        static string[] layers;
        public static int NameToLayer(string layerName)
        {
            layers ??= Host.ReadLayers();
            return Array.IndexOf(layers, layerName);
        }
    }

    /// <summary>The host's part: scene objects, the frame loop with its messages, scenes and destruction.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static int? pendingScene;
        internal static int activeScene = -1;

        public static bool QuitRequested { get; set; }
        /// <summary>The exceptions that messages threw, which Unity would have logged.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Registers a scene in build order: its name and the code that builds it.</summary>
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static string SceneName(int index) => index < 0 ? "" : scenes[index].name;
        internal static void RequestLoad(int index) => pendingScene = index;

        /// <summary>Makes an object kept out of the scene: it gets no messages, Instantiate of it makes scene objects.</summary>
        public static GameObject Prefab(string name, bool rect = false)
        {
            var go = new GameObject(name, rect) { isPrefab = true };
            roots.Remove(go);
            return go;
        }
        public static GameObject NewObject(string name, bool rect = false) => new GameObject(name, rect);

        /// <summary>Destroys every object, clears the scenes and the static state of the engine.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToArray()) DestroyNow(go);
            roots.Clear(); destroyQueue.Clear(); scenes.Clear();
            pendingScene = null; activeScene = -1; QuitRequested = false; Errors.Clear();
            SceneManagement.SceneManager.Reset();
            InputSystem.InputDevices.Reset();
            UI.Selectable.CurrentSelected = null;
            Time.time = 0;
            Physics.Reset();
        }

        /// <summary>Read-back for the host: the components of a type in the scene, active or not.</summary>
        public static List<T> FindAll<T>() => All().SelectMany(g => g.components.OfType<T>()).Where(c => !((Object)(object)c).destroyed).ToList();
        public static T Find<T>() => FindAll<T>().FirstOrDefault();
        public static T Find<T>(string objectName) => FindAll<T>().FirstOrDefault(c => ((Component)(object)c).gameObject.name == objectName);

        internal static IEnumerable<GameObject> All()
        {
            var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        static List<Behaviour> ActiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in All().ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is Behaviour b && b.enabled && !b.destroyed) list.Add(b);
            return list;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static void Send(Component c, string message, object arg = null)
        {
            var m = Method(c.GetType(), message);
            if (m == null) return;
            // As in Unity, an exception in a message is logged and the frame goes on; Errors keeps it.
            try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Debug.LogError($"{c.GetType().Name}.{message}: {e.InnerException}");
            }
        }

        /// <summary>Sends Awake, OnEnable and OnDisable as the objects under go switch.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building > 0 || go == null || !go.InScene) return;
            var stack = new Stack<Transform>(); stack.Push(go.transform);
            var order = new List<GameObject>();
            while (stack.Count > 0)
            {
                var t = stack.Pop(); order.Add(t.gameObject);
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
            foreach (var g in order)
                foreach (var c in g.components.ToArray())
                {
                    if (c is not Behaviour b || b.destroyed) continue;
                    bool active = g.activeInHierarchy && !g.destroyed;
                    if (active && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                    bool on = active && b.enabled && !b.destroyed && g.activeInHierarchy;
                    if (on && !b.enableSent) { b.enableSent = true; Send(b, "OnEnable"); }
                    else if (!on && b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
                }
        }

        /// <summary>One frame: Start, FixedUpdate, the physics step, Update, LateUpdate, then destroys and scene loads.</summary>
        public static void Frame()
        {
            // Each frame is exactly one fixed step: deltaTime equals fixedDeltaTime and
            // FixedUpdate runs once. Unity runs FixedUpdate zero or more times per frame,
            // depending on real elapsed time, and gives Update its own frame deltaTime.
            Time.deltaTime = Time.fixedDeltaTime;
            foreach (var b in ActiveBehaviours()) StartIfNeeded(b);
            Phase("FixedUpdate");
            Physics.Step();
            Phase("Update");
            Phase("LateUpdate");
            Time.time += Time.deltaTime;
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList(); destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingScene is int index) { pendingScene = null; Load(index); }
        }

        /// <summary>Runs frames for the given game seconds (whole frames), or until Quit.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static void StartIfNeeded(Behaviour b)
        {
            if (b.started || !b.isActiveAndEnabled || b.destroyed) return;
            b.started = true;
            Send(b, "Start");
        }

        static void Phase(string message)
        {
            foreach (var b in ActiveBehaviours())
            {
                if (!b.isActiveAndEnabled || b.destroyed) continue;
                StartIfNeeded(b);
                Send(b, message);
            }
        }

        static void Load(int index)
        {
            foreach (var go in roots.ToArray()) if (!go.keptOnLoad) DestroyNow(go);
            activeScene = index;
            var before = new HashSet<GameObject>(roots);
            building++;
            try { scenes[index].build(); } finally { building--; }
            foreach (var go in roots.ToArray()) if (!before.Contains(go)) Refresh(go);
            SceneManagement.SceneManager.RaiseLoaded(index);
        }

        /// <summary>
        /// No OnDestroy message is sent on any path here. Unity calls OnDestroy on each destroyed
        /// script whose Awake has run.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.activeSelfValue = false;
                Refresh(go);
                var t = go.transform;
                if (t.parent != null) t.parent.children.Remove(t); else roots.Remove(go);
                MarkDestroyed(t);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enableSent) { b.enableSent = false; Send(b, "OnDisable"); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (var c in t.gameObject.components) c.destroyed = true;
            foreach (var child in t.children) MarkDestroyed(child);
        }

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>();
            building++;
            GameObject copy;
            try
            {
                copy = Clone.Hierarchy(source, map);
                Clone.Fields(map);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (placed) { copy.transform.position = position; copy.transform.rotation = rotation; }
            }
            finally { building--; }
            Refresh(copy);
            return (T)map[original];
        }

        internal static string[] ReadLayers()
        {
            var layers = new List<string>();
            for (var dir = new System.IO.DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var file = System.IO.Path.Combine(dir.FullName, "ProjectSettings", "TagManager.asset");
                if (!System.IO.File.Exists(file)) continue;
                bool inLayers = false;
                foreach (var line in System.IO.File.ReadAllLines(file))
                {
                    if (line.Trim() == "layers:") { inLayers = true; continue; }
                    if (inLayers && line.TrimStart().StartsWith("-")) layers.Add(line.Trim().Substring(1).Trim());
                    else if (inLayers) break;
                }
                break;
            }
            return layers.ToArray();
        }
    }

    /// <summary>Instantiate's copy: serialized fields, with references into the copied hierarchy remapped.</summary>
    static class Clone
    {
        internal static GameObject Hierarchy(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform)
            {
                tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue
            };
            map[source] = copy; map[source.transform] = copy.transform;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = Hierarchy(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Neither OnBeforeSerialize nor OnAfterDeserialize is called on the copied components.
        /// Unity's Instantiate goes through serialization and calls both.
        /// </summary>
        internal static void Fields(Dictionary<object, object> map)
        {
            foreach (var pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Serialized(from.GetType())) f.SetValue(to, Value(f.GetValue(from), map));
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string) return v;
            if (v is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Value(array.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(Value(item, map));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                var copy = type.IsValueType ? v : Activator.CreateInstance(type, true);
                foreach (var f in Serialized(type)) f.SetValue(copy, Value(f.GetValue(v), map));
                return copy;
            }
            // Other values, such as a dictionary or an instance of a class without [Serializable],
            // are shared by reference between the original and the copy. Unity does not serialize
            // such fields, so its copy keeps the value its constructor gives.
            return v;
        }
    }
}

namespace Unity.Collections
{
    [AttributeUsage(AttributeTargets.Field)] public class ReadOnlyAttribute : Attribute { }
}

namespace UnityEngine
{
    /// <summary>Reads and writes public and [SerializeField] fields with System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions
        {
            TypeInfoResolver = new System.Text.Json.Serialization.Metadata.DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } }
        };

        static void UnityFields(System.Text.Json.Serialization.Metadata.JsonTypeInfo info)
        {
            // Fields of any object type are written, with or without [Serializable], and
            // dictionaries go through System.Text.Json's own handling. Unity's JsonUtility skips
            // fields whose class is not [Serializable] and does not write dictionaries.
            if (info.Kind != System.Text.Json.Serialization.Metadata.JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            for (var t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    var field = f;
                    p.Get = o => field.GetValue(o);
                    p.Set = (o, v) => field.SetValue(o, v);
                    info.Properties.Add(p);
                }
        }

        public static string ToJson(object obj)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            return System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            T result = System.Text.Json.JsonSerializer.Deserialize<T>(json, options);
            (result as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return result;
        }
    }
}
