// Stand-in for the Unity engine's player loop: lifecycle messages, coroutines, scene loads, destroy queue, physics triggers, and the host's hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> Log = Console.WriteLine;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Behaviour> _behaviours = new List<Behaviour>();
        private static readonly List<Behaviour> _pending = new List<Behaviour>();
        private static readonly List<CoroutineRun> _coroutines = new List<CoroutineRun>();
        private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Action> _sceneOps = new List<Action>();
        private static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> _prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();
        private static int _deferDepth;
        private static int _assetDepth;
        private static SceneData _buildScene;

        internal static readonly List<SceneData> Scenes = new List<SceneData>();
        internal static SceneData ActiveScene;
        internal static readonly SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad");
        internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();

        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> Objects
        {
            get { return _objects.Where(Object.Alive).ToArray(); }
        }

        #region ### host ###

        public static void RegisterScene(string name, Action build)
        {
            _sceneBuilders[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            _prefabBuilders[path] = build;
        }

        /// <summary>
        /// The loop advances in fixed steps of 1/60 s rather than by wall-clock time. A request of
        /// 0.5 seconds gives RoundToInt(30) = 30 steps, and the loop stops early once QuitRequested
        /// is set.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds * 60f) && !QuitRequested; i++)
            {
                Step();
            }
        }

        public static void Tap(GameObject go)
        {
            go.SendMessage("OnMouseDown");
        }

        public static void PressKey(KeyCode key)
        {
            _pendingKeys.Add(key);
        }

        public static void RegainFocus()
        {
            Broadcast("OnApplicationFocus", true);
            Broadcast("OnApplicationPause", false);
        }

        public static void Reset()
        {
            foreach (GameObject go in _objects)
            {
                go._destroyed = true;
                go._components.ForEach(c => c._destroyed = true);
            }
            _objects.Clear();
            _behaviours.Clear();
            _pending.Clear();
            _coroutines.Clear();
            _destroyQueue.Clear();
            _sceneOps.Clear();
            _sceneBuilders.Clear();
            _prefabBuilders.Clear();
            _contacts.Clear();
            Scenes.Clear();
            ActiveScene = null;
            KeysDown.Clear();
            _pendingKeys.Clear();
            _deferDepth = _assetDepth = 0;
            QuitRequested = false;
            Time.Reset();
            Resources.Clear();
            Gizmos.Drawn.Clear();
            Social.Active = new SocialPlatforms.Local();
            PlayerPrefs.Load();
        }

        public static void Step(float dt = 1f / 60f)
        {
            Time.frameCount++;
            foreach (Action op in _sceneOps.ToArray())
            {
                _sceneOps.Remove(op);
                op();
            }
            Time.Advance(dt);
            KeysDown.Clear();
            KeysDown.UnionWith(_pendingKeys);
            _pendingKeys.Clear();
            foreach (MonoBehaviour b in Live().OfType<MonoBehaviour>().Where(b => !b._started))
            {
                b._started = true;
                Call(b, "Start");
            }
            Physics();
            foreach (Behaviour b in Live())
            {
                if (b is MonoBehaviour m && m._started)
                {
                    Call(b, "Update");
                }
                else if (!(b is MonoBehaviour))
                {
                    b.Tick();
                }
            }
            ResumeCoroutines(false);
            foreach (MonoBehaviour b in Live().OfType<MonoBehaviour>().Where(b => b._started))
            {
                Call(b, "LateUpdate");
            }
            ResumeCoroutines(true);
            foreach (var entry in _destroyQueue.Where(e => e.Value <= Time.time).ToArray())
            {
                _destroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        private static IEnumerable<Behaviour> Live()
        {
            return _behaviours.Where(b => Object.Alive(b) && b._awoken && b.enabled && b.gameObject.activeInHierarchy).ToArray();
        }

        #endregion

        #region ### objects ###

        internal static void Register(GameObject go)
        {
            if (_assetDepth > 0)
            {
                go._isAsset = true;
                return;
            }
            go._scene = _buildScene ?? ActiveScene ?? LoadInto(new SceneData("Untitled"), true);
            _objects.Add(go);
        }

        internal static void Added(Component component)
        {
            if (!(component is Behaviour b) || component.gameObject._isAsset)
            {
                return;
            }
            _behaviours.Add(b);
            if (_deferDepth > 0)
            {
                _pending.Add(b);
            }
            else if (b.gameObject.activeInHierarchy)
            {
                Wake(b);
            }
        }

        private static void Wake(Behaviour b)
        {
            b._awoken = true;
            Call(b, "Awake");
            if (b.enabled && Object.Alive(b))
            {
                Call(b, "OnEnable");
            }
        }

        private static T Deferred<T>(Func<T> build)
        {
            _deferDepth++;
            T result;
            try
            {
                result = build();
            }
            finally
            {
                _deferDepth--;
            }
            if (_deferDepth == 0)
            {
                Behaviour[] pending = _pending.ToArray();
                _pending.Clear();
                foreach (Behaviour b in pending.Where(b => Object.Alive(b) && !b._awoken && b.gameObject.activeInHierarchy))
                {
                    Wake(b);
                }
            }
            return result;
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go._isAsset || _deferDepth > 0)
            {
                return;
            }
            foreach (Transform t in go.transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy == active))
            {
                foreach (Behaviour b in t.gameObject._components.OfType<Behaviour>().ToArray())
                {
                    if (active && !b._awoken)
                    {
                        Wake(b);
                    }
                    else if (b.enabled && b._awoken)
                    {
                        Call(b, active ? "OnEnable" : "OnDisable");
                    }
                    if (!active)
                    {
                        StopCoroutines(b);
                    }
                }
            }
        }

        internal static GameObject GameObjectOf(Object o)
        {
            return o as GameObject ?? ((Component)o).gameObject;
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = GameObjectOf(original);
            // Unlike Unity, which can clone any live object, this stub throws for anything that
            // was not loaded through a prefab builder registered by the host. That includes
            // ordinary scene objects.
            if (source._prefabBuild == null)
            {
                throw new NotSupportedException("Instantiate needs a prefab registered by the host: " + source.name);
            }
            GameObject clone = Deferred(() =>
            {
                // The clone comes from running the prefab builder again, not from copying the
                // source. Changes made to the loaded prefab after loading do not reach the clone,
                // whereas Unity copies the original's current state.
                GameObject built = source._prefabBuild();
                built.transform.SetParent(parent, false);
                return built;
            });
            clone.name = source.name + "(Clone)";
            return original is GameObject ? clone : (Object)clone.GetComponent(original.GetType());
        }

        internal static GameObject LoadPrefab(string path)
        {
            if (!_prefabBuilders.TryGetValue(path, out Func<GameObject> build))
            {
                return null;
            }
            _assetDepth++;
            try
            {
                GameObject prefab = build();
                prefab._prefabBuild = build;
                return prefab;
            }
            finally
            {
                _assetDepth--;
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (Object.Alive(obj))
            {
                _destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    go.SetActive(false);
                }
                foreach (Transform child in go.transform.SelfAndDescendants().Reverse().ToArray())
                {
                    foreach (Component c in child.gameObject._components.ToArray())
                    {
                        DestroyComponent(c);
                    }
                    child.gameObject._destroyed = true;
                    _objects.Remove(child.gameObject);
                }
                if (go.transform.parent != null)
                {
                    go.transform.SetParent(null);
                }
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enabled && b._awoken && b.gameObject.activeInHierarchy)
                {
                    Call(b, "OnDisable");
                }
                DestroyComponent(c);
                c.gameObject._components.Remove(c);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b._awoken)
            {
                Call(b, "OnDestroy");
                StopCoroutines(b);
            }
            c._destroyed = true;
            _behaviours.Remove(c as Behaviour);
        }

        #endregion

        #region ### messages ###

        internal static object Call(Behaviour b, string name, object arg = null)
        {
            if (!(b is MonoBehaviour) || !Object.Alive(b))
            {
                return null;
            }
            MethodInfo method = Method(b.GetType(), name);
            if (method == null)
            {
                return null;
            }
            try
            {
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = parameters.Length == 0 ? null
                    : new[] { arg == null || parameters[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, parameters[0].ParameterType) };
                object result = method.Invoke(b, args);
                if (name == "Start" && result is IEnumerator routine)
                {
                    StartCoroutine((MonoBehaviour)b, routine);
                }
                return result;
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + " in " + b.GetType().Name + "." + name + "\n" + inner.StackTrace);
                return null;
            }
        }

        private static MethodInfo Method(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null)
                {
                    break;
                }
            }
            return _methods[(type, name)] = found;
        }

        internal static void Broadcast(string name, object arg = null)
        {
            foreach (Behaviour b in _behaviours.Where(b => Object.Alive(b) && b.gameObject.activeInHierarchy).ToArray())
            {
                Call(b, name, arg);
            }
        }

        #endregion

        #region ### coroutines ###

        private class CoroutineRun
        {
            public MonoBehaviour Owner;
            public IEnumerator Routine;
            public object Wait;
            public int Frame;
            public Coroutine Handle;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine handle = new Coroutine();
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                handle.Done = true;
                return handle;
            }
            CoroutineRun run = new CoroutineRun { Owner = owner, Routine = routine, Handle = handle };
            _coroutines.Add(run);
            Advance(run);
            return handle;
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (CoroutineRun run in _coroutines.Where(r => r.Owner == (object)owner).ToArray())
            {
                run.Handle.Done = true;
                _coroutines.Remove(run);
            }
        }

        private static void Advance(CoroutineRun run)
        {
            bool more;
            try
            {
                more = run.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + run.Owner.GetType().Name + "\n" + e.StackTrace);
                more = false;
            }
            if (!more)
            {
                run.Handle.Done = true;
                _coroutines.Remove(run);
                return;
            }
            run.Wait = run.Routine.Current;
            run.Frame = Time.frameCount;
            if (run.Wait is WaitForSeconds seconds)
            {
                seconds.Until = Time.time + seconds.Seconds;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (CoroutineRun run in _coroutines.ToArray())
            {
                if (!_coroutines.Contains(run) || (run.Wait is WaitForEndOfFrame) != endOfFrame || !Ready(run))
                {
                    continue;
                }
                if (!Object.Alive(run.Owner) || !run.Owner.gameObject.activeInHierarchy)
                {
                    _coroutines.Remove(run);
                    continue;
                }
                Advance(run);
            }
        }

        private static bool Ready(CoroutineRun run)
        {
            switch (run.Wait)
            {
                case WaitForSeconds seconds:
                    return Time.time >= seconds.Until;
                case WaitUntil until:
                    return until.Predicate();
                case Coroutine nested:
                    return nested.Done;
                case AsyncOperation operation:
                    return operation.isDone;
                case WaitForEndOfFrame _:
                    return true;
                default:
                    return run.Frame < Time.frameCount;
            }
        }

        #endregion

        #region ### scenes ###

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
        {
            AsyncOperation operation = new AsyncOperation();
            _sceneOps.Add(() =>
            {
                if (!_sceneBuilders.TryGetValue(name, out Action build))
                {
                    Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                }
                else
                {
                    if (mode == LoadSceneMode.Single)
                    {
                        Scenes.ToArray().ToList().ForEach(Unload);
                    }
                    LoadInto(new SceneData(name), mode == LoadSceneMode.Single || ActiveScene == null, build);
                }
                operation.isDone = true;
            });
            return operation;
        }

        private static SceneData LoadInto(SceneData scene, bool activate, Action build = null)
        {
            Scenes.Add(scene);
            if (activate)
            {
                ActiveScene = scene;
            }
            if (build != null)
            {
                Deferred<object>(() =>
                {
                    _buildScene = scene;
                    try
                    {
                        build();
                    }
                    finally
                    {
                        _buildScene = null;
                    }
                    return null;
                });
            }
            return scene;
        }

        internal static AsyncOperation QueueUnload(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            _sceneOps.Add(() =>
            {
                SceneData scene = Scenes.FirstOrDefault(s => s.Name == name);
                if (scene != null)
                {
                    Unload(scene);
                }
                operation.isDone = true;
            });
            return operation;
        }

        private static void Unload(SceneData scene)
        {
            foreach (GameObject root in _objects.Where(g => g.transform.parent == null && g._scene == scene).ToArray())
            {
                DestroyNow(root);
            }
            Scenes.Remove(scene);
            if (ActiveScene == scene)
            {
                ActiveScene = Scenes.FirstOrDefault();
            }
        }

        internal static GameObject[] Roots(SceneData scene)
        {
            return _objects.Where(g => Object.Alive(g) && g.transform.parent == null && g._scene == scene).ToArray();
        }

        #endregion

        #region ### physics ###

        /// <summary>
        /// This stub sends only OnTriggerEnter2D, once per pair that starts overlapping. It sends
        /// no OnTriggerStay2D or OnTriggerExit2D, and no OnCollision messages, all of which Unity's
        /// 2D physics sends.
        /// </summary>
        private static void Physics()
        {
            Collider2D[] colliders = Live().OfType<Collider2D>().ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.GetComponentInParent<Rigidbody2D>(), rb = b.GetComponentInParent<Rigidbody2D>();
                    if ((ra != null || rb != null) && ra != rb && a.Overlaps(b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now.Where(p => !_contacts.Contains(p)).ToArray())
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
            _contacts.Clear();
            _contacts.UnionWith(now);
        }

        #endregion
    }

    public sealed class Coroutine
    {
        internal bool Done;
    }
}
