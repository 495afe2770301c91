// Stand-in for the Unity engine's player loop: scenes, frames, messages, timers and contacts.
// The few calls that Unity itself doesn't have are here, for the host that plays Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading, buildingPrefab;
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        class Timer { public Behaviour owner; public double at; public int frame; public string method; public IEnumerator routine; public Object target; }

        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int sceneToLoad = -1;
        static double fixedTime;

        public static int frameCount;
        public static bool quit;
        internal static int sceneIndex = -1;

        public static void RegisterScene(int index, string name, Action build) { scenes[index] = (name, build); }

        internal static int SceneIndex(string name)
        {
            foreach (var s in scenes) if (s.Value.name == name) return s.Key;
            throw new ArgumentException("Scene '" + name + "' is not in the build");
        }

        /// <summary>Finds an object by name, active ones first, then inactive ones in the scene.</summary>
        public static GameObject FindAny(string name)
        {
            return GameObject.Find(name) ?? objects.Find(go => go.name == name && !go.destroyed);
        }

        internal static string SceneName(int index) { return scenes[index].name; }
        internal static void RequestLoad(int index) { sceneToLoad = index; }

        /// <summary>Builds a prefab: objects made inside the action stay out of the scene.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            buildingPrefab = true;
            try { return build(); } finally { buildingPrefab = false; }
        }

        /// <summary>Clears the world, as a fresh start of the player does.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) go.kept = false;
            LoadNow(-1);
            timers.Clear();
            ignored.Clear();
            Time.Reset();
            fixedTime = 0;
            Input.Reset();
            quit = false;
            Slate.Cutscene.ClearHandlers();
        }

        public static void LoadNow(int index)
        {
            sceneToLoad = -1;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.kept) DestroyNow(go);
            if (index < 0) return;
            sceneIndex = index;
            loading = true;
            try { scenes[index].build(); } finally { loading = false; }
            foreach (GameObject go in objects.ToArray()) if (go.activeInHierarchy) Wake(go);
        }

        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                    if (b.enabled) Send(b, "OnEnable");
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Wake(child.gameObject);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message method by name, as Unity does; an exception is logged and the game goes on.</summary>
        public static void Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + c.GetType().Name + "." + name + "\n" + e.InnerException.StackTrace); }
        }

        internal static void AddTimer(Behaviour owner, float delay, string method, IEnumerator routine)
        {
            Timer t = new Timer { owner = owner, at = Time.timeAsDouble + delay, method = method, routine = routine };
            if (routine != null) Step(t); else timers.Add(t);
        }

        static void Step(Timer t)
        {
            timers.Remove(t);
            if (!t.routine.MoveNext()) return;
            // Only WaitForSeconds waits for time; any other yielded value, such as a nested
            // coroutine or WaitForEndOfFrame, just resumes the next frame, whereas Unity waits for
            // the nested coroutine to finish or for the end of the current frame.
            t.at = t.routine.Current is WaitForSeconds w ? Time.timeAsDouble + w.seconds : double.MinValue;
            t.frame = frameCount + 1;
            timers.Add(t);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            if (delay > 0f) timers.Add(new Timer { at = Time.timeAsDouble + delay, target = obj });
            else if (!doomed.Contains(obj)) doomed.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // Only OnDestroy is sent, with no OnDisable before it as Unity sends to an enabled
                // behaviour.
                if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        internal static GameObject Clone(GameObject original, string name)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, map);
            clone.name = name;
            foreach (Object copy in map.Values)
                if (copy is Component c)
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
            if (clone.inScene && !loading && clone.activeInHierarchy) Wake(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(original.name) { tag = original.tag };
            clone.SetActive(original.activeSelf);
            map[original] = clone;
            for (int i = 0; i < original.components.Count; i++)
            {
                Component copy = (Component)original.components[i].Copy();
                copy.gameObject = clone;
                if (copy is Behaviour b) { b.awoken = false; b.started = false; }
                if (copy is Transform t)
                {
                    t.children = new List<Transform>();
                    t.parentTransform = null;
                    clone.transform = t;
                    clone.components[0] = t;
                }
                else clone.components.Add(copy);
                map[original.components[i]] = copy;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.parentTransform = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        static IEnumerable<Behaviour> Live()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy && !go.destroyed)
                    foreach (Component c in go.components.ToArray())
                        if (c is Behaviour b && b.enabled && !b.destroyed) yield return b;
        }

        /// <summary>Runs the Start of every live behaviour that has not started, as Unity does before any input or contact reaches it.</summary>
        public static void StartNew()
        {
            foreach (Behaviour b in Live())
                if (!b.started) { b.started = true; Send(b, "Start"); }
        }

        /// <summary>Runs one frame that lasts the given unscaled time.</summary>
        public static void Frame(float unscaledDelta)
        {
            frameCount++;
            Input.BeginFrame();
            Time.Advance(unscaledDelta);

            StartNew();

            while (fixedTime + FixedStep <= Time.timeAsDouble)
            {
                fixedTime += FixedStep;
                foreach (Behaviour b in Live()) Send(b, "FixedUpdate");
                foreach (GameObject go in objects.ToArray())
                    if (go.activeInHierarchy) go.GetComponent<Rigidbody>()?.Step(FixedStep);
            }

            // No LateUpdate follows, whereas Unity calls LateUpdate on enabled behaviours once
            // every Update has run.
            foreach (Behaviour b in Live()) Send(b, "Update");

            foreach (Timer t in timers.ToArray())
            {
                if (t.target != null) { if (Time.timeAsDouble >= t.at) { timers.Remove(t); Destroy(t.target, 0f); } continue; }
                // Only a destroyed owner drops its timer; coroutines of an owner whose object went
                // inactive keep running, whereas Unity stops them when the object is deactivated.
                if (t.owner == null) { timers.Remove(t); continue; }
                if (Time.timeAsDouble < t.at || frameCount < t.frame) continue;
                if (t.routine != null) Step(t);
                else { timers.Remove(t); Send(t.owner, t.method); }
            }

            DestroyDoomed();
            if (sceneToLoad >= 0)
            {
                LoadNow(sceneToLoad);
                DestroyDoomed();
            }
        }

        static void DestroyDoomed()
        {
            foreach (Object o in doomed.ToArray()) DestroyNow(o);
            doomed.Clear();
        }

        /// <summary>Brings two colliders into contact, as the physics engine would; one whose object is scaled to (0, 0, 0) has no volume and touches nothing.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            // Contact here needs no Rigidbody on either object and gives only the enter message,
            // whereas Unity needs a Rigidbody in the pair and also sends stay and exit messages.
            if (ca == null || cb == null || !ca.enabled || !cb.enabled || Physics.Ignores(ca, cb)) return;
            if (a.transform.lossyScale == Vector3.zero || b.transform.lossyScale == Vector3.zero) return;
            bool trigger = ca.isTrigger || cb.isTrigger;
            foreach (Component c in a.components.ToArray()) Send(c, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)cb : new Collision(cb));
            foreach (Component c in b.components.ToArray()) Send(c, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)ca : new Collision(ca));
        }

        /// <summary>The window gains or loses focus.</summary>
        public static void Focus(bool hasFocus)
        {
            foreach (Behaviour b in Live()) Send(b, "OnApplicationFocus", hasFocus);
        }
    }
}
