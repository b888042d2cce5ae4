// Stand-in for Unity (UnityEngine): objects, components, transforms, the life cycle, coroutines and
// SendMessage, with Host as the engine's side that builds scenes and steps frames. Written from the
// callers in src/; nothing here is drawn or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj, float t = 0f) => Host.Destroy(obj, t);
        /// <summary>
        /// Only a GameObject can be cloned here. Passing a component throws InvalidCastException,
        /// whereas Unity copies the component's whole object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Host.Copy((GameObject)(Object)original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)(Object)Host.Copy((GameObject)(Object)original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, prefab;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            Transform t = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            Host.objects.Add(this);
            foreach (Type type in types.Where(k => k != typeof(RectTransform))) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Neither SetActive nor the enabled field ever calls OnEnable or OnDisable in this stub,
        /// unlike Unity, which sends them on every change.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (!value) Host.routines.ForEach(r => { if (r.owner.transform.IsUnder(transform)) r.done = true; });
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // Awake runs here even when the object is inactive, whereas Unity holds it back until
            // the object is first activated.
            if (c is MonoBehaviour b) Host.Wake(b);
            return c;
        }

        public void SendMessage(string methodName) => Host.Send(this, methodName, Array.Empty<object>(), true);
        public void SendMessage(string methodName, object value) => Host.Send(this, methodName, new[] { value }, true);

        /// <summary>
        /// Only an exact name on an active object matches. Unlike Unity, a "parent/child" path is
        /// not resolved.
        /// </summary>
        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        /// <summary>
        /// MemberwiseClone is shallow, so arrays and lists stay shared with the original and
        /// private fields carry over. Unity's Instantiate gives the copy its own serialized arrays
        /// and lists.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(string methodName) => Start(methodName, Array.Empty<object>());
        public Coroutine StartCoroutine(string methodName, object value) => Start(methodName, new[] { value });

        Coroutine Start(string methodName, object[] args)
        {
            MethodInfo m = Host.Method(GetType(), methodName);
            if (m != null) return Host.Invoke(this, m, args) as Coroutine;
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
            return null;
        }

        public void StopCoroutine(string methodName) => Host.routines.ForEach(r => { if (r.owner == this && r.name == methodName) r.done = true; });
        public void StopAllCoroutines() => Host.routines.ForEach(r => { if (r.owner == this) r.done = true; });

        internal override Component Copy()
        {
            var b = (MonoBehaviour)base.Copy();
            b.started = false;
            return b;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator body;
        internal int wakeFrame;
        internal float wakeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parentT ? parentT.TransformPoint(localPosition) : localPosition;
            set => localPosition = parentT ? parentT.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parentT ? parentT.rotation * localRotation : localRotation;
            set => localRotation = parentT ? Quaternion.Inverse(parentT.rotation) * value : value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        internal Vector3 lossyScale => parentT ? Vector3.Scale(parentT.lossyScale, localScale) : localScale;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT ? parentT.TransformPoint(q) : q;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(localRotation) * ((parentT ? parentT.InverseTransformPoint(p) : p) - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void LookAt(Transform target) => LookAt(target.position);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>
        /// Looks only at direct children and takes no "a/b" path, which Unity accepts.
        /// </summary>
        public Transform FindChild(string name) => children.FirstOrDefault(c => c && c.gameObject.name == name);

        // Rows of the inverse of this transform's position, rotation and scale.
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Vector3 p = position, s = lossyScale;
                Vector4 Row(Vector3 axis, float scale) { Vector3 a = axis / scale; return new Vector4(a.x, a.y, a.z, -Vector3.Dot(a, p)); }
                return new Matrix4x4 { r0 = Row(right, s.x), r1 = Row(up, s.y), r2 = Row(forward, s.z), r3 = new Vector4(0, 0, 0, 1) };
            }
        }

        internal bool IsUnder(Transform t) => this == t || (parentT && parentT.IsUnder(t));
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, anchorMin, anchorMax, sizeDelta;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 s here, whereas Unity's deltaTime varies with the real
        /// frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
        internal static int frameCount;
        internal static float time => (float)(frameCount * 0.02);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum SystemLanguage { English, Japanese }

    public static class Application
    {
        /// <summary>
        /// Settable and defaulting to the working directory, whereas in Unity it is read-only and
        /// chosen by the platform.
        /// </summary>
        public static string persistentDataPath = Directory.GetCurrentDirectory();
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // An asset the host registered under the path, else a text file of the game's Resources folder.
        public static Object Load(string path)
        {
            if (Host.assets.TryGetValue(path, out Object asset)) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    /// <summary>
    /// The engine's side, for the host that plays it: it builds the scenes that the game asks for,
    /// steps frames, registers assets and prefabs, and taps objects.
    /// </summary>
    public static class Host
    {
        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> BuildScene;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly Queue<(string, LoadSceneMode)> loads = new Queue<(string, LoadSceneMode)>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<MonoBehaviour> sleeping;

        /// <summary>Empties the world: objects, coroutines, pending loads, time and input.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            loads.Clear();
            doomed.Clear();
            Time.frameCount = 0;
            Input.Reset();
        }

        /// <summary>Makes an object a prefab: out of the scene, never woken or updated.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.prefab = true;
            objects.Remove(g);
            foreach (Transform c in g.transform.children) Prefab(c.gameObject);
            return g;
        }

        public static void Register(string path, Object asset)
        {
            if (asset is GameObject g) Prefab(g);
            assets[path] = asset;
        }

        /// <summary>Runs the named scene's builder now, as the first scene the engine loads.</summary>
        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            LoadPending();
        }

        /// <summary>Sends OnMouseDown and OnMouseUp to the tapped object, as the engine does.</summary>
        public static void Tap(GameObject g)
        {
            Send(g, "OnMouseDown", Array.Empty<object>(), false);
            Send(g, "OnMouseUp", Array.Empty<object>(), false);
        }

        public static void Run(float seconds) => Step(Mathf.CeilToInt(seconds / Time.deltaTime - 1e-3f));

        /// <summary>Each frame: pending scene loads, Start, Update, coroutines, LateUpdate, OnGUI, destroys.</summary>
        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                Time.frameCount++;
                LoadPending();
                List<MonoBehaviour> live = Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour b in live)
                    if (b && b.enabled && !b.started) { b.started = true; Call(b, "Start"); }
                Call(live, "Update");
                foreach (Coroutine r in routines.ToArray()) Resume(r);
                routines.RemoveAll(r => r.done);
                Call(live, "LateUpdate");
                Call(live, "OnGUI");
                foreach (var d in doomed.Where(d => d.time <= Time.time + 1e-4f).ToList()) { doomed.Remove(d); Kill(d.obj); }
                Input.EndFrame();
            }
        }

        static void LoadPending()
        {
            while (loads.Count > 0)
            {
                (string scene, LoadSceneMode mode) = loads.Dequeue();
                if (mode == LoadSceneMode.Single) foreach (GameObject g in Live(true).ToList()) Kill(g);
                sleeping = new List<MonoBehaviour>();
                BuildScene?.Invoke(scene);
                List<MonoBehaviour> woken = sleeping;
                sleeping = null;
                foreach (MonoBehaviour b in woken) Wake(b);
            }
        }

        internal static IEnumerable<GameObject> Live(bool all = false) => objects.Where(g => g && (all || g.activeInHierarchy));

        internal static void Wake(MonoBehaviour b)
        {
            if (sleeping != null) sleeping.Add(b);
            else if (!b.gameObject.prefab) Call(b, "Awake");
        }

        static void Call(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour b in live)
                if (b && b.enabled && b.started && b.gameObject.activeInHierarchy) Call(b, message);
        }

        static void Call(MonoBehaviour b, string message)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m != null) Invoke(b, m, Array.Empty<object>());
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type k = type; m == null && k != typeof(MonoBehaviour) && k != null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        // Calls the method, passing the value only where it takes one; an IEnumerator starts as a coroutine.
        internal static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            int n = m.GetParameters().Length;
            if (n > args.Length)
            {
                Debug.LogError("Failed to call function " + m.Name + " of class " + b.GetType().Name + ": it requires a parameter");
                return null;
            }
            try
            {
                object result = m.Invoke(b, n == 0 ? null : args);
                if (result is IEnumerator body)
                {
                    var r = new Coroutine { owner = b, name = m.Name, body = body };
                    routines.Add(r);
                    Resume(r);
                    return r;
                }
                return result;
            }
            catch (Exception e) when (e is TargetInvocationException || e is ArgumentException)
            {
                Debug.LogError(b.GetType().Name + "." + m.Name + ": " + (e.InnerException ?? e));
                return null;
            }
        }

        static void Resume(Coroutine r)
        {
            if (r.done || !r.owner || !r.owner.gameObject.activeInHierarchy) { r.done = true; return; }
            if (r.wakeFrame > Time.frameCount || r.wakeTime > Time.time + 1e-4f) return;
            try
            {
                if (!r.body.MoveNext()) { r.done = true; return; }
            }
            catch (Exception e)
            {
                r.done = true;
                Debug.LogError(r.owner.GetType().Name + "." + r.name + ": " + e);
                return;
            }
            r.wakeFrame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds, including a Coroutine, resumes on the
            // next frame. Unity waits for a yielded Coroutine to finish.
            r.wakeTime = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void Send(GameObject g, string name, object[] args, bool require)
        {
            bool found = false;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Method(b.GetType(), name);
                if (m == null) continue;
                found = true;
                Invoke(b, m, args);
            }
            if (!found && require) Debug.LogError("SendMessage " + name + " has no receiver on " + g.name);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) doomed.Add((obj, Time.time + t));
        }

        static void Kill(Object obj)
        {
            if (!obj) return;
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                objects.Remove(g);
                foreach (Transform c in g.transform.children.ToList()) Kill(c.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                if (g.transform.parent) g.transform.parent.children.Remove(g.transform);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
        }

        // Copies the object, its children and components; references to parts of the original point to the copy.
        internal static GameObject Copy(GameObject original, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                for (Type k = c.GetType(); k != typeof(Component); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mine)) f.SetValue(c, mine);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().ToList()) Wake(b);
            return copy;
        }

        static GameObject Clone(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = g.tag, layer = g.layer, active = g.active };
            Transform t = c.transform;
            t.parent = parent;
            t.localPosition = g.transform.localPosition;
            t.localRotation = g.transform.localRotation;
            t.localScale = g.transform.localScale;
            map[g] = c;
            map[g.transform] = t;
            foreach (Component k in g.components.Skip(1))
            {
                Component mine = k.Copy();
                mine.gameObject = c;
                c.components.Add(mine);
                map[k] = mine;
            }
            foreach (Transform child in g.transform.children.ToList()) Clone(child.gameObject, t, map);
            return c;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        // Hands the name to the host at the start of the next frame; a single load first removes the scenes before it.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Host.loads.Enqueue((sceneName, mode));
    }
}
