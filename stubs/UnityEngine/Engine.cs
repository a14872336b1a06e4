// Stand-in for the Unity engine's player loop: the scene's objects, their lifecycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, cloning
// and scene loading. The host (example/ and tests/) registers scene builders and drives frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<string> structural = new HashSet<string> { "owner", "children", "parentTransform", "components", "transform", "awoken", "started", "enableCalled", "destroyed", "isPrefab" };
        static int building;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        internal static string activeScene = "";
        internal static double now;
        internal static int frameCount;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Raised at the end of every frame with its scaled delta time (tweens hook in here).</summary>
        public static event Action<float> FrameEnded;

        // ---- host calls ----

        public static void RegisterScene(string sceneName, Action build) { scenes[sceneName] = build; }

        /// <summary>Destroys the loaded scene and builds the named one now, then awakens it.</summary>
        public static void Load(string sceneName)
        {
            pendingScene = null;
            pendingOperation = null;
            foreach (GameObject root in objects.Where(g => g.transform.parent == null).ToArray()) Destroy(root);
            coroutines.Clear();
            activeScene = sceneName;
            building++;
            try { scenes[sceneName](); }
            finally { building--; }
            foreach (GameObject root in SceneObjects.Where(g => g.transform.parent == null).ToArray()) Refresh(root);
            SceneManager.OnSceneLoaded(sceneName);
        }

        /// <summary>Keeps a built object out of the scene: a prefab that only Instantiate uses.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.isPrefab = true;
            return root;
        }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => !Root(g).isPrefab).ToArray(); } }

        /// <summary>Runs one frame that lasts the given unscaled seconds.</summary>
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            frameCount++;
            foreach (Behaviour b in Running())
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Call(b, "Start", null); }
            }
            foreach (Behaviour b in Running()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update", null);
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || (c.waitFor != null && !c.waitFor.done) || c.resumeFrame > frameCount || now + 1e-5 < c.resumeAt) continue;
                c.waitFor = null;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Behaviour b in Running()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate", null);
            FrameEnded?.Invoke(Time.deltaTime);
            keysDown.Clear();
            // An async load reports 0.9 after one frame and finishes on the next frame whatever
            // the scene holds, whereas Unity moves progress forward as the loading proceeds.
            if (pendingOperation != null && pendingOperation.progress < 0.9f) pendingOperation.progress = 0.9f;
            else if (pendingScene != null)
            {
                AsyncOperation operation = pendingOperation;
                Load(pendingScene);
                if (operation != null) { operation.progress = 1; operation.isDone = true; }
            }
        }

        // ---- engine internals ----

        internal static AsyncOperation RequestLoad(string sceneName, bool async)
        {
            pendingScene = sceneName;
            pendingOperation = async ? new AsyncOperation() : null;
            return pendingOperation;
        }

        static Behaviour[] Running()
        {
            return SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabled).ToArray();
        }

        static GameObject Root(GameObject g)
        {
            while (g.transform.parent != null) g = g.transform.parent.gameObject;
            return g;
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform.children.ToArray())
                foreach (GameObject d in Subtree(child.gameObject)) yield return d;
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        /// <summary>Brings the lifecycle of every behaviour under g in line with its active state.</summary>
        internal static void Refresh(GameObject g)
        {
            if (building > 0 || g.transform == null) return;
            foreach (GameObject go in Subtree(g).ToArray())
            {
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
                {
                    if (b.destroyed) continue;
                    bool live = go.activeInHierarchy && !Root(go).isPrefab;
                    if (live && !b.awoken) { b.awoken = true; Call(b, "Awake", null); }
                    bool run = live && b.enabled;
                    if (run && !b.enableCalled) { b.enableCalled = true; Call(b, "OnEnable", null); }
                    else if (!run && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable", null); }
                    if (!go.activeInHierarchy) StopCoroutines(b as MonoBehaviour, keepInvokes: true);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (GameObject go in Subtree(g).ToArray())
                {
                    foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                    go.destroyed = true;
                    objects.Remove(go);
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            }
            else
            {
                DestroyComponent((Component)obj);
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable", null); }
                if (b.awoken) Call(b, "OnDestroy", null);
                StopCoroutines(b as MonoBehaviour);
            }
            c.destroyed = true;
        }

        /// <summary>Calls a lifecycle or message method by name, whatever its access.</summary>
        internal static void Call(object target, string methodName, object argument)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
                methods[(type, methodName)] = m;
            }
            if (m == null) return;
            object result;
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, bool isInvoke = false)
        {
            Coroutine c = new Coroutine { owner = owner, isInvoke = isInvoke };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, bool keepInvokes = false)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && !(keepInvokes && c.isInvoke)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext())
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case Coroutine other: c.waitFor = other; return;
                    case WaitForSeconds wait: c.resumeAt = now + wait.seconds; c.resumeFrame = frameCount + 1; return;
                    default: c.resumeAt = now; c.resumeFrame = frameCount + 1; return;
                }
            }
        }

        // ---- cloning ----

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject root;
            building++;
            try
            {
                root = CloneObject(source, null, map, sources);
                foreach (Component c in sources) CopyFields(c, (Component)map[c], map);
            }
            finally { building--; }
            Refresh(root);
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            // The clone keeps the source's name, unlike Unity's Instantiate, which adds (Clone) to
            // the root's name.
            GameObject clone = new GameObject(source.name, false) { tag = source.tag };
            clone.SetActive(source.activeSelf);
            Register(clone);
            map[source] = clone;
            foreach (Component c in source.components)
            {
                map[c] = clone.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                sources.Add(c);
            }
            if (parent != null) clone.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children) CloneObject(child.gameObject, clone.transform, map, sources);
            return clone;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineField = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                    bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField));
                    if (structural.Contains(f.Name) || !(engineField || serialized)) continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is UnityEventBase e) value = e.Copy();
                    // Arrays, lists and serializable class values are shared by reference with the
                    // original here, whereas Unity's Instantiate gives the clone its own copies of
                    // serialized data.
                    f.SetValue(to, value);
                }
            }
        }
    }
}
