// Stands in for the engine's player loop: frames, scene loading, the object lifecycle and messages called by name, coroutines, deferred Destroy, contacts and app pause.
// The host drives it: SceneBuilder says what a scene holds, Step runs one frame of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>
        /// Given a scene name, returns what builds that scene's objects, or null when no such scene
        /// exists. Set by the host, as the build settings and scene files would be.
        /// </summary>
        public static Func<string, Action> SceneBuilder;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        // Outside services' answers (a store's), each with the unscaled time it is due.
        static readonly List<KeyValuePair<float, Action>> s_answers = new List<KeyValuePair<float, Action>>();
        static List<GameObject> s_building;
        static string s_pendingScene;
        static string s_activeScene = "";
        static bool s_inEndOfFrame;
        // True while Step runs; what is yielded between frames waits for the next one.
        static bool s_stepping;

        internal static int FrameCount;

        public static string ActiveSceneName { get { return s_activeScene; } }

        /// <summary>Live scene objects (those kept with DontDestroyOnLoad included), in creation order.</summary>
        public static IEnumerable<GameObject> Objects
        {
            get
            {
                foreach (GameObject go in s_objects.ToArray())
                {
                    if (!go.m_destroyed && !go.m_isAsset) yield return go;
                }
            }
        }

        /// <summary>The first live scene object of that name, active or not.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Objects)
            {
                if (go.name == name) return go;
            }
            return null;
        }

        // ---------------------------------------------------------------- frames

        public static void Step()
        {
            FrameCount++;
            s_stepping = true;
            Time.Advance();
            Input.BeginFrame();

            Component[] snapshot = s_components.ToArray();

            foreach (Component c in snapshot)
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.m_awoken && !b.m_started && b.isActiveAndEnabled)
                {
                    b.m_started = true;
                    object result = Send(b, "Start");
                    if (result is IEnumerator && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, (IEnumerator)result);
                }
            }

            if (Time.timeScale > 0f)
            {
                // FixedUpdate runs once per frame here whenever timeScale is above zero, unlike
                // Unity, which runs it as many times as whole fixed time steps fit into the time
                // that has passed.
                Broadcast(snapshot, "FixedUpdate");
                foreach (Component c in snapshot)
                {
                    Rigidbody rb = c as Rigidbody;
                    if (rb != null && !rb.m_destroyed && rb.gameObject.activeInHierarchy) rb.Simulate(Time.deltaTime);
                }
            }

            List<KeyValuePair<float, Action>> due = s_answers.FindAll(a => a.Key <= Time.unscaledTime);
            s_answers.RemoveAll(a => a.Key <= Time.unscaledTime);
            foreach (KeyValuePair<float, Action> answer in due) answer.Value();

            Broadcast(snapshot, "Update");
            ResumeCoroutines(false);
            Broadcast(snapshot, "LateUpdate");

            s_inEndOfFrame = true;
            ResumeCoroutines(true);
            s_inEndOfFrame = false;

            ProcessDestroyQueue();
            ProcessSceneLoad();
            Compact();
            s_stepping = false;
        }

        static void Broadcast(Component[] snapshot, string message)
        {
            foreach (Component c in snapshot)
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.m_started && b.isActiveAndEnabled) Send(b, message);
            }
        }

        static void Compact()
        {
            s_components.RemoveAll(c => c.m_destroyed);
            s_objects.RemoveAll(go => go.m_destroyed);
            s_coroutines.RemoveAll(co => co.m_done);
        }

        /// <summary>
        /// An outside service's answer: runs in the first frame that is the given unscaled seconds
        /// from now, before Update, as the engine hands on a store's callbacks.
        /// </summary>
        internal static void Answer(float seconds, Action action)
        {
            s_answers.Add(new KeyValuePair<float, Action>(Time.unscaledTime + seconds, action));
        }

        // ---------------------------------------------------------------- objects and lifecycle

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
            if (s_building != null) s_building.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type, bool lifecycle)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0, lifecycle);
            }

            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            Serializer.FillDefaults(c);
            if (!go.m_isAsset) s_components.Add(c);

            if (lifecycle && s_building == null && go.activeInHierarchy) Awaken(c);
            return c;
        }

        /// <summary>
        /// Runs a build: objects made inside it get Awake and OnEnable only when it ends, in the order
        /// they were made, so that references can be set first, as scene data would have them.
        /// </summary>
        public static void Build(Action build)
        {
            List<GameObject> outer = s_building;
            List<GameObject> made = new List<GameObject>();
            s_building = made;
            try
            {
                build();
            }
            finally
            {
                s_building = outer;
            }

            if (outer != null)
            {
                outer.AddRange(made);
                return;
            }

            foreach (GameObject go in made)
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components.ToArray()) Awaken(c);
            }
        }

        /// <summary>
        /// Makes an object and its children an asset (a prefab): outside every scene, inert, kept
        /// across scene loads, and only ever copied by Instantiate.
        /// </summary>
        public static void MakeAsset(GameObject root)
        {
            root.m_isAsset = true;
            foreach (Component c in root.m_components) s_components.Remove(c);
            s_objects.Remove(root);
            foreach (Transform child in root.transform.m_children) MakeAsset(child.gameObject);
        }

        static void Awaken(Component c)
        {
            if (c.m_destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                Send(c, "Awake");
                // As the engine does when an object starts: the app is not paused.
                if (c is Behaviour) Send(c, "OnApplicationPause", false);
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !b.m_onEnableCalled && b.isActiveAndEnabled)
            {
                b.m_onEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        static void Disable(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_onEnableCalled)
            {
                b.m_onEnableCalled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_activeSelf == value) return;
            bool was = go.activeInHierarchy;
            go.m_activeSelf = value;
            ActiveChanged(go, was);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            ActiveChanged(go, wasActive);
        }

        static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || s_building != null) return;
            if (now) ActivateTree(go);
            else DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray()) Awaken(c);
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf) ActivateTree(child.gameObject);
            }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                Disable(c);
                // Deactivation ends the object's coroutines for good.
                if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf) DeactivateTree(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (s_building != null || b.m_gameObject == null || !b.m_gameObject.activeInHierarchy) return;
            if (b.enabled) Awaken(b);
            else Disable(b);
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (Component c in s_components.ToArray())
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) yield return c;
            }
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                foreach (GameObject go in Objects)
                {
                    if (go.activeInHierarchy) yield return go;
                }
            }
        }

        // ---------------------------------------------------------------- instantiate

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject;
            if (source == null && original is Component) source = ((Component)original).gameObject;
            // Only a GameObject or a Component can be copied here, unlike Unity's Instantiate,
            // which also copies other objects such as a ScriptableObject.
            if (source == null) throw new ArgumentException("Instantiate needs a GameObject or a Component");

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CloneTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    Component from = pair.Key as Component;
                    if (from != null && !(from is Transform)) Serializer.CopyFields(from, (Component)pair.Value, map);
                }
                copy.name = source.name + "(Clone)";
                if (position.HasValue)
                {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation.Value;
                }
            });
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_activeSelf = source.m_activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;

            Transform from = source.transform, to = copy.transform;
            if (parent != null) to.SetParent(parent, false);
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            // Only anchoredPosition and the anchors are copied from a RectTransform, so pivot and
            // sizeDelta are not carried over, unlike Unity's Instantiate, which copies the whole
            // RectTransform.
            RectTransform rectFrom = from as RectTransform, rectTo = to as RectTransform;
            if (rectFrom != null)
            {
                rectTo.anchoredPosition = rectFrom.anchoredPosition;
                rectTo.anchorMin = rectFrom.anchorMin;
                rectTo.anchorMax = rectFrom.anchorMax;
            }

            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.m_gameObject = copy;
                copy.m_components.Add(d);
                s_components.Add(d);
                map[c] = d;
            }
            foreach (Transform child in from.m_children) CloneTree(child.gameObject, to, map);
            return copy;
        }

        // ---------------------------------------------------------------- destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> entry in s_destroyQueue.ToArray())
            {
                if (entry.Value > Time.time) continue;
                s_destroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            // Destroying a Transform destroys its whole object and children here, unlike Unity,
            // which refuses to destroy a Transform and logs an error.
            if (c is Transform) go = c.gameObject;

            if (go != null)
            {
                Transform parent = go.transform.parent;
                DestroyTree(go);
                if (parent != null) parent.m_children.Remove(go.transform);
            }
            else if (c != null)
            {
                Disable(c);
                if (c.m_awoken) Send(c, "OnDestroy");
                if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray()) Disable(c);
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_awoken) Send(c, "OnDestroy");
                if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
            }
            foreach (Transform child in go.transform.m_children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.m_components) c.m_destroyed = true;
            go.m_destroyed = true;
        }

        // ---------------------------------------------------------------- scenes

        internal static void LoadScene(string name)
        {
            s_pendingScene = name;
        }

        static void ProcessSceneLoad()
        {
            if (s_pendingScene == null) return;
            string name = s_pendingScene;
            s_pendingScene = null;

            Action build = SceneBuilder != null ? SceneBuilder(name) : null;
            if (build == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }

            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && !go.m_isAsset && go.transform.parent == null && !go.m_dontDestroyOnLoad) DestroyNow(go);
            }
            Compact();

            s_activeScene = name;
            Time.LevelLoaded();
            Build(build);
            // Copies that destroy themselves in Awake (a second singleton) go before anything starts.
            ProcessDestroyQueue();
        }

        /// <summary>Loads a scene at once, outside a frame: the start of a run.</summary>
        public static void LoadSceneNow(string name)
        {
            s_pendingScene = name;
            ProcessSceneLoad();
        }

        /// <summary>Ends every object, kept ones too, and every coroutine: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.transform.parent == null) DestroyNow(go);
            }
            s_objects.Clear();
            s_components.Clear();
            s_coroutines.Clear();
            s_destroyQueue.Clear();
            s_answers.Clear();
            s_pendingScene = null;
            s_activeScene = "";
            Time.Reset();
            Input.Reset();
            Application.Reset();
        }

        // ---------------------------------------------------------------- contacts and app state

        /// <summary>
        /// A physics contact between two objects: OnTriggerEnter on both when either collider is a
        /// trigger, else OnCollisionEnter on both with the given relative velocity.
        /// </summary>
        public static void Touch(GameObject a, GameObject b, Vector3 relativeVelocity)
        {
            // No Rigidbody is needed on either side for a contact here, unlike Unity, where
            // trigger and collision messages need a rigidbody on at least one of the two objects.
            Collider ca = a.GetComponent<Collider>() ?? a.GetComponentInChildren<Collider>();
            Collider cb = b.GetComponent<Collider>() ?? b.GetComponentInChildren<Collider>();
            // As in the engine, a disabled collider takes part in no contact.
            if ((ca != null && !ca.enabled) || (cb != null && !cb.enabled)) return;
            bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
            if (trigger)
            {
                SendToObject(a, "OnTriggerEnter", cb);
                SendToObject(b, "OnTriggerEnter", ca);
            }
            else
            {
                SendToObject(a, "OnCollisionEnter", new Collision(cb, relativeVelocity));
                SendToObject(b, "OnCollisionEnter", new Collision(ca, -relativeVelocity));
            }
        }

        static void SendToObject(GameObject go, string message, object arg)
        {
            if (go.m_destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Behaviour && !c.m_destroyed) Send(c, message, arg);
            }
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void SetApplicationPaused(bool paused)
        {
            foreach (Component c in s_components.ToArray())
            {
                if (c is Behaviour && !c.m_destroyed && c.gameObject.activeInHierarchy) Send(c, "OnApplicationPause", paused);
            }
        }

        // ---------------------------------------------------------------- messages

        static readonly Dictionary<string, MethodInfo[]> s_messageCache = new Dictionary<string, MethodInfo[]>();

        internal static object Send(Component c, string message, params object[] args)
        {
            MethodInfo method = FindMessage(c.GetType(), message, args.Length);
            if (method == null) return null;
            try
            {
                return method.Invoke(c, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            string key = type.FullName + "." + message;
            MethodInfo[] found;
            if (!s_messageCache.TryGetValue(key, out found))
            {
                List<MethodInfo> methods = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length <= 1 && !methods.Exists(x => x.GetParameters().Length == m.GetParameters().Length))
                        {
                            methods.Add(m);
                        }
                    }
                }
                found = methods.ToArray();
                s_messageCache[key] = found;
            }
            MethodInfo best = null;
            foreach (MethodInfo m in found)
            {
                int n = m.GetParameters().Length;
                if (n == argCount) return m;
                if (n == 0) best = m;
            }
            return best;
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null) co.m_done = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_coroutines)
            {
                if (co.m_owner == owner) co.m_done = true;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_done = true;
                    return;
                }
                if (co.m_done) return;
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) co.m_done = true;
                    continue;
                }

                object yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    co.m_stack.Push((IEnumerator)yielded);
                    continue;
                }

                co.m_wait = yielded;
                co.m_endOfFrame = yielded is WaitForEndOfFrame;
                // Whatever is yielded waits at least for the next frame, but the end of this one.
                co.m_minFrame = co.m_endOfFrame && s_stepping && !s_inEndOfFrame ? FrameCount : FrameCount + 1;
                WaitForSeconds seconds = yielded as WaitForSeconds;
                if (seconds != null) co.m_resumeTime = Time.time + seconds.m_Seconds;
                return;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done || co.m_endOfFrame != endOfFrame || FrameCount < co.m_minFrame) continue;
                if (co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy)
                {
                    co.m_done = true;
                    continue;
                }
                if (!IsReady(co)) continue;
                co.m_wait = null;
                Advance(co);
            }
        }

        static bool IsReady(Coroutine co)
        {
            object wait = co.m_wait;
            if (wait is WaitForSeconds) return Time.time >= co.m_resumeTime;
            if (wait is Coroutine) return ((Coroutine)wait).m_done;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            return true;
        }
    }
}
