// Stand-in for Unity's engine: its inner loop, not Unity API. Holds the world (root objects, kept
// objects, scripts, coroutines, operations under way), runs the lifecycle messages by reflection, and
// plays one frame at a time on the simulated clock. Driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<string> Errors = new List<string>();
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        internal static readonly List<KeyValuePair<string, Func<WebRequestInfo, WebResponse>>> WebHandlers = new List<KeyValuePair<string, Func<WebRequestInfo, WebResponse>>>();
        internal static int BuildingAssets;
        internal static string ActiveScene = string.Empty;
        /// <summary>
        /// Each Frame advances the simulated clock by exactly this step, so deltaTime is the same
        /// every frame (0.1 s unless the host changes it), unlike Unity, where it follows real
        /// elapsed time.
        /// </summary>
        internal static float FrameStep = 0.1f;

        /// <summary>Raised once a frame after the coroutines (DOTween's stand-in ticks on it).</summary>
        internal static event Action Ticked;

        /// <summary>Raised by Reset (DOTween's stand-in drops its tweens).</summary>
        internal static event Action Resetting;

        private static readonly HashSet<GameObject> Kept = new HashSet<GameObject>();
        private static readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<AsyncOperation> Operations = new List<AsyncOperation>();
        private static readonly Dictionary<AsyncOperation, int> OperationFrames = new Dictionary<AsyncOperation, int>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static readonly Dictionary<string, GameObject> PrefabCache = new Dictionary<string, GameObject>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly List<Component> PendingAwake = new List<Component>();
        private static int _batch;

        #region World

        internal static void AddRoot(GameObject go)
        {
            if (!go.IsAsset)
            {
                Roots.Add(go);
            }
        }

        internal static void SetParent(Transform t, Transform p)
        {
            if (t.ParentInternal == p)
            {
                return;
            }
            GameObject go = t.gameObject;
            if (t.ParentInternal != null)
            {
                t.ParentInternal.Children.Remove(t);
            }
            else
            {
                Roots.Remove(go);
            }
            t.ParentInternal = p;
            if (p != null)
            {
                p.Children.Add(t);
            }
            else
            {
                AddRoot(go);
            }
            Refresh(go);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go == null)
            {
                return;
            }
            // A child object given here keeps its whole hierarchy, because its root is what gets
            // kept; Unity's DontDestroyOnLoad instead works only on root objects and warns when
            // given a child.
            Transform t = go.transform;
            while (t.ParentInternal != null)
            {
                t = t.ParentInternal;
            }
            Kept.Add(t.gameObject);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.Children.ToArray())
            {
                foreach (GameObject g in Subtree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        #endregion

        #region Components and lifecycle

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + type + " to " + go);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            _batch++;
            try
            {
                foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null)
                    {
                        AddComponent(go, req.m_Type0);
                    }
                }
                Component c = CreateComponent(go, type);
                Wiring.Wire(c);
                PendingAwake.Add(c);
                return c;
            }
            finally
            {
                EndBatch();
            }
        }

        /// <summary>Creates and attaches a component without waking it (the caller queues it).</summary>
        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(go);
            c.Pending = true;
            go.Components.Add(c);
            if (c is MonoBehaviour)
            {
                Scripts.Add((MonoBehaviour)c);
            }
            return c;
        }

        internal static void BeginBatch()
        {
            _batch++;
        }

        /// <summary>
        /// Closes a batch; the outermost one wakes (Awake, OnEnable) the components added during it,
        /// in the order they were queued (wired children before their owner).
        /// </summary>
        internal static void EndBatch()
        {
            if (--_batch > 0)
            {
                return;
            }
            _batch = 0;
            while (PendingAwake.Count > 0)
            {
                Component[] list = PendingAwake.ToArray();
                PendingAwake.Clear();
                foreach (Component c in list)
                {
                    c.Pending = false;
                }
                foreach (Component c in list)
                {
                    RefreshComponent(c);
                }
            }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (GameObject g in Subtree(go).ToArray())
            {
                foreach (Component c in g.Components.ToArray())
                {
                    RefreshComponent(c);
                }
            }
        }

        /// <summary>Brings one component in line with its object's activity and its enabled flag.</summary>
        internal static void RefreshComponent(Component c)
        {
            if (c.Destroyed || c.Pending || c.gameObject.IsAsset)
            {
                return;
            }
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c.Awoken)
            {
                c.Awoken = true;
                Send(c, "Awake");
                if (c.Destroyed)
                {
                    return;
                }
                active = c.gameObject.activeInHierarchy;
            }
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                bool want = c.Awoken && active && b.enabled;
                if (want && !b.EnableCalled)
                {
                    b.EnableCalled = true;
                    Send(b, "OnEnable");
                }
                else if (!want && b.EnableCalled)
                {
                    b.EnableCalled = false;
                    Send(b, "OnDisable");
                }
            }
            if (!c.gameObject.activeInHierarchy && c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)c);
            }
        }

        /// <summary>Calls a message method (any access, declared on the type or a base) if it has one.</summary>
        internal static void Send(Component target, string message)
        {
            if (!(target is MonoBehaviour))
            {
                return;
            }
            MethodInfo method = FindMessage(target.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            Dictionary<string, MethodInfo> methods;
            if (!Messages.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                Messages[type] = methods;
            }
            MethodInfo found;
            if (!methods.TryGetValue(message, out found))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (found != null)
                    {
                        break;
                    }
                }
                methods[message] = found;
            }
            return found;
        }

        #endregion

        #region Destroy

        internal static void QueueDestroy(Object obj)
        {
            if (!obj.DestroyQueued)
            {
                obj.DestroyQueued = true;
                DestroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            // Destroying a Transform here destroys its whole game object and subtree, whereas
            // Unity refuses to destroy a Transform component and logs an error.
            if (comp is Transform)
            {
                go = comp.gameObject;
            }
            else if (comp != null)
            {
                DisableComponent(comp);
                if (comp.Awoken)
                {
                    Send(comp, "OnDestroy");
                }
                comp.gameObject.Components.Remove(comp);
                comp.Destroyed = true;
                return;
            }
            if (go == null)
            {
                obj.Destroyed = true;
                return;
            }
            GameObject[] all = Subtree(go).ToArray();
            foreach (GameObject g in all)
            {
                foreach (Component c in g.Components.ToArray())
                {
                    DisableComponent(c);
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.Components.ToArray())
                {
                    if (c.Awoken && !c.Destroyed)
                    {
                        Send(c, "OnDestroy");
                    }
                }
            }
            Transform t = go.transform;
            if (t.ParentInternal != null)
            {
                t.ParentInternal.Children.Remove(t);
            }
            else
            {
                Roots.Remove(go);
            }
            Kept.Remove(go);
            foreach (GameObject g in all)
            {
                g.Destroyed = true;
                foreach (Component c in g.Components)
                {
                    c.Destroyed = true;
                }
            }
        }

        private static void DisableComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.EnableCalled)
            {
                b.EnableCalled = false;
                Send(b, "OnDisable");
            }
            if (c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)c);
            }
        }

        #endregion

        #region Instantiate

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null)
            {
                // Only game objects and components, which are cloned with their whole object, can
                // be instantiated here; Unity's Instantiate also copies other objects, such as
                // ScriptableObjects.
                throw new NotSupportedException("Instantiate of " + original.GetType().Name + " is not supported by the stand-in.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            BeginBatch();
            try
            {
                CloneTree(source, parent, map, true);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        Wiring.CopyFields(pair.Key, pair.Value, map);
                    }
                }
            }
            finally
            {
                EndBatch();
            }
            return map[original];
        }

        private static void CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, bool isRoot)
        {
            GameObject go = new GameObject(isRoot ? source.name + "(Clone)" : source.name);
            if (!source.activeSelf)
            {
                go.SetActive(false);
            }
            if (parent != null)
            {
                SetParent(go.transform, parent);
            }
            map[source] = go;
            map[source.transform] = go.transform;
            List<Component> created = new List<Component>();
            foreach (Component c in source.Components)
            {
                if (!(c is Transform) && !c.Destroyed)
                {
                    Component copy = CreateComponent(go, c.GetType());
                    map[c] = copy;
                    created.Add(copy);
                }
            }
            foreach (Transform child in source.transform.Children.ToArray())
            {
                CloneTree(child.gameObject, go.transform, map, false);
            }
            PendingAwake.AddRange(created);
        }

        #endregion

        #region Scenes and prefabs

        internal static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            // Progress jumps to 0.9 on the first frame after the call, and the scene is built on a
            // later frame once activation is allowed, so every load takes at least two frames
            // whatever its size; in Unity, progress follows the actual loading.
            op.Step = o =>
            {
                if (o.progress < 0.9f)
                {
                    o.progress = 0.9f;
                    return;
                }
                if (o.allowSceneActivation)
                {
                    LoadSceneNow(sceneName);
                    o.progress = 1f;
                    o.isDone = true;
                }
            };
            AddOperation(op);
            return op;
        }

        internal static void LoadSceneNow(string sceneName)
        {
            Action build;
            if (!Scenes.TryGetValue(sceneName, out build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (GameObject root in Roots.ToArray())
            {
                if (!Kept.Contains(root))
                {
                    DestroyNow(root);
                }
            }
            ActiveScene = sceneName;
            BeginBatch();
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                EndBatch();
            }
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (PrefabCache.TryGetValue(path, out prefab) && prefab != null)
            {
                return prefab;
            }
            Func<GameObject> build;
            if (!Prefabs.TryGetValue(path, out build))
            {
                return null;
            }
            BuildingAssets++;
            BeginBatch();
            try
            {
                prefab = build();
            }
            finally
            {
                BuildingAssets--;
                EndBatch();
            }
            PrefabCache[path] = prefab;
            return prefab;
        }

        #endregion

        #region Coroutines and operations

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException("routine");
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in Coroutines)
            {
                if (ReferenceEquals(co.Owner, owner))
                {
                    co.Done = true;
                }
            }
        }

        /// <summary>Runs a coroutine up to its next wait; a nested IEnumerator runs at once.</summary>
        private static void Step(Coroutine co)
        {
            while (!co.Done)
            {
                IEnumerator top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Done = true;
                    return;
                }
                if (co.Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0)
                    {
                        co.Done = true;
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    co.Stack.Push((IEnumerator)current);
                    continue;
                }
                co.Waiting = current;
                co.YieldFrame = Time.frameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                {
                    co.ResumeAt = Time.Now + wait.Seconds;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (co.Done || Time.frameCount <= co.YieldFrame)
            {
                return false;
            }
            object w = co.Waiting;
            if (w is WaitForSeconds)
            {
                return Time.Now + 1e-6 >= co.ResumeAt;
            }
            if (w is CustomYieldInstruction)
            {
                try
                {
                    return !((CustomYieldInstruction)w).keepWaiting;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Done = true;
                    return false;
                }
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).Done;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            return true;
        }

        internal static void AddOperation(AsyncOperation op)
        {
            Operations.Add(op);
            OperationFrames[op] = Time.frameCount;
        }

        /// <summary>
        /// No request reaches the network. The handler registered for the longest case-insensitive
        /// prefix of the URL answers it. With no handler, the result is null and a warning is
        /// logged. A handler that returns null or throws gives status 500.
        /// </summary>
        internal static WebResponse HandleWeb(WebRequestInfo request)
        {
            Func<WebRequestInfo, WebResponse> handler = null;
            int best = -1;
            foreach (KeyValuePair<string, Func<WebRequestInfo, WebResponse>> entry in WebHandlers)
            {
                if (request.Url != null && request.Url.StartsWith(entry.Key, StringComparison.OrdinalIgnoreCase) && entry.Key.Length > best)
                {
                    best = entry.Key.Length;
                    handler = entry.Value;
                }
            }
            if (handler == null)
            {
                Debug.LogWarning("No web handler for " + request.Url);
                return null;
            }
            try
            {
                return handler(request) ?? new WebResponse { StatusCode = 500 };
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return new WebResponse { StatusCode = 500, Text = e.Message };
            }
        }

        #endregion

        #region Frame loop

        /// <summary>
        /// Of the per-frame messages, only Start and Update are sent here. FixedUpdate, LateUpdate
        /// and Unity's other per-frame messages are never called.
        /// </summary>
        internal static void Frame()
        {
            Time.frameCount++;
            Time.Now += FrameStep;
            Time.deltaTime = FrameStep;

            for (int pass = 0; pass < 100; pass++)
            {
                MonoBehaviour[] toStart = Scripts.Where(s => !s.Started && Running(s)).ToArray();
                if (toStart.Length == 0)
                {
                    break;
                }
                foreach (MonoBehaviour s in toStart)
                {
                    if (!s.Started && Running(s))
                    {
                        s.Started = true;
                        Send(s, "Start");
                    }
                }
            }

            foreach (MonoBehaviour s in Scripts.ToArray())
            {
                if (s.Started && Running(s))
                {
                    Send(s, "Update");
                }
            }

            foreach (AsyncOperation op in Operations.ToArray())
            {
                if (!op.isDone && OperationFrames[op] < Time.frameCount)
                {
                    try
                    {
                        op.Step(op);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        op.isDone = true;
                    }
                }
            }
            foreach (AsyncOperation op in Operations.Where(o => o.isDone).ToArray())
            {
                Operations.Remove(op);
                OperationFrames.Remove(op);
            }

            // Passes repeat so that a coroutine waiting on one that ended in this frame resumes now;
            // each resumes at most once a frame (a new wait starts counting on the next frame).
            for (bool stepped = true; stepped; )
            {
                stepped = false;
                foreach (Coroutine co in Coroutines.ToArray())
                {
                    if (Ready(co))
                    {
                        Step(co);
                        stepped = true;
                    }
                }
            }
            Coroutines.RemoveAll(co => co.Done);

            if (Ticked != null)
            {
                Ticked();
            }

            while (DestroyQueue.Count > 0)
            {
                Object[] list = DestroyQueue.ToArray();
                DestroyQueue.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
            Scripts.RemoveAll(s => s.Destroyed);
        }

        private static bool Running(MonoBehaviour s)
        {
            return !s.Destroyed && s.EnableCalled && !s.gameObject.IsAsset;
        }

        internal static void Reset()
        {
            foreach (GameObject root in Roots.ToArray())
            {
                DestroyNow(root);
            }
            foreach (GameObject prefab in PrefabCache.Values)
            {
                if (prefab != null)
                {
                    foreach (GameObject g in Subtree(prefab).ToArray())
                    {
                        g.Destroyed = true;
                        foreach (Component c in g.Components)
                        {
                            c.Destroyed = true;
                        }
                    }
                }
            }
            Roots.Clear();
            Kept.Clear();
            Scripts.Clear();
            Coroutines.Clear();
            Operations.Clear();
            OperationFrames.Clear();
            DestroyQueue.Clear();
            PendingAwake.Clear();
            PrefabCache.Clear();
            Scenes.Clear();
            Prefabs.Clear();
            WebHandlers.Clear();
            _batch = 0;
            BuildingAssets = 0;
            ActiveScene = string.Empty;
            Time.Now = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0f;
            Random.Generator = new System.Random(Random.Seed);
            if (Resetting != null)
            {
                Resetting();
            }
            Errors.Clear();
        }

        #endregion
    }
}
