// Stand-in for the Unity engine (UnityEngine): the engine's own part. It keeps the scene's objects,
// calls the scripts' lifecycle methods by name, copies prefabs, runs the frame loop with fixed
// steps, coroutines, trigger messages and animation events, and loads scenes that the host
// registered. Host-side only: the game's scripts never call it directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float until;
            public int frame;
        }

        class AnimationEvent
        {
            public Animator animator;
            public string trigger;
            public string function;
            public float time;
        }

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Collider> _colliders = new List<Collider>();
        static readonly List<Routine> _routines = new List<Routine>();
        static readonly List<AnimationEvent> _bindings = new List<AnimationEvent>();
        static readonly List<AnimationEvent> _pendingEvents = new List<AnimationEvent>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
        static List<(Collider, Collider)> _touching = new List<(Collider, Collider)>();
        static List<GameObject> _built;
        static string _pendingScene;
        static AsyncOperation _pendingOperation;
        static float _fFixedTimeLeft;
        static int _iFrame;

        // Exceptions thrown by scripts; like Unity, the frame goes on after logging them.
        public static readonly List<Exception> Errors = new List<Exception>();

        // ---------- scenes ----------

        public static void RegisterScene(string name, Action builder) { _scenes[name] = builder; }

        // Drops the open scene and builds a new one; the objects it creates are awoken after the
        // builder returns, in creation order.
        public static void LoadScene(Action builder)
        {
            DropScene();
            _built = new List<GameObject>();
            try
            {
                builder();
            }
            finally
            {
                List<GameObject> built = _built;
                _built = null;
                foreach (GameObject go in built)
                {
                    if (go.activeInHierarchy) Awaken(go);
                }
            }
        }

        internal static AsyncOperation RequestScene(string name)
        {
            _pendingScene = name;
            _pendingOperation = new AsyncOperation();
            return _pendingOperation;
        }

        // Drops every object, time and input state, for a fresh start in the same process.
        public static void Reset()
        {
            DropScene();
            _scenes.Clear();
            _pendingScene = null;
            Errors.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            _fFixedTimeLeft = 0f;
            Input.nextButton = false;
            Input.BeginFrame();
            Input.BeginFrame();
        }

        /// <summary>
        /// Teardown here calls OnDisable but never OnDestroy, unlike Unity, which also calls
        /// OnDestroy on each object of an unloaded scene.
        /// </summary>
        static void DropScene()
        {
            foreach (MonoBehaviour b in _behaviours.ToList())
            {
                if (b.onEnableCalled)
                {
                    b.onEnableCalled = false;
                    Invoke(b, "OnDisable");
                }
            }
            foreach (GameObject go in _objects) go.active = false;
            _objects.Clear();
            _behaviours.Clear();
            _colliders.Clear();
            _routines.Clear();
            _bindings.Clear();
            _pendingEvents.Clear();
            _touching.Clear();
        }

        /// <summary>
        /// Matches an exact object name only, unlike Unity's GameObject.Find, which also takes a
        /// hierarchy path separated by '/'.
        /// </summary>
        public static GameObject Find(string name) => _objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        internal static Camera FindMainCamera()
        {
            foreach (GameObject go in _objects)
            {
                Camera camera = go.GetComponent<Camera>();
                // Checks that the object is active but not that the camera is enabled, unlike
                // Unity, whose Camera.main takes only an enabled camera.
                if (camera != null && go.tag == "MainCamera" && go.activeInHierarchy) return camera;
            }
            return null;
        }

        // ---------- objects and lifecycle ----------

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
            _built?.Add(go);
        }

        internal static Component Attach(GameObject go, Component component)
        {
            component.owner = go;
            go.components.Add(component);
            if (component is MonoBehaviour behaviour) _behaviours.Add(behaviour);
            if (component is Collider collider) _colliders.Add(collider);
            return component;
        }

        internal static Component AddComponent(GameObject go, Component component)
        {
            Attach(go, component);
            // Serialized lists and arrays are never null in Unity.
            foreach (FieldInfo f in SerializedFields(component.GetType()))
            {
                if (f.GetValue(component) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(component, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(component, Activator.CreateInstance(f.FieldType));
            }
            if (_built == null && go.activeInHierarchy) Awaken(go);
            return component;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool wasActive = go.activeInHierarchy;
            go.active = value;
            HierarchyChanged(go, wasActive);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (_built != null || wasActive == isActive) return;
            if (isActive) Awaken(go);
            else Disable(go);
        }

        // Awake once, then OnEnable, per behaviour, parents before children.
        static void Awaken(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour b) || !go.activeInHierarchy) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Invoke(b, "Awake");
                }
                if (b.enabled && !b.onEnableCalled && go.activeInHierarchy)
                {
                    b.onEnableCalled = true;
                    Invoke(b, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy) Awaken(child.gameObject);
            }
        }

        static void Disable(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour b)) continue;
                _routines.RemoveAll(r => r.owner == b);
                if (b.onEnableCalled)
                {
                    b.onEnableCalled = false;
                    Invoke(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.active) Disable(child.gameObject);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || _built != null || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.onEnableCalled)
            {
                b.onEnableCalled = true;
                Invoke(b, "OnEnable");
            }
            else if (!b.enabled && b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Invoke(b, "OnDisable");
            }
        }

        // Calls a method by name on any access level, as Unity does; a script's exception is logged
        // and the frame goes on.
        static void Invoke(MonoBehaviour b, string method, params object[] args)
        {
            Type type = b.GetType();
            if (!_methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                }
                _methods[(type, method)] = info;
            }
            if (info == null) return;
            try
            {
                info.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Send(GameObject go, string method, params object[] args)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour b) Invoke(b, method, args);
            }
        }

        static void CallAll(string method, params object[] args)
        {
            foreach (MonoBehaviour b in _behaviours.ToList())
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) Invoke(b, method, args);
            }
        }

        static void StartPending()
        {
            foreach (MonoBehaviour b in _behaviours.ToList())
            {
                if (!b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Invoke(b, "Start");
                }
            }
        }

        // ---------- Instantiate: Unity's copy rules ----------

        internal static Object Instantiate(Object original)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = source.transform.position;
            clone.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                foreach (FieldInfo f in SerializedFields(from.GetType()))
                {
                    // Only Unity objects, arrays and generic lists are remapped or copied; any
                    // other reference-type field value is shared with the original, unlike Unity,
                    // which gives the clone its own copy of each serializable class instance.
                    f.SetValue(pair.Value, CopyValue(f.GetValue(from), map));
                }
            }
            if (_built == null && clone.activeInHierarchy) Awaken(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParentRaw(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                map[c] = Attach(go, (Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) result.Add(CopyValue(item, map));
                return result;
            }
            return value;
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            if (_fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var found = new List<FieldInfo>();
            for (Type t = type; t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        found.Add(f);
                    }
                }
            }
            return _fields[type] = found.ToArray();
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            Step(new Routine { owner = owner, body = body });
            return new Coroutine();
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            _routines.RemoveAll(r => r.owner == owner && r.body == body);
        }

        static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Console.Error.WriteLine(e);
                return;
            }
            if (!more) return;
            routine.wait = routine.body.Current;
            routine.frame = _iFrame;
            if (routine.wait is WaitForSeconds w) routine.until = Time.time + w.seconds;
            _routines.Add(routine);
        }

        static void Resume(Func<Routine, bool> due)
        {
            foreach (Routine r in _routines.Where(due).ToList())
            {
                if (!_routines.Remove(r)) continue;
                Step(r);
            }
        }

        // ---------- animation events ----------

        // The host's part of an animation clip: when the trigger is set, the function is sent to the
        // animator's object once `time` seconds of scaled time have passed.
        public static void BindEvent(Animator animator, string trigger, string function, float time)
        {
            _bindings.Add(new AnimationEvent { animator = animator, trigger = trigger, function = function, time = time });
        }

        // A new state leaves the clip that was playing, and with it the events it had still to send.
        internal static void AnimatorTriggered(Animator animator, string trigger)
        {
            _pendingEvents.RemoveAll(e => e.animator == animator);
            foreach (AnimationEvent binding in _bindings)
            {
                if (binding.animator == animator && binding.trigger == trigger)
                {
                    _pendingEvents.Add(new AnimationEvent { animator = animator, function = binding.function, time = Time.time + binding.time });
                }
            }
        }

        static void FireAnimationEvents()
        {
            foreach (AnimationEvent e in _pendingEvents.Where(e => e.time <= Time.time + 0.0001f).OrderBy(e => e.time).ToList())
            {
                if (!_pendingEvents.Remove(e)) continue;
                if (e.animator.enabled && e.animator.gameObject.activeInHierarchy) e.animator.gameObject.SendMessage(e.function);
            }
        }

        // ---------- physics ----------

        internal static List<Collider> ActiveColliders() => _colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();

        /// <summary>
        /// Only OnTriggerEnter and OnTriggerExit are sent, unlike Unity, which also sends
        /// OnTriggerStay on each step while a pair overlaps, and collision messages for pairs
        /// without a trigger.
        /// </summary>
        static void Triggers()
        {
            List<Collider> colliders = ActiveColliders();
            // Each collider's Rigidbody is looked up once a step, not once a pair.
            Dictionary<Collider, Rigidbody> bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var touching = new List<(Collider, Collider)>();
            foreach (Collider body in colliders.Where(c => bodies[c] != null))
            {
                foreach (Collider other in colliders)
                {
                    if (other == body || !(body.isTrigger || other.isTrigger) || bodies[other] == bodies[body]) continue;
                    if (bodies[other] != null && touching.Contains((other, body))) continue;
                    if (Physics.Overlap(body, other)) touching.Add((body, other));
                }
            }
            List<(Collider, Collider)> before = _touching;
            _touching = touching;
            foreach ((Collider, Collider) pair in touching)
            {
                if (!before.Contains(pair) && !before.Contains((pair.Item2, pair.Item1))) SendTrigger(pair.Item1, pair.Item2, "OnTriggerEnter");
            }
            foreach ((Collider, Collider) pair in before)
            {
                if (touching.Contains(pair) || touching.Contains((pair.Item2, pair.Item1))) continue;
                if (pair.Item1.enabled && pair.Item1.gameObject.activeInHierarchy && pair.Item2.enabled && pair.Item2.gameObject.activeInHierarchy)
                {
                    SendTrigger(pair.Item1, pair.Item2, "OnTriggerExit");
                }
            }
        }

        static void SendTrigger(Collider a, Collider b, string message)
        {
            SendTo(a, b, message);
            SendTo(b, a, message);
        }

        static void SendTo(Collider self, Collider other, string message)
        {
            if (self.gameObject.activeInHierarchy) Send(self.gameObject, message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject && body.gameObject.activeInHierarchy) Send(body.gameObject, message, other);
        }

        // ---------- the frame loop ----------

        // The host's finger for the next frame: pressed or not, and where.
        public static void SetMouse(bool pressed, Vector3 position)
        {
            Input.nextButton = pressed;
            Input.nextPosition = position;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Frame()
        {
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                AsyncOperation operation = _pendingOperation;
                _pendingScene = null;
                LoadScene(_scenes[scene]);
                operation.isDone = true;
            }
            Input.BeginFrame();
            // Each frame advances by a fixed 1/targetFrameRate seconds, or 1/30 when no rate is
            // set, unlike Unity, which measures real elapsed time; a rate of 60 gives about 0.0167
            // s per frame.
            float frame = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Time.unscaledDeltaTime = frame;
            StartPending();
            _fFixedTimeLeft += frame * Time.timeScale;
            while (_fFixedTimeLeft >= Time.fixedDeltaTime - 0.00001f)
            {
                _fFixedTimeLeft -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Triggers();
                Resume(r => r.wait is WaitForFixedUpdate);
                StartPending();
            }
            Time.deltaTime = frame * Time.timeScale;
            Time.time += Time.deltaTime;
            CallAll("Update");
            // A routine that yielded during this frame waits for the next one.
            Resume(r => r.frame < _iFrame && !(r.wait is WaitForFixedUpdate) && (!(r.wait is WaitForSeconds) || r.until <= Time.time + 0.0001f));
            FireAnimationEvents();
            _iFrame++;
        }

        public static void Focus(bool focus) => CallAll("OnApplicationFocus", focus);

        public static void Quit() => CallAll("OnApplicationQuit");
    }
}
