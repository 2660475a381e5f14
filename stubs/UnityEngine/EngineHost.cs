// Stand-in for the engine's player loop, plus the host's own calls that the engine has no member
// for (EngineHost is not an engine class): registered scene builders and loads, frames of 1/60 s
// with the lifecycle messages, FixedUpdate and physics steps, trigger checks, coroutines, Invoke
// timers, deferred Destroy, Instantiate, and the touch, key, app pause and reset calls that the
// start and the tests make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private const float FrameTime = 1f / 60f;
        private const double Eps = 1e-5;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static Scene activeScene;
        internal static int pendingScene = -1;

        private class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        private static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        private static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Timer> timers = new List<Timer>();
        private static readonly List<Object> doomed = new List<Object>();
        private static readonly Queue<Vector2> touches = new Queue<Vector2>();
        private static readonly Queue<KeyCode> keys = new Queue<KeyCode>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();
        private static readonly object Skip = new object();
        private static HashSet<long> touching = new HashSet<long>();
        private static bool building, releaseNext;
        private static int frameCount, lastId;
        private static double time, fixedTime;

        /// <summary>Set by Application.Quit; Run stops there.</summary>
        public static bool IsQuit { get; internal set; }

        /// <summary>Every live GameObject, active or not, in creation order.</summary>
        public static IEnumerable<GameObject> AllObjects { get { return objects.FindAll(go => !go.destroyed); } }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            sceneNames[buildIndex] = name;
            sceneBuilders[buildIndex] = build;
        }

        /// <summary>
        /// Loads at once: destroys every object not kept by DontDestroyOnLoad, runs the builder (its
        /// objects do not wake meanwhile), wakes the active objects in creation order, then calls
        /// OnLevelWasLoaded on every component of an active object.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            Action build;
            if (!sceneBuilders.TryGetValue(buildIndex, out build))
            {
                Console.Error.WriteLine("[Engine] no scene " + buildIndex);
                return;
            }
            FlushDestroys();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentT == null && !go.persistent)
                {
                    DestroyNow(go);
                }
            }
            Compact();
            activeScene.index = buildIndex;
            activeScene.sceneName = sceneNames[buildIndex];
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    Wake(go, false);
                }
            }
            FlushDestroys();
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed && c.go.activeInHierarchy)
                {
                    Send(c, "OnLevelWasLoaded", buildIndex);
                }
            }
            Compact();
        }

        /// <summary>
        /// One frame of 1/60 s: input, Start of new components, the due FixedUpdates each followed by
        /// a physics step, Update, coroutines, Invoke timers, end-of-frame coroutines, then Destroy
        /// and a pending scene load.
        /// </summary>
        public static void Frame()
        {
            Input.down = Input.up = false;
            Input.keyUp = keys.Count > 0 ? keys.Dequeue() : KeyCode.None;
            if (releaseNext)
            {
                Input.up = true;
                releaseNext = false;
            }
            else if (touches.Count > 0)
            {
                Input.down = true;
                Input.mousePosition = touches.Dequeue();
                releaseNext = true;
            }
            frameCount++;
            // Every frame lasts exactly 1/60 s of scaled time. In Unity, deltaTime follows the
            // real time elapsed, capped by Time.maximumDeltaTime.
            float dt = FrameTime * Time.timeScale;
            time += dt;
            Time.time = (float)time;
            Time.deltaTime = dt;
            foreach (Component c in components.ToArray())
            {
                if (!c.started && c.awoken && Runs(c))
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            while (fixedTime + Time.fixedDeltaTime <= time + Eps)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.time = (float)fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                PhysicsStep();
            }
            Time.time = (float)time;
            Time.deltaTime = dt;
            // Only FixedUpdate and Update are sent as per-frame messages; Unity also calls
            // LateUpdate on every running script after Update each frame.
            SendAll("Update");
            foreach (Coroutine r in routines.ToArray())
            {
                if (!r.done && !r.atEnd && r.frame < frameCount && (r.waitFor == null || r.waitFor.done) && time + Eps >= r.until)
                {
                    Step(r);
                }
            }
            foreach (Timer t in timers.ToArray())
            {
                if (timers.Contains(t) && time + Eps >= t.due)
                {
                    timers.Remove(t);
                    if (!t.owner.destroyed && !Send(t.owner, t.method))
                    {
                        Console.Error.WriteLine("[Engine] Invoke: no method " + t.method + " on " + t.owner.GetType().Name);
                    }
                }
            }
            foreach (Coroutine r in routines.ToArray())
            {
                if (!r.done && r.atEnd)
                {
                    Step(r);
                }
            }
            FlushDestroys();
            Compact();
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                LoadScene(scene);
            }
        }

        /// <summary>Frames at 60 fps for that many seconds (fewer once the app quits).</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0 && !IsQuit; i--)
            {
                Frame();
            }
        }

        /// <summary>GetMouseButtonDown(0) during the next frame with mousePosition there, GetMouseButtonUp(0) the frame after.</summary>
        public static void Touch(Vector2 screenPosition) { touches.Enqueue(screenPosition); }

        /// <summary>GetKeyUp(key) during the next frame.</summary>
        public static void KeyUp(KeyCode key) { keys.Enqueue(key); }

        /// <summary>Calls OnApplicationPause on every component of an active object.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed && c.go.activeInHierarchy)
                {
                    Send(c, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>Destroys everything, forgets the scenes, sets time back to 0 and timeScale to 1, and
        /// reloads PlayerPrefs from its file.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentT == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            components.Clear();
            routines.Clear();
            timers.Clear();
            doomed.Clear();
            sceneNames.Clear();
            sceneBuilders.Clear();
            touches.Clear();
            keys.Clear();
            touching.Clear();
            building = releaseNext = false;
            frameCount = 0;
            time = fixedTime = 0;
            pendingScene = -1;
            activeScene = new Scene();
            IsQuit = false;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.down = Input.up = false;
            Input.keyUp = KeyCode.None;
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.Load();
        }

        internal static int SceneIndex(string name)
        {
            foreach (KeyValuePair<int, string> pair in sceneNames)
            {
                if (pair.Value == name)
                {
                    return pair.Key;
                }
            }
            Console.Error.WriteLine("[Engine] no scene " + name);
            return -1;
        }

        /// <summary>Live, on an active object, and enabled if it is a Behaviour.</summary>
        internal static bool Runs(Component c)
        {
            Behaviour b = c as Behaviour;
            return !c.destroyed && c.go.activeInHierarchy && (b == null || b.isEnabled);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            c.id = ++lastId;
            go.components.Add(c);
            components.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            if (c is Transform)
            {
                return c is RectTransform && !(go.transform is RectTransform) ? Replace(go, (Transform)c) : go.transform;
            }
            Attach(go, c);
            if (!building)
            {
                WakeOne(c);
            }
            return c;
        }

        /// <summary>Puts a RectTransform in the place of the object's Transform, as the engine does.</summary>
        private static Transform Replace(GameObject go, Transform t)
        {
            Transform old = go.transform;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.parentT = old.parentT;
            if (old.parentT != null)
            {
                old.parentT.children[old.parentT.children.IndexOf(old)] = t;
            }
            t.children.AddRange(old.children);
            foreach (Transform child in t.children)
            {
                child.parentT = t;
            }
            t.go = go;
            t.id = old.id;
            go.components[go.components.IndexOf(old)] = t;
            components[components.IndexOf(old)] = t;
            old.destroyed = true;
            go.transform = t;
            return t;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.self != value && !go.destroyed)
            {
                bool was = go.activeInHierarchy;
                go.self = value;
                ActiveChanged(go, was);
            }
        }

        /// <summary>Wakes or puts to sleep an object whose active state in the hierarchy changed.</summary>
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was)
            {
                Wake(go, true);
            }
            else if (was && !now)
            {
                Sleep(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !b.awoken || b.destroyed || !b.go.activeInHierarchy)
            {
                return;
            }
            if (b.isEnabled && !b.enableCalled)
            {
                b.enableCalled = true;
                Send(b, "OnEnable");
            }
            else if (!b.isEnabled && b.enableCalled)
            {
                b.enableCalled = false;
                Send(b, "OnDisable");
            }
        }

        /// <summary>Awake (once) then OnEnable for each component, then the active children.</summary>
        private static void Wake(GameObject go, bool deep)
        {
            if (building)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                WakeOne(c);
            }
            if (deep)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    if (child.go.activeInHierarchy)
                    {
                        Wake(child.go, true);
                    }
                }
            }
        }

        private static void WakeOne(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!c.enableCalled && Runs(c))
            {
                c.enableCalled = true;
                Send(c, "OnEnable");
            }
        }

        /// <summary>OnDisable for each enabled component, its coroutines stopped, then the children.</summary>
        private static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.enableCalled && !c.destroyed)
                {
                    c.enableCalled = false;
                    Send(c, "OnDisable");
                }
            }
            foreach (Coroutine r in routines)
            {
                if (ReferenceEquals(r.owner.go, go))
                {
                    r.done = true;
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.go.self)
                {
                    Sleep(child.go);
                }
            }
        }

        private static void SendAll(string method)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.started && Runs(c))
                {
                    Send(c, method);
                }
            }
        }

        /// <summary>Calls the component's method of that name (any access, its class or a base) if it
        /// has one; an exception is printed and the loop goes on, as in the engine.</summary>
        private static bool Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null)
            {
                return false;
            }
            try
            {
                IEnumerator routine = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }) as IEnumerator;
                if (routine != null && c is MonoBehaviour)
                {
                    StartCoroutine((MonoBehaviour)c, routine);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("[Exception] " + (ex is TargetInvocationException ? ex.InnerException : ex));
            }
            return true;
        }

        private static MethodInfo Method(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName))
            {
                methods[type] = byName = new Dictionary<string, MethodInfo>();
            }
            MethodInfo found;
            if (!byName.TryGetValue(name, out found))
            {
                for (Type t = type; found == null && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (found == null && m.Name == name && m.GetParameters().Length <= 1)
                        {
                            found = m;
                        }
                    }
                }
                byName[name] = found;
            }
            return found;
        }

        internal static void SendMessage(GameObject go, string method, object value)
        {
            bool found = false;
            if (!go.destroyed && go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    found |= Send(c, method, value);
                }
            }
            if (!found)
            {
                Console.Error.WriteLine("[Engine] SendMessage " + method + " has no receiver");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Console.Error.WriteLine("[Engine] coroutine not started: " + owner.name + " is inactive");
                return null;
            }
            Coroutine r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
            return r;
        }

        /// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
        private static void Step(Coroutine r)
        {
            bool more;
            try
            {
                more = r.routine.MoveNext();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("[Exception] " + ex);
                more = false;
            }
            if (!more)
            {
                r.done = true;
                return;
            }
            object y = r.routine.Current;
            r.frame = frameCount;
            r.atEnd = y is WaitForEndOfFrame;
            r.until = y is WaitForSeconds ? time + ((WaitForSeconds)y).seconds : 0;
            r.waitFor = y as Coroutine;
            if (y is IEnumerator)
            {
                r.waitFor = StartCoroutine(r.owner, (IEnumerator)y);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            timers.Add(new Timer { owner = owner, method = method, due = time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            timers.RemoveAll(t => ReferenceEquals(t.owner, owner));
        }

        internal static void QueueDestroy(Object obj)
        {
            // Destroying a Transform is silently ignored here; Unity refuses it as well but logs
            // an error.
            if (obj != null && !(obj is Transform))
            {
                doomed.Add(obj);
            }
        }

        private static void FlushDestroys()
        {
            while (doomed.Count > 0)
            {
                Object[] list = doomed.ToArray();
                doomed.Clear();
                foreach (Object obj in list)
                {
                    DestroyNow(obj);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (obj.destroyed)
            {
                return;
            }
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Sleep(go);
                }
                if (go.transform.parentT != null)
                {
                    go.transform.parentT.children.Remove(go.transform);
                }
                Kill(go);
            }
            else if (c != null)
            {
                if (c.enableCalled)
                {
                    c.enableCalled = false;
                    Send(c, "OnDisable");
                }
                routines.ForEach(r => r.done |= ReferenceEquals(r.owner, c));
                if (c.awoken)
                {
                    Send(c, "OnDestroy");
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>OnDestroy for the object's woken components and its children's, and marks them destroyed.</summary>
        private static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken && !c.destroyed)
                {
                    Send(c, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Kill(child.go);
            }
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
        }

        private static void Compact()
        {
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
            routines.RemoveAll(r => r.done || r.owner.destroyed);
            timers.RemoveAll(t => t.owner.destroyed);
        }

        /// <summary>
        /// Copies the tree of a GameObject (or of a component's object) with name + "(Clone)", the
        /// same tag, layer, active state and local transforms; public and [SerializeField] fields
        /// are copied, references into the tree pointing at the copies. Active copies wake.
        /// </summary>
        internal static T Clone<T>(T original) where T : Object
        {
            Component comp = original as Component;
            GameObject source = comp != null ? comp.go : original as GameObject;
            if (source == null)
            {
                // Only GameObjects and components can be copied here, whereas Unity's Instantiate
                // also copies other Objects such as ScriptableObjects.
                throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            // The root copy keeps the source's local position, rotation and scale, which
            // CopyFields copies as public Transform fields and which become its world pose since
            // it has no parent. Unity gives the root copy the original's world position and
            // rotation instead.
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (!building && copy.activeInHierarchy)
            {
                Wake(copy, true);
            }
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go.self = source.self;
            go.tag = source.tag;
            go.layer = source.layer;
            if (source.transform is RectTransform)
            {
                Replace(go, new RectTransform());
            }
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType());
                    Attach(go, n);
                    map[c] = n;
                    if (c is Behaviour)
                    {
                        ((Behaviour)n).isEnabled = ((Behaviour)c).isEnabled;
                    }
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.go, go.transform, map);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object value = Remap(f.GetValue(from), map);
                if (value != Skip)
                {
                    f.SetValue(to, value);
                }
            }
        }

        /// <summary>Public and [SerializeField] instance fields, inherited ones included.</summary>
        private static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (!fields.TryGetValue(type, out list))
            {
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Public fields marked [NonSerialized] are copied here too. Unity skips
                        // them when instantiating, so in the engine such a field keeps its initial
                        // value in the copy.
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly)
                        {
                            list.Add(f);
                        }
                    }
                }
                fields[type] = list;
            }
            return list;
        }

        /// <summary>
        /// The value a copy's field gets: an engine object of the copied tree maps to its copy, other
        /// engine objects are shared, arrays and lists are copied item by item, [Serializable] classes
        /// of the game are copied field by field; Skip for what the engine would not copy.
        /// </summary>
        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                IList list = (IList)value;
                IList copy = type.IsArray ? Array.CreateInstance(type.GetElementType(), list.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++)
                {
                    object item = Remap(list[i], map);
                    if (item == Skip)
                    {
                        return Skip;
                    }
                    if (type.IsArray)
                    {
                        copy[i] = item;
                    }
                    else
                    {
                        copy.Add(item);
                    }
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && (type.Namespace == null || !type.Namespace.StartsWith("System")))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return Skip;
        }

        /// <summary>Moves the rigidbodies, then calls OnTriggerEnter on both objects of each collider pair
        /// (one a trigger, one with a rigidbody) that started to overlap (world boxes) this step.</summary>
        private static void PhysicsStep()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !c.go.activeInHierarchy)
                {
                    continue;
                }
                if (c is Rigidbody)
                {
                    ((Rigidbody)c).Step(Time.fixedDeltaTime);
                }
                if (c is BoxCollider && ((BoxCollider)c).enabled)
                {
                    boxes.Add((BoxCollider)c);
                }
            }
            int n = boxes.Count;
            Vector3[] min = new Vector3[n], max = new Vector3[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                // Overlaps are tested on each box's axis-aligned world bounds, which for a rotated
                // box are larger than the box itself; Unity tests the exact oriented shapes.
                boxes[i].WorldBounds(out min[i], out max[i]);
                for (Transform t = boxes[i].transform; t != null && bodies[i] == null; t = t.parentT)
                {
                    bodies[i] = t.go.GetComponent<Rigidbody>();
                }
            }
            HashSet<long> now = new HashSet<long>();
            List<BoxCollider> entered = new List<BoxCollider>();
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n && boxes[i].isTrigger; j++)
                {
                    if (j == i || (boxes[j].isTrigger && j < i) || ReferenceEquals(bodies[i], bodies[j])
                        || min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y
                        || min[i].z > max[j].z || min[j].z > max[i].z)
                    {
                        continue;
                    }
                    long key = Math.Min(boxes[i].id, boxes[j].id) * (1L << 32) + Math.Max(boxes[i].id, boxes[j].id);
                    now.Add(key);
                    if (!touching.Contains(key))
                    {
                        entered.Add(boxes[i]);
                        entered.Add(boxes[j]);
                    }
                }
            }
            touching = now;
            for (int k = 0; k < entered.Count; k += 2)
            {
                // Only OnTriggerEnter is sent; Unity also sends OnTriggerStay while a pair
                // overlaps and OnTriggerExit when it parts.
                TriggerEnter(entered[k], entered[k + 1]);
                TriggerEnter(entered[k + 1], entered[k]);
            }
        }

        private static void TriggerEnter(Collider self, Collider other)
        {
            if (!self.destroyed && self.go.activeInHierarchy)
            {
                foreach (Component c in self.go.components.ToArray())
                {
                    Send(c, "OnTriggerEnter", other);
                }
            }
        }
    }
}
