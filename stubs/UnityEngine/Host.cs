// Stand-in for the Unity player loop, scene loading and input (Host is this stand-in's own frame driver,
// called by the host program and the tests; Application, Time, Input, Screen, Debug and GUI are the
// Unity members the scripts call). It is not the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string pendingLoad;
        internal static int building;
        internal static bool makingPrefab;
        static float fixedTime;

        /// <summary>Exceptions thrown by the scripts' messages and coroutines, which Unity logs and goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal class Invocation
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public readonly float time;

            public Invocation(MonoBehaviour owner, string method, float time)
            {
                this.owner = owner;
                this.method = method;
                this.time = time;
            }
        }

        /// <summary>Adds a scene to the build list; its index is OnLevelWasLoaded's argument.</summary>
        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>An object outside every scene, which gets no messages and survives loads.</summary>
        public static GameObject Prefab(string name)
        {
            makingPrefab = true;
            try { return new GameObject(name); }
            finally { makingPrefab = false; }
        }

        /// <summary>Creates objects as a scene does: their fields are set before Awake and OnEnable run.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            foreach (GameObject root in roots.ToList()) Wake(root);
            DestroyPending();
        }

        /// <summary>Starts the first scene, which gets no OnLevelWasLoaded.</summary>
        public static void Start(string scene)
        {
            Application.loadedLevelName = scene;
            Build(SceneBuilder(scene));
        }

        static Action SceneBuilder(string scene)
        {
            return scenes.FirstOrDefault(s => s.Key == scene).Value ?? (() => { });
        }

        public static bool HasScene(string scene) { return scenes.Any(s => s.Key == scene); }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float seconds)
        {
            Time.time += seconds;
            Time.deltaTime = seconds;
            List<MonoBehaviour> live = Behaviours().ToList();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            fixedTime += seconds;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                // In this stub Time.time stays at the frame's end time during FixedUpdate, unlike
                // Unity, where Time.time there gives the fixed step's own time.
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll(live, "FixedUpdate");
            }
            Time.deltaTime = seconds;
            // No LateUpdate is sent in this stub, unlike Unity, which sends it to every enabled
            // behaviour after Update and animation in each frame.
            SendAll(live, "Update");
            foreach (Animator anim in SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animator>()).ToList())
            {
                string method = anim.enabled ? anim.TakeEndEvent() : null;
                if (method != null) SendAll(anim.go.components.OfType<MonoBehaviour>().ToList(), method);
            }
            RunCoroutines();
            foreach (Invocation inv in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (Alive(inv.owner)) Call(inv.owner, FindMethod(inv.owner.GetType(), inv.method), null);
            }
            SendAll(live, "OnGUI");
            DestroyPending();
            if (pendingLoad != null) LoadPending();
            Input.EndFrame();
        }

        /// <summary>Delivers a UI click to an object: pointer down, up and click on its handlers.</summary>
        public static void Click(GameObject target)
        {
            var data = new EventSystems.PointerEventData();
            foreach (var h in target.components.OfType<EventSystems.IPointerDownHandler>().ToList()) Guard(() => h.OnPointerDown(data));
            foreach (var h in target.components.OfType<EventSystems.IPointerUpHandler>().ToList()) Guard(() => h.OnPointerUp(data));
            foreach (var h in target.components.OfType<EventSystems.IPointerClickHandler>().ToList()) Guard(() => h.OnPointerClick(data));
        }

        /// <summary>Sends OnApplicationPause to every behaviour, as the player does when the app goes to the background and back.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours().ToList()) Send(b, "OnApplicationPause", paused);
        }

        /// <summary>Sets this frame's mouse; down and up hold for one frame.</summary>
        public static void SetMouse(bool down, bool held, bool up, Vector3 position)
        {
            Input.mouseDown = down;
            Input.mouseHeld = held;
            Input.mouseUp = up;
            Input.position = position;
        }

        /// <summary>Presses a key for this frame (down, and held while the frame runs).</summary>
        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
            Input.keysHeld.Add(key);
        }

        /// <summary>Every object in the scenes, parents before children, in sibling order.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject root in roots.ToList())
            {
                foreach (GameObject go in Tree(root)) yield return go;
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(go => go.components.OfType<MonoBehaviour>().ToList()).Where(Alive);
        }

        static bool Alive(MonoBehaviour b) { return b.enabledState && !b.destroyed; }

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && !b.enabledState && go.activeInHierarchy)
                {
                    b.enabledState = true;
                    Send(b, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Sleep(GameObject go)
        {
            foreach (GameObject g in Tree(go))
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Disable(b);
            }
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b.enabledState) return;
            b.enabledState = false;
            coroutines.RemoveAll(c => c.owner == b);
            Send(b, "OnDisable");
        }

        internal static Object Instantiate(Object original)
        {
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component c) CopyFields((Component)pair.Key, c, map);
            }
            copy.name = source.name + "(Clone)";
            if (building == 0) Wake(copy);
            return map[original];
        }

        static GameObject Clone(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (!source.activeSelf) copy.SetActive(false);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.go = copy;
                if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) Clone(child.gameObject, copy, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(from);
                    if (value is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is Object[] array)
                    {
                        var arrayCopy = (Object[])array.Clone();
                        for (int i = 0; i < arrayCopy.Length; i++)
                        {
                            if (!ReferenceEquals(arrayCopy[i], null) && map.TryGetValue(arrayCopy[i], out Object m)) arrayCopy[i] = m;
                        }
                        value = arrayCopy;
                    }
                    // Values that are not scene objects are assigned as they are, so a List or
                    // plain serializable class is shared by original and clone in this stub,
                    // unlike Unity, which serializes such fields and gives the clone its own copy.
                    f.SetValue(to, value);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c)
                {
                    if (c is MonoBehaviour b) End(b);
                    c.go.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        static void DestroyNow(GameObject go)
        {
            List<GameObject> tree = Tree(go).ToList();
            Sleep(go);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour b) End(b);
                    c.destroyed = true;
                }
            }
            go.transform.SetParent(null);
            roots.Remove(go);
            foreach (GameObject g in tree) g.destroyed = true;
        }

        static void End(MonoBehaviour b)
        {
            Disable(b);
            if (b.awoken && !b.destroyed) Send(b, "OnDestroy");
            coroutines.RemoveAll(c => c.owner == b);
            invokes.RemoveAll(i => i.owner == b);
        }

        static void LoadPending()
        {
            string scene = pendingLoad;
            pendingLoad = null;
            foreach (GameObject root in roots.ToList())
            {
                if (!root.dontDestroy) DestroyNow(root);
            }
            Application.loadedLevelName = scene;
            Build(SceneBuilder(scene));
            int index = scenes.FindIndex(s => s.Key == scene);
            foreach (MonoBehaviour b in Behaviours().ToList()) Send(b, "OnLevelWasLoaded", index);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.waitingFor != null ? !co.waitingFor.done : co.resumeAt > Time.time) continue;
                Step(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        static void Step(Coroutine co)
        {
            co.waitingFor = null;
            co.resumeAt = 0;
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more)
            {
                co.done = true;
                return;
            }
            object current = co.routine.Current;
            // Only WaitForSeconds and a Coroutine are waited on in this stub; any other yielded
            // value resumes in the next frame's RunCoroutines, unlike Unity, where
            // WaitForEndOfFrame resumes later in the same frame and WaitForFixedUpdate after the
            // next fixed step.
            if (current is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
            else if (current is Coroutine other) co.waitingFor = other;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            }
            methods[key] = found;
            return found;
        }

        static void SendAll(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (Alive(b)) Send(b, message);
            }
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length) return;
            object result = Call(b, m, args.Length == 0 ? null : args);
            if (result is IEnumerator routine) b.StartCoroutine(routine);
        }

        static object Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            object result = null;
            Guard(() => result = m.Invoke(b, args));
            return result;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                errors.Add(inner);
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }
    }

    public static class Application
    {
        public static string loadedLevelName = string.Empty;
        /// <summary>
        /// Both are fixed values in this stub; in Unity, version comes from the project's player
        /// settings and platform from the platform actually running.
        /// </summary>
        public static string version = "1.0.0";
        public static RuntimePlatform platform = RuntimePlatform.Android;

        /// <summary>
        /// Taken from PERSISTENT_DATA_PATH or a savedata folder under the working directory in this
        /// stub; Unity gives a per-platform folder for the app.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(path) ? System.IO.Path.Combine(Environment.CurrentDirectory, "savedata") : path;
            }
        }

        public static void LoadLevel(string name)
        {
            if (Host.HasScene(name)) Host.pendingLoad = name;
            else Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene list");
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        internal static bool mouseDown, mouseHeld, mouseUp;
        internal static Vector3 position;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return position; } }

        /// <summary>
        /// Only button 0 is ever reported in this stub; Unity also reports the right and middle
        /// buttons, 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void EndFrame()
        {
            mouseDown = mouseUp = false;
            keysDown.Clear();
            // Clearing keysHeld here holds a key for one frame only in this stub, unlike Unity,
            // where GetKey stays true every frame while the key is down.
            keysHeld.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size in this stub; in Unity, width and height are the current screen or window
        /// size in pixels.
        /// </summary>
        public static int width = 640;
        public static int height = 1136;
    }

    public static class Debug
    {
        /// <summary>
        /// Always true in this stub; Unity gives true only in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class GUI
    {
        /// <summary>True in the frame when the mouse is released inside the rect (GUI y counts from the top).</summary>
        public static bool Button(Rect position, string text)
        {
            // Nothing is drawn in this stub and only the release position counts; Unity draws the
            // button and returns true only when the press also began on it.
            return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }
    }
}
