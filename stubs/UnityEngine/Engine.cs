// Stand-in for the Unity engine (part: Engine — the host's side of it, not engine API). The host
// registers scenes and prefabs and runs frames with Step; this also keeps the engine's lists of
// live objects, coroutines, Invoke timers and pending destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public float time;
        }

        // A script method found by name; arg tells whether it takes the one argument.
        class Handler
        {
            public MethodInfo method;
            public bool arg;
        }

        #region Host side
        /// <summary>Folder of the text resources that Resources.Load reads.</summary>
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>
        /// Registers the builder of a scene; its index (for Application.LoadLevel(int)) is the order
        /// of registration. Awake/OnEnable of what the builder creates run when it returns.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            int index = SceneIndex(name);
            if (index >= 0) scenes[index] = new KeyValuePair<string, Action>(name, build);
            else scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// Registers the builder of a prefab; Resources.Load(path) (any case) builds it once as an
        /// inactive template that is never updated, only copied by Instantiate.
        /// </summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
            prefabs.Remove(path);
        }

        /// <summary>
        /// One frame: Start (and OnApplicationPause(false)) of new scripts, FixedUpdate and
        /// Physics.Simulate per fixed step, Update, Invoke timers, coroutines, LateUpdate,
        /// end-of-frame coroutines, pending destroys, then a pending scene switch.
        /// </summary>
        public static void Step(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.deltaTime = deltaTime * Time.timeScale;
                Time.time += Time.deltaTime;

                RunStarts();
                float frameDelta = Time.deltaTime;
                fixedTimeLeft += frameDelta;
                while (fixedTimeLeft >= Time.fixedDeltaTime)
                {
                    fixedTimeLeft -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    CallOnRunning("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                Time.deltaTime = frameDelta;

                RunStarts();
                CallOnRunning("Update");
                RunInvokes();
                RunCoroutines(false);
                CallOnRunning("LateUpdate");
                RunCoroutines(true);
                RunDestroys();
                RunLoading();
            }
            finally
            {
                inFrame = false;
            }
        }

        /// <summary>
        /// Destroys every object and forgets scenes, prefabs, timers, time, input and the PlayerPrefs
        /// read so far; for tests.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            loadingOperations.Clear();
            pendingLevel = -1;
            scenes.Clear();
            prefabBuilders.Clear();
            prefabs.Clear();
            fixedTimeLeft = 0f;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Input.Reset();
            PlayerPrefs.Forget();
            QuitRequested = false;
            Application.loadedLevel = -1;
        }
        #endregion

        #region Engine state
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<AsyncOperation> loadingOperations = new List<AsyncOperation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        // Objects created while a scene builder runs (null otherwise).
        internal static List<GameObject> sceneBuild;
        internal static bool buildingPrefab;

        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<(Type, string), Handler> handlers = new Dictionary<(Type, string), Handler>();

        static bool inFrame;
        static float fixedTimeLeft;
        static int pendingLevel = -1;
        #endregion

        #region Frame phases
        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || !b.onEnabled || b.destroyed) continue;
                b.started = true;
                CallMethod(b, "Start", null);
                // As on a device, every script hears once at its start that the game is not paused.
                if (!b.destroyed) CallMethod(b, "OnApplicationPause", false);
            }
        }

        // Scripts that have started and are enabled on an active object.
        static void CallOnRunning(string methodName)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.onEnabled && !b.destroyed) CallMethod(b, methodName, null);
        }

        static void RunInvokes()
        {
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (invocation.time > Time.time) continue;
                invokes.Remove(invocation);
                if (invocation.owner.destroyed) continue;
                if (!CallMethod(invocation.owner, invocation.methodName, null))
                    Debug.LogError("Trying to Invoke method: " + invocation.owner.GetType().Name + "." + invocation.methodName + " couldn't be called.");
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (endOfFrame ? co.waitFor is WaitForEndOfFrame : co.Ready) Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => p.Value <= Time.time);
            pendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
        }

        // A level asked for during the frame, then background loads: they go up by a tenth a frame to
        // 0.9 and switch the scene once allowed there.
        static void RunLoading()
        {
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadScene(level);
            }
            foreach (AsyncOperation operation in loadingOperations.ToArray())
            {
                operation.progress = Math.Min(0.9f, operation.progress + 0.1f);
                if (!operation.allowSceneActivation || operation.progress < 0.9f) continue;
                loadingOperations.Remove(operation);
                LoadScene(operation.level);
                operation.progress = 1f;
                operation.isDone = true;
            }
        }
        #endregion

        #region Scenes and prefabs
        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        internal static void LoadLevel(int index)
        {
            if (inFrame && index >= 0) pendingLevel = index;
            else LoadScene(index);
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad and builds the scene; Awake/OnEnable
        /// run once the whole scene exists, Start in the next frame.
        /// </summary>
        static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);

            Application.loadedLevel = index;
            List<GameObject> created = new List<GameObject>();
            List<GameObject> outer = sceneBuild;
            sceneBuild = created;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                sceneBuild = outer;
            }
            foreach (GameObject go in created) go.loading = false;
            foreach (GameObject go in created)
                if (!go.destroyed) go.RefreshBehaviours();
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            Func<GameObject> build;
            if (prefabs.TryGetValue(path, out prefab)) return prefab;
            if (!prefabBuilders.TryGetValue(path, out build)) return null;
            bool outer = buildingPrefab;
            buildingPrefab = true;
            try
            {
                prefab = build();
            }
            finally
            {
                buildingPrefab = outer;
            }
            prefabs[path] = prefab;
            return prefab;
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the routine to its next yield and notes what it waits for. A yielded enumerator runs
        // as a coroutine of its own that this one waits for.
        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more || co.done)
            {
                co.done = true;
                // A routine waiting for this one goes on at once.
                foreach (Coroutine waiter in coroutines.ToArray())
                    if (!waiter.done && waiter.waitFor == co) Advance(waiter);
                return;
            }
            object waitFor = co.routine.Current;
            co.frame = Time.frameCount;
            IEnumerator nested = waitFor as IEnumerator;
            if (nested != null) waitFor = StartCoroutine(co.owner, nested);
            WaitForSeconds seconds = waitFor as WaitForSeconds;
            if (seconds != null) co.resumeTime = Time.time + seconds.seconds;
            co.waitFor = waitFor;
        }

        /// <summary>Ends the coroutines of a script, or of all scripts on an object.</summary>
        internal static void StopCoroutines(GameObject go, MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, owner) || (go != null && ReferenceEquals(co.owner.gameObject, go))) co.done = true;
        }
        #endregion

        #region Script methods by name
        /// <summary>
        /// Calls the named method of the script (any access level, no or one argument). An
        /// exception is logged and the frame goes on, as in the engine. A method returning an
        /// enumerator runs as a coroutine. Returns whether the script has the method.
        /// </summary>
        internal static bool CallMethod(MonoBehaviour target, string methodName, object value)
        {
            Handler handler = FindHandler(target.GetType(), methodName);
            if (handler == null) return false;
            try
            {
                object result = handler.method.Invoke(target, handler.arg ? new object[] { value } : null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null) target.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
            return true;
        }

        // Most derived declaration first; the result (also "none") is kept per type and name.
        static Handler FindHandler(Type type, string methodName)
        {
            Handler handler;
            if (handlers.TryGetValue((type, methodName), out handler)) return handler;
            for (Type t = type; handler == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name != methodName || count > 1 || m.IsGenericMethodDefinition) continue;
                    handler = new Handler { method = m, arg = count == 1 };
                    break;
                }
            }
            handlers[(type, methodName)] = handler;
            return handler;
        }
        #endregion

        #region Destroy
        /// <summary>
        /// Destroys at once: OnDisable, then OnDestroy of scripts that had woken, through the whole
        /// hierarchy of a GameObject; afterwards the objects compare equal to null.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                List<GameObject> all = new List<GameObject>();
                Collect(go, all);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray()) Disable(c as MonoBehaviour);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray()) SendOnDestroy(c as MonoBehaviour);
                Transform parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    objects.Remove(g);
                    g.destroyed = true;
                    foreach (Component c in g.components) Forget(c);
                }
            }
            else if (component != null)
            {
                Disable(component as MonoBehaviour);
                SendOnDestroy(component as MonoBehaviour);
                component.gameObject.components.Remove(component);
                Forget(component);
            }
            else obj.destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, all);
        }

        static void Disable(MonoBehaviour b)
        {
            if ((object)b == null) return;
            StopCoroutines(null, b);
            if (!b.onEnabled) return;
            b.onEnabled = false;
            CallMethod(b, "OnDisable", null);
        }

        static void SendOnDestroy(MonoBehaviour b)
        {
            if ((object)b != null && b.awoken && !b.destroyed) CallMethod(b, "OnDestroy", null);
        }

        // Taken off the engine's lists before it is marked, since a destroyed object equals null.
        static void Forget(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if ((object)b != null)
            {
                behaviours.Remove(b);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
            }
            c.destroyed = true;
        }
        #endregion
    }
}
