// Stand-in for the Unity engine's player loop. Host is this stand-in's own API, not Unity's: the
// program that plays the engine's part registers scene builders, marks prefabs, registers
// Resources, steps frames of 0.02 s and resets everything between tests. Messages are found by
// reflection on methods of any access, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Step first loads any scene that Application.LoadLevel asked for, then advances Time and
    /// sends Start to behaviours that became live. It then sends FixedUpdate and steps physics,
    /// then sends Update, runs coroutines and sends OnGUI, and last destroys what Destroy queued.
    /// Live holds back Awake and OnEnable while a scene is being built or a tree is being cloned,
    /// and for prefabs. After the build or the clone returns, LoadScene and Clone wake the finished
    /// tree.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 0.02f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int cloning;
        static string pendingScene;

        /// <summary>Touches and mouse that Input reports; set them before a Step.</summary>
        public static List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static bool mouseButton;
        internal static bool mouseButtonBefore;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string name, Object asset) { resources[name] = asset; }
        internal static Object Resource(string name)
        {
            Object o;
            return resources.TryGetValue(name, out o) ? o : null;
        }

        /// <summary>Takes go and its children out of the scene; Instantiate puts copies in.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Tree(true)) { g.prefab = true; objects.Remove(g); }
            return go;
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> Objects() { return objects.ToList(); }
        internal static bool Live(GameObject go) { return !building && cloning == 0 && !go.prefab && !go.destroyed; }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject g in Objects())
            {
                if (!g.activeInHierarchy) continue;
                if (g is T) yield return (T)(object)g;
                foreach (T c in g.GetComponents<T>()) yield return c;
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Objects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        // ---- messages ----

        static MethodInfo Method(Type type, string name, int args)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name)] = m;
        }

        internal static void Send(Behaviour b, string message, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), message, arg == null ? 0 : 1);
            if (m == null) return;
            try
            {
                m.Invoke(b, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, an exception in a message is logged and the frame goes on.
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy) { b.live = true; Send(b, "OnEnable"); }
        }

        internal static void Wake(GameObject go)
        {
            foreach (GameObject g in go.Tree(false))
                foreach (Component c in g.components.ToList()) Wake(c);
        }

        internal static void Sleep(GameObject go)
        {
            foreach (GameObject g in go.Tree(false))
            {
                foreach (Collider c in g.components.OfType<Collider>()) Physics.Forget(c);
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    coroutines.ForEach(r => { if (r.owner == b) r.stopped = true; });
                    if (b.live) { b.live = false; Send(b, "OnDisable"); }
                }
            }
        }

        // ---- creation and destruction ----

        internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            cloning++;
            GameObject copy = CloneTree(source, null, map);
            cloning--;
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            if (Live(copy) && copy.activeInHierarchy) Wake(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            Transform s = source.transform, t = copy.transform;
            map[s] = t;
            if (parent != null) t.SetParent(parent, false);
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            foreach (Component c in source.components.Skip(1)) map[c] = copy.Add(c.GetType());
            foreach (Transform child in s.children) CloneTree(child.gameObject, t, map);
            return copy;
        }

        // Copies what Unity serializes: public and [SerializeField] fields, with references into the
        // copied hierarchy pointed at the copies.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null) return null;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object o in list) copy.Add(Remap(o, map));
                return copy;
            }
            Type type = value.GetType();
            if (type.IsClass && type != typeof(string) && type.IsSerializable)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        internal static void DestroyLater(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }

        /// <summary>
        /// No OnDestroy message is sent here, unlike Unity, which calls OnDestroy on the behaviours
        /// of a destroyed object.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy && Live(go)) Sleep(go);
                foreach (GameObject g in go.Tree(true).ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
                go.transform.SetParent(null, false);
                return;
            }
            MonoBehaviour b = o as MonoBehaviour;
            if (b != null && b.live) { b.live = false; Send(b, "OnDisable"); }
            if (o is Collider) Physics.Forget((Collider)o);
            o.destroyed = true;
            ((Component)o).gameObject.components.Remove((Component)o);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more) { c.stopped = true; return; }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            // Only WaitForSeconds delays a coroutine here: any other yielded value, including a
            // nested Coroutine, resumes it on the next frame. Unity, by contrast, waits for a
            // yielded Coroutine to finish.
            c.resumeAt = wait == null ? 0 : Time.timeExact + wait.seconds;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.stopped || !c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (c.lastFrame == Time.frameCount || Time.timeExact + 1e-6 < c.resumeAt) continue;
                Advance(c);
                if (c.stopped) coroutines.Remove(c);
            }
        }

        // ---- the loop ----

        /// <summary>Runs one frame of 0.02 s.</summary>
        public static void Step()
        {
            if (pendingScene != null) LoadScene();
            Time.Advance(FrameTime);

            foreach (MonoBehaviour b in Behaviours())
                if (b.live && !b.started && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }

            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame while timeScale is
                // above zero. Unity instead runs them zero or more times a frame, depending on how
                // much time has built up.
                Each("FixedUpdate");
                Physics.Step();
            }
            Each("Update");
            RunCoroutines();
            // OnGUI is sent once per frame here, while Unity sends it once for each GUI event, so
            // often more than once a frame.
            Each("OnGUI");

            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            mouseButtonBefore = mouseButton;
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.live && b.started && b.gameObject.activeInHierarchy) Send(b, message);
        }

        internal static void LoadLevel(string name) { pendingScene = name; }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            Clear();
            Application.loadedLevelName = scenes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject g in Objects())
                if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Wake(c);
        }

        static void Clear()
        {
            foreach (GameObject g in Objects().Where(g => g.transform.parent == null)) DestroyNow(g);
            objects.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            Physics.Clear();
        }

        /// <summary>Clears everything: scenes, objects, prefabs, resources, prefs, input and time.</summary>
        public static void Reset()
        {
            Clear();
            scenes.Clear();
            resources.Clear();
            pendingScene = null;
            touches.Clear();
            mousePosition = Vector3.zero;
            mouseButton = mouseButtonBefore = false;
            Application.loadedLevelName = "";
            Time.Reset();
            Random.InitState(0);
            PlayerPrefs.DeleteAll();
            AudioListener.volume = 1;
            RenderSettings.skybox = null;
            RenderSettings.ambientIntensity = 1;
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
        }
    }
}
