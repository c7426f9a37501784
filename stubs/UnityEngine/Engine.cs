// Stand-in for the Unity player loop and its host: messages, frames, coroutines, Instantiate, Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static int deferDepth;
        static float fixedAccumulator;
        internal static int frame;
        internal static string activeScene = "";

        /// <summary>Raised at the start of every frame; the Photon stand-in answers its callbacks here.</summary>
        internal static event Action FrameStarted;
        internal static event Action Resetting;

        /// <summary>Host: registers the code that builds a scene.</summary>
        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

        /// <summary>Host: makes a GameObject that is an asset (a prefab): in no scene, given no messages.</summary>
        public static GameObject NewPrefab(string name) { return new GameObject(name, true); }

        /// <summary>Host: loads the first scene at once.</summary>
        public static void Start(string scene)
        {
            RequestScene(scene);
            EndOfFrame();
        }

        /// <summary>Host: clears every object, scene, time, input and stand-in state.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) go.destroyed = true;
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); sceneBuilders.Clear();
            pendingScene = null; activeScene = ""; fixedAccumulator = 0; frame = 0; deferDepth = 0;
            Time.Reset(); Input.Reset(); Physics2D.Reset(); PlayerPrefs.Reset(); Application.Reset(); Screen.Reset();
            Resetting?.Invoke();
        }

        /// <summary>Host: runs one frame of the given length in seconds.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.BeginFrame(deltaTime);
            Input.BeginFrame();
            FrameStarted?.Invoke();
            RunStarts();
            fixedAccumulator += deltaTime;
            // There is no cap on fixed steps per frame here: a long deltaTime runs as many
            // FixedUpdate passes as fit. Unity limits the catch-up with Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (var b in Running()) Send(b, "FixedUpdate");
                Physics2D.Simulate();
                Time.inFixedStep = false;
            }
            // Only FixedUpdate and Update are sent each frame. Unlike Unity, this stub never sends
            // LateUpdate, so LateUpdate methods never run.
            foreach (var b in Running()) Send(b, "Update");
            RunCoroutines();
            EndOfFrame();
        }

        static List<MonoBehaviour> Running()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(b => b.enabled && b.started && !b.destroyed).ToList();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var pending = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                    .Where(b => b.enabled && b.awoken && !b.started && !b.destroyed).ToList();
                if (pending.Count == 0) return;
                foreach (var b in pending)
                {
                    if (b.started || b.destroyed) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        internal static void Awaken(Behaviour b)
        {
            if (deferDepth > 0 || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        static void AwakenPending()
        {
            foreach (var b in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().Where(b => !b.awoken).ToList())
                Awaken(b);
        }

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methodCache.TryGetValue((type, name, argc), out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            }
            methodCache[(type, name, argc)] = found;
            return found;
        }

        /// <summary>Sends a message found by name, whatever its access; an exception is logged, as Unity does.</summary>
        internal static bool Send(Component target, string name, params object[] args)
        {
            var method = FindMethod(target.GetType(), name, args.Length) ?? (args.Length > 0 ? FindMethod(target.GetType(), name, 0) : null);
            if (method == null) return false;
            var parameters = method.GetParameters();
            try
            {
                method.Invoke(target, parameters.Length == 0 ? null
                    : args.Select((a, i) => a is IConvertible && parameters[i].ParameterType.IsPrimitive ? Convert.ChangeType(a, parameters[i].ParameterType) : a).ToArray());
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException)
            {
                Debug.LogError(target.GetType().Name + "." + name + " does not take that argument");
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            // Only WaitForSeconds is waited on. Anything else that is yielded, including null, a
            // Coroutine or WaitForEndOfFrame, resumes the routine next frame. Unity waits for a
            // yielded Coroutine to finish and resumes WaitForEndOfFrame later in the same frame.
            if (c.routine.Current is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
            else c.resumeAt = Time.time;
            c.resumeFrame = frame + 1;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (frame >= c.resumeFrame && Time.time >= c.resumeAt - 1e-5f) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Action<GameObject> setup) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            deferDepth++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
                if (position.HasValue) clone.transform.position = position.Value;
                setup?.Invoke(clone);
            }
            finally { deferDepth--; }
            if (deferDepth == 0) AwakenPending();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeFlag = source.activeFlag };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        // Public and [SerializeField] fields are copied, as Unity serializes them; the stand-ins'
        // own components keep all their state. References into the cloned tree point at the clones.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    bool serialized = t.Assembly == engineAssembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (serialized) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                // Unity does not serialize dictionaries, so a Unity clone keeps whatever its field
                // initializer gives. This stub copies dictionaries entry by entry.
                case IDictionary d:
                    var dict = (IDictionary)Activator.CreateInstance(d.GetType());
                    foreach (DictionaryEntry e in d) dict[e.Key] = CopyValue(e.Value, map);
                    return dict;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l) list.Add(CopyValue(item, map));
                    return list;
                // Any other reference, such as an instance of a [Serializable] class, is shared
                // between original and clone here. Unity's Instantiate gives the clone its own
                // copy of such serialized objects.
                default: return value;
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (Object.Alive(obj) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            if (pendingScene == null) return;
            string scene = pendingScene;
            pendingScene = null;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList()) DestroyNow(go);
            activeScene = scene;
            deferDepth++;
            try { sceneBuilders[scene](); }
            finally { deferDepth--; }
            AwakenPending();
        }

        static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToList()) DestroyComponent(c, active);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is Behaviour b && b.awoken)
            {
                if (active && b.enabled) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static void RequestScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
        }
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
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
