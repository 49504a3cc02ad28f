// Not Unity API: the stand-in's own frame loop, which the host (an example program or a test)
// calls in place of the engine's player loop. It keeps the objects of the scene, runs the message
// methods (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy,
// OnApplicationPause/Focus/Quit) found by name as the engine does, the coroutines and Invoke
// timers, the deferred destroys, the key presses the host sets, and the Resources registry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private sealed class InvokeTimer
        {
            public MonoBehaviour Owner;
            public string MethodName;
            public double Due;
        }

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeTimer> s_invokes = new List<InvokeTimer>();
        private static readonly List<Object> s_destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
        private static readonly HashSet<KeyCode> s_nextKeysUp = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        private static int s_frame;

        /// <summary>SceneManager.LoadScene(index) calls this; the host destroys the scene (DestroyScene) and builds the new one.</summary>
        public static Action<int> SceneLoadRequested;

        /// <summary>Application.Quit() calls this; the host sends SendApplicationQuit and stops running frames.</summary>
        public static Action QuitRequested;

        /// <summary>
        /// One frame: Time advances; pending Start calls; Update; Animation components; Invoke
        /// timers that are due; coroutines whose wait is over; LateUpdate; OnGUI; coroutines waiting
        /// for the end of the frame; deferred destroys. Keys set with SetKeyUp read as released
        /// during it.
        /// </summary>
        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            // A frame here has no physics step: this loop calls no FixedUpdate and no collision or
            // trigger messages, unlike the engine's player loop.
            s_frame++;
            Time.Advance(deltaTime);
            s_keysUp.UnionWith(s_nextKeysUp);
            s_nextKeysUp.Clear();

            foreach (MonoBehaviour behaviour in s_pendingStart.ToArray())
            {
                if (behaviour.m_destroyed || behaviour.m_started)
                {
                    s_pendingStart.Remove(behaviour);
                    continue;
                }
                if (!behaviour.isActiveAndEnabled)
                    continue;
                s_pendingStart.Remove(behaviour);
                behaviour.m_started = true;
                IEnumerator routine = CallMessage(behaviour, "Start", null) as IEnumerator;
                if (routine != null)
                    StartCoroutine(behaviour, routine, null);
            }

            foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
            {
                if (behaviour.m_started && behaviour.isActiveAndEnabled)
                    CallMessage(behaviour, "Update", null);
            }

            // The engine's Animation components advance their playing states after Update.
            foreach (Animation animation in Objects().SelectMany(o => o.m_components.OfType<Animation>()).ToArray())
            {
                if (animation.isActiveAndEnabled)
                    animation.Update();
            }

            foreach (InvokeTimer timer in s_invokes.OrderBy(t => t.Due).ToArray())
            {
                if (timer.Due > Time.s_time || !s_invokes.Contains(timer))
                    continue;
                s_invokes.Remove(timer);
                if (timer.Owner.m_destroyed)
                    continue;
                if (FindMethod(timer.Owner.GetType(), timer.MethodName, 0) == null)
                    Debug.LogError(string.Format("Trying to Invoke method: {0}.{1} couldn't be called.", timer.Owner.GetType().Name, timer.MethodName));
                else
                    CallMessage(timer.Owner, timer.MethodName, null);
            }

            // These coroutines resume after the Animation components have advanced above, so they
            // see the states already moved on for this frame. The engine resumes such coroutines
            // before its internal animation update.
            foreach (Coroutine coroutine in s_coroutines.ToArray())
            {
                if (!coroutine.m_finished && IsReady(coroutine))
                    Step(coroutine);
            }

            foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
            {
                if (behaviour.m_started && behaviour.isActiveAndEnabled)
                    CallMessage(behaviour, "LateUpdate", null);
            }

            // OnGUI is called once per frame here. The engine calls it several times a frame, once
            // for each GUI event such as layout and repaint.
            foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled)
                    CallMessage(behaviour, "OnGUI", null);
            }

            foreach (Coroutine coroutine in s_coroutines.ToArray())
            {
                if (!coroutine.m_finished && coroutine.m_endOfFrame)
                {
                    coroutine.m_endOfFrame = false;
                    Step(coroutine);
                }
            }

            ProcessDestroyQueue();
            s_keysUp.Clear();
        }

        public static void RunFrames(int n, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < n; ++i)
                RunFrame(deltaTime);
        }

        public static void SendApplicationPause(bool pause)
        {
            SendToAll("OnApplicationPause", pause);
        }

        public static void SendApplicationFocus(bool focus)
        {
            SendToAll("OnApplicationFocus", focus);
        }

        /// <summary>Sends OnApplicationQuit, then saves PlayerPrefs as the engine does on quitting.</summary>
        public static void SendApplicationQuit()
        {
            // Only OnApplicationQuit is sent and PlayerPrefs saved. The engine then goes on to
            // disable and destroy the objects, calling OnDisable and OnDestroy, which here happens
            // only when the host destroys them.
            SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Resources.Load(path) answers asset. A GameObject given here becomes a prefab asset (as
        /// with CreateAsset): it leaves the scene, and Instantiate makes live copies of it.
        /// </summary>
        public static void RegisterResource(string path, Object asset)
        {
            s_resources[path] = asset;
            GameObject go = asset as GameObject;
            if (!ReferenceEquals(go, null) && !go.m_isAssetRoot && ReferenceEquals(go.transform.m_parent, null))
            {
                bool before = go.ActiveInScene;
                go.m_isAssetRoot = true;
                if (before)
                    PropagateActive(go, false);
            }
        }

        /// <summary>
        /// A GameObject outside the scene, as a prefab asset is: no messages run on it or on the
        /// objects parented under it (parent a new child before adding its components), Find and
        /// DestroyScene don't see it, and Instantiate makes live copies of it.
        /// </summary>
        public static GameObject CreateAsset(string name)
        {
            GameObject go = new GameObject(name);
            go.m_isAssetRoot = true;
            return go;
        }

        /// <summary>Destroys at once every scene object not marked with DontDestroyOnLoad.</summary>
        public static void DestroyScene()
        {
            ProcessDestroyQueue();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && ReferenceEquals(go.transform.m_parent, null) && !go.m_isAssetRoot && !go.m_dontDestroyOnLoad)
                    DestroyGameObject(go);
            }
            Compact();
        }

        /// <summary>Input.GetKeyUp(key) is true during the next frame.</summary>
        public static void SetKeyUp(KeyCode key)
        {
            s_nextKeysUp.Add(key);
        }

        /// <summary>
        /// Back to a fresh start, as a new process: every object (scene, DontDestroyOnLoad, assets)
        /// is destroyed, the registry, timers, keys, Time and the host callbacks are cleared, and
        /// PlayerPrefs are read again from their file.
        /// </summary>
        public static void Reset()
        {
            ProcessDestroyQueue();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && ReferenceEquals(go.transform.m_parent, null))
                    DestroyGameObject(go);
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_pendingStart.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_resources.Clear();
            s_nextKeysUp.Clear();
            s_keysUp.Clear();
            s_frame = 0;
            Time.Reset();
            SceneLoadRequested = null;
            QuitRequested = null;
            lock (AudioSource.Played)
                AudioSource.Played.Clear();
            PlayerPrefs.Forget();
        }

        // ---- used by the other stand-in classes ----

        internal static void RegisterObject(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static GameObject[] Objects()
        {
            return s_objects.Where(o => !o.m_destroyed).ToArray();
        }

        internal static Object LoadResource(string path)
        {
            Object asset;
            return s_resources.TryGetValue(path, out asset) ? asset : null;
        }

        internal static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Objects())
            {
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                        found.Add(c);
                }
            }
            foreach (Object asset in s_resources.Values)
            {
                if (!(asset is GameObject) && !asset.m_destroyed && type.IsInstanceOfType(asset) && !found.Any(o => ReferenceEquals(o, asset)))
                    found.Add(asset);
            }
            return found.ToArray();
        }

        internal static bool IsKeyUp(KeyCode key)
        {
            return s_keysUp.Contains(key);
        }

        // ---- activation ----

        // Awake once (then Start is pending), OnEnable if the behaviour is enabled.
        internal static void Activate(MonoBehaviour behaviour)
        {
            if (!behaviour.m_awoken)
            {
                behaviour.m_awoken = true;
                s_behaviours.Add(behaviour);
                s_pendingStart.Add(behaviour);
                CallMessage(behaviour, "Awake", null);
            }
            if (behaviour.m_enabled && !behaviour.m_onEnableCalled && !behaviour.m_destroyed && behaviour.m_gameObject.ActiveInScene)
            {
                behaviour.m_onEnableCalled = true;
                CallMessage(behaviour, "OnEnable", null);
            }
        }

        private static void Deactivate(MonoBehaviour behaviour)
        {
            if (behaviour.m_onEnableCalled)
            {
                behaviour.m_onEnableCalled = false;
                CallMessage(behaviour, "OnDisable", null);
            }
            StopCoroutines(behaviour, null);
        }

        // go and its children (those active themselves) became active or inactive in the scene.
        internal static void PropagateActive(GameObject go, bool nowActive)
        {
            // This Animation has no playAutomatically switch, so an enabled one always plays its
            // default clip when it becomes active. The engine plays it only while that property is
            // true.
            foreach (Component c in go.m_components.ToArray())
            {
                if (go.ActiveInScene != nowActive)
                    return;
                // An Animation plays its default clip automatically when it becomes active (the
                // engine's default, playAutomatically).
                if (nowActive && c is Animation && ((Animation)c).enabled)
                    ((Animation)c).Play();
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (ReferenceEquals(behaviour, null) || behaviour.m_destroyed)
                    continue;
                if (nowActive)
                    Activate(behaviour);
                else
                    Deactivate(behaviour);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf && ReferenceEquals(child.m_parent, go.transform))
                    PropagateActive(child.m_gameObject, nowActive);
            }
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (!behaviour.m_awoken || behaviour.m_destroyed || !behaviour.m_gameObject.ActiveInScene)
                return;
            if (behaviour.m_enabled && !behaviour.m_onEnableCalled)
            {
                behaviour.m_onEnableCalled = true;
                CallMessage(behaviour, "OnEnable", null);
            }
            else if (!behaviour.m_enabled && behaviour.m_onEnableCalled)
            {
                behaviour.m_onEnableCalled = false;
                CallMessage(behaviour, "OnDisable", null);
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (Object.IsNull(obj) || s_destroyQueue.Any(o => ReferenceEquals(o, obj)))
                return;
            s_destroyQueue.Add(obj);
        }

        private static void ProcessDestroyQueue()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object[] batch = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object obj in batch)
                    DestroyNow(obj);
            }
            Compact();
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
                return;
            if (obj is GameObject)
                DestroyGameObject((GameObject)obj);
            else if (obj is Transform)
                Debug.LogError(string.Format("Can't destroy Transform component of '{0}'.", obj.name));
            else if (obj is Component)
                DestroyComponent((Component)obj);
            else
                obj.m_destroyed = true;
        }

        // OnDisable, then OnDestroy, for the object and its children; then all are gone.
        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> nodes = new List<GameObject>();
            Collect(go, nodes);
            foreach (GameObject node in nodes)
            {
                foreach (Component c in node.m_components.ToArray())
                {
                    MonoBehaviour behaviour = c as MonoBehaviour;
                    if (!ReferenceEquals(behaviour, null) && behaviour.m_onEnableCalled)
                    {
                        behaviour.m_onEnableCalled = false;
                        CallMessage(behaviour, "OnDisable", null);
                    }
                }
            }
            foreach (GameObject node in nodes)
            {
                foreach (Component c in node.m_components.ToArray())
                {
                    MonoBehaviour behaviour = c as MonoBehaviour;
                    if (!ReferenceEquals(behaviour, null) && behaviour.m_awoken && !behaviour.m_destroyed)
                        CallMessage(behaviour, "OnDestroy", null);
                }
            }
            go.transform.SetParentRaw(null);
            foreach (GameObject node in nodes)
            {
                node.m_destroyed = true;
                foreach (Component c in node.m_components)
                {
                    c.m_destroyed = true;
                    if (c is MonoBehaviour)
                        Forget((MonoBehaviour)c);
                }
            }
        }

        private static void Collect(GameObject go, List<GameObject> nodes)
        {
            nodes.Add(go);
            foreach (Transform child in go.transform.m_children)
                Collect(child.m_gameObject, nodes);
        }

        private static void DestroyComponent(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (!ReferenceEquals(behaviour, null))
            {
                if (behaviour.m_onEnableCalled)
                {
                    behaviour.m_onEnableCalled = false;
                    CallMessage(behaviour, "OnDisable", null);
                }
                if (behaviour.m_awoken)
                    CallMessage(behaviour, "OnDestroy", null);
                Forget(behaviour);
            }
            if (!ReferenceEquals(component.m_gameObject, null))
                component.m_gameObject.m_components.RemoveAll(c => ReferenceEquals(c, component));
            component.m_destroyed = true;
        }

        private static void Forget(MonoBehaviour behaviour)
        {
            StopCoroutines(behaviour, null);
            CancelInvokes(behaviour, null);
        }

        private static void Compact()
        {
            s_objects.RemoveAll(o => o.m_destroyed);
            s_behaviours.RemoveAll(b => b.m_destroyed);
            s_pendingStart.RemoveAll(b => b.m_destroyed);
        }

        // ---- messages by name ----

        // Methods of that name declared by the behaviour's own classes (public or not), most derived first.
        private static MethodInfo[] Methods(Type type, string name)
        {
            lock (s_methods)
            {
                Dictionary<string, MethodInfo[]> byName;
                if (!s_methods.TryGetValue(type, out byName))
                {
                    byName = new Dictionary<string, MethodInfo[]>();
                    s_methods[type] = byName;
                }
                MethodInfo[] methods;
                if (!byName.TryGetValue(name, out methods))
                {
                    List<MethodInfo> list = new List<MethodInfo>();
                    for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name == name && !m.IsGenericMethodDefinition)
                                list.Add(m);
                        }
                    }
                    methods = list.ToArray();
                    byName[name] = methods;
                }
                return methods;
            }
        }

        // The method taking argCount parameters, else one taking none.
        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            MethodInfo[] methods = Methods(type, name);
            MethodInfo exact = methods.FirstOrDefault(m => m.GetParameters().Length == argCount);
            return exact ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        // Calls the message method if the behaviour has one; an exception is logged, as the engine does.
        private static object CallMessage(MonoBehaviour behaviour, string name, object[] args)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name, args == null ? 0 : args.Length);
            if (method == null)
                return null;
            return Call(behaviour, method, args);
        }

        private static object Call(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return null;
            }
        }

        internal static object CallByName(MonoBehaviour behaviour, string name, int argCount, object[] args)
        {
            return CallMessage(behaviour, name, argCount == 0 ? null : args);
        }

        // SendMessage: every behaviour of the object that has the method, enabled or not.
        internal static bool SendByName(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (ReferenceEquals(behaviour, null) || behaviour.m_destroyed)
                    continue;
                MethodInfo method = FindMethod(behaviour.GetType(), name, 1);
                if (method == null)
                    continue;
                received = true;
                Call(behaviour, method, new object[] { value });
            }
            return received;
        }

        private static void SendToAll(string name, object value)
        {
            object[] args = value == null ? null : new object[] { value };
            foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
            {
                if (!behaviour.m_destroyed && behaviour.m_gameObject.ActiveInScene)
                    CallMessage(behaviour, name, args);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.m_gameObject.ActiveInScene)
            {
                Debug.LogError(string.Format("Coroutine couldn't be started because the game object '{0}' is inactive!", owner.name));
                return null;
            }
            if (routine == null)
                throw new NullReferenceException("routine is null");
            Coroutine coroutine = new Coroutine();
            coroutine.m_owner = owner;
            coroutine.m_methodName = methodName;
            coroutine.m_stack.Push(routine);
            s_coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        // Runs the coroutine up to its next wait; a yielded IEnumerator runs nested at once.
        private static void Step(Coroutine coroutine)
        {
            while (true)
            {
                IEnumerator top = coroutine.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    Finish(coroutine);
                    return;
                }
                if (coroutine.m_finished)
                    return;
                if (!moved)
                {
                    coroutine.m_stack.Pop();
                    if (coroutine.m_stack.Count == 0)
                    {
                        Finish(coroutine);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    coroutine.m_stack.Push(nested);
                    continue;
                }
                coroutine.m_waitFor = current;
                coroutine.m_yieldFrame = s_frame;
                coroutine.m_endOfFrame = current is WaitForEndOfFrame;
                WaitForSeconds seconds = current as WaitForSeconds;
                if (seconds != null)
                    coroutine.m_resumeAt = Time.s_time + seconds.m_seconds;
                return;
            }
        }

        // Waits other than the end of the frame end in a later frame than the yield.
        private static bool IsReady(Coroutine coroutine)
        {
            if (coroutine.m_endOfFrame || coroutine.m_yieldFrame >= s_frame)
                return false;
            object wait = coroutine.m_waitFor;
            if (wait is WaitForSeconds)
                return Time.s_time >= coroutine.m_resumeAt;
            if (wait is Coroutine)
                return ((Coroutine)wait).m_finished;
            if (wait is AsyncOperation)
                return ((AsyncOperation)wait).isDone;
            if (wait is WaitUntil)
            {
                try
                {
                    return ((WaitUntil)wait).m_predicate();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    Finish(coroutine);
                    return false;
                }
            }
            return true;
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.m_finished = true;
            coroutine.m_stack.Clear();
            s_coroutines.Remove(coroutine);
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (!coroutine.m_finished)
                Finish(coroutine);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in s_coroutines.ToArray())
            {
                if (ReferenceEquals(coroutine.m_owner, owner) && (methodName == null || coroutine.m_methodName == methodName))
                    Finish(coroutine);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            InvokeTimer timer = new InvokeTimer();
            timer.Owner = owner;
            timer.MethodName = methodName;
            timer.Due = Time.s_time + time;
            s_invokes.Add(timer);
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            s_invokes.RemoveAll(t => ReferenceEquals(t.Owner, owner) && (methodName == null || t.MethodName == methodName));
        }
    }
}
