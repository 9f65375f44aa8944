// Stands in for the Unity engine: what the host program needs to run the scripts: build a scene,
// step the frames (Start, triggers, Update, coroutines, end of frame, Destroy), set the input, send
// focus, register scenes and reset between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    /// <summary>
    /// Runs the scripts outside the engine. Objects and components register here as they are
    /// created. Each Step runs one frame: pending Start calls, then trigger enter and exit events
    /// between box colliders, Update, resumed coroutines, end-of-frame coroutines and finally
    /// queued destroys. Messages are found by reflection, cached per type and name, and exceptions
    /// they throw are logged rather than passed on. Objects made inside BuildScene or Clone are
    /// collected first and awoken only after the whole set exists. Reset clears every list and
    /// restores the defaults for the next run.
    /// </summary>
    public static class EngineHost {
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<BoxCollider2D> _colliders = new List<BoxCollider2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<Routine> _routines = new List<Routine>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> _pairs = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static int _deferDepth;
        static readonly List<GameObject> _deferred = new List<GameObject>();
        static string _prefsFile;

        public static event Action<string> Printed;
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Objects { get { return _objects.ToArray(); } }

        public static string PrefsFile {
            get { return _prefsFile; }
            set {
                _prefsFile = value;
                if (value != null && File.Exists(value))
                    PlayerPrefs.Load(File.ReadAllLines(value));
            }
        }

        internal static void SavePrefs(IEnumerable<string> lines) {
            if (_prefsFile != null)
                File.WriteAllLines(_prefsFile, lines);
        }

        public static void Print(string line) {
            Console.Out.WriteLine(line);
            if (Printed != null)
                Printed(line);
        }

        public static void Reset() {
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (b.awoken)
                    send(b, "OnDestroy");
            foreach (GameObject go in _objects) {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            _objects.Clear(); _behaviours.Clear(); _colliders.Clear(); cameras.Clear();
            _routines.Clear(); _destroyQueue.Clear(); _pairs.Clear(); _scenes.Clear(); _deferred.Clear();
            _deferDepth = 0;
            Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.Load(new string[0]);
            _prefsFile = null;
            Random.Seed(0);
            QuitRequested = false;
            Platform = RuntimePlatform.Android;
            SetScreen(480, 800);
        }

        public static void SetScreen(int width, int height) {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>Objects made inside build awake only after it returns, as when a scene loads.</summary>
        public static void BuildScene(Action build) {
            _deferDepth++;
            int first = _deferred.Count;
            try {
                build();
            } finally {
                _deferDepth--;
            }
            List<GameObject> made = _deferred.GetRange(first, _deferred.Count - first);
            _deferred.RemoveRange(first, _deferred.Count - first);
            foreach (GameObject go in made)
                if (!go.destroyed && go.activeInHierarchy)
                    awakeObject(go);
        }

        public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

        internal static bool LoadScene(string name) {
            Action build;
            if (!_scenes.TryGetValue(name, out build))
                return false;
            BuildScene(build);
            return true;
        }

        /// <summary>
        /// Unity's GameObject.Find returns only active objects, but here an inactive match is
        /// returned when no active one has the name.
        /// </summary>
        public static GameObject Find(string name) {
            GameObject found = null;
            foreach (GameObject go in _objects)
                if (go.name == name) {
                    if (go.activeInHierarchy)
                        return go;
                    if (ReferenceEquals(found, null))
                        found = go;
                }
            return found;
        }

        public static void SetKey(KeyCode key, bool held) { Input.Set("key:" + key, held); }
        public static void SetButton(string name, bool held) { Input.Set(name, held); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void SetAcceleration(Vector3 value) { Input.accelerationField = value; }
        public static void SetTouches(params Touch[] touches) { Input.touchesField = touches; }

        public static void SendMessageToAll(string method, object arg) {
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                    send(b, method, arg);
        }

        //----------------------------
        // Frames
        //----------------------------
        public static void Step(int frames = 1) {
            for (int i = 0; i < frames && !QuitRequested; i++)
                frame();
        }

        /// <summary>
        /// Only Start, the 2D trigger messages, Update and coroutine steps run each frame. Unlike
        /// Unity, FixedUpdate and LateUpdate are never sent.
        /// </summary>
        static void frame() {
            Time.frameCount++;
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (!b.started && b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) {
                    b.started = true;
                    send(b, "Start");
                }
            triggers();
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                    send(b, "Update");
            foreach (Routine r in _routines.ToArray())
                if (r.kind != Routine.EndOfFrame && Time.frameCount > r.frame && Time.time >= r.time - 1e-4f)
                    advance(r);
            foreach (Routine r in _routines.ToArray())
                if (r.kind == Routine.EndOfFrame)
                    advance(r);
            foreach (Object o in _destroyQueue.ToArray())
                destroyNow(o);
            _destroyQueue.Clear();
        }

        //----------------------------
        // Messages
        //----------------------------
        static MethodInfo method(Type type, string name) {
            MethodInfo m;
            if (_methods.TryGetValue((type, name), out m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            _methods[(type, name)] = m;
            return m;
        }

        static void send(MonoBehaviour b, string name, params object[] args) {
            MethodInfo m = method(b.GetType(), name);
            if (m == null)
                return;
            try {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            } catch (TargetInvocationException e) {
                logException(e.InnerException);
            }
        }

        static void logException(Exception e) { Debug.LogError(e.ToString()); }

        //----------------------------
        // Objects
        //----------------------------
        internal static void Created(GameObject go) {
            _objects.Add(go);
            if (_deferDepth > 0)
                _deferred.Add(go);
        }

        internal static void Added(Component c) {
            if (c is MonoBehaviour) {
                _behaviours.Add((MonoBehaviour)c);
                if (_deferDepth == 0 && !ReferenceEquals(c.gameObject.transform, null) && c.gameObject.activeInHierarchy)
                    awake((MonoBehaviour)c);
            } else if (c is BoxCollider2D) {
                _colliders.Add((BoxCollider2D)c);
            } else if (c is Camera) {
                cameras.Add((Camera)c);
            }
        }

        internal static void Activated(GameObject go) {
            if (_deferDepth == 0)
                awakeTree(go);
        }

        /// <summary>
        /// Unity sends OnEnable right after Awake to an enabled behaviour. Nothing here sends
        /// OnEnable or OnDisable.
        /// </summary>
        static void awake(MonoBehaviour b) {
            b.awoken = true;
            send(b, "Awake");
        }

        static void awakeObject(GameObject go) {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !((MonoBehaviour)c).awoken && !c.destroyed && go.activeInHierarchy)
                    awake((MonoBehaviour)c);
        }

        static void awakeTree(GameObject go) {
            awakeObject(go);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy)
                    awakeTree(child.gameObject);
        }

        internal static void QueueDestroy(Object o) {
            if (Object.alive(o) && !_destroyQueue.Contains(o))
                _destroyQueue.Add(o);
        }

        static void destroyNow(Object o) {
            if (!Object.alive(o))
                return;
            GameObject go = o as GameObject;
            if (ReferenceEquals(go, null)) {
                Component c = (Component)o;
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
                    send((MonoBehaviour)c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                forget(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
                destroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
                    send((MonoBehaviour)c, "OnDestroy");
            go.transform.parent = null;
            go.destroyed = true;
            foreach (Component c in go.components) {
                c.destroyed = true;
                forget(c);
            }
            _objects.Remove(go);
        }

        static void forget(Component c) {
            if (c is MonoBehaviour)
                _behaviours.Remove((MonoBehaviour)c);
            else if (c is BoxCollider2D)
                _colliders.Remove((BoxCollider2D)c);
            else if (c is Camera)
                cameras.Remove((Camera)c);
        }

        /// <summary>Copies the whole hierarchy; references inside it point into the copy.</summary>
        internal static Object Clone(Object original) {
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            _deferDepth++;
            GameObject copy;
            try {
                copy = copyTree(source, map);
                copy.transform.localPositionField = source.transform.position;
                copy.transform.localRotationField = source.transform.rotation;
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform))
                        copyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            } finally {
                _deferDepth--;
            }
            if (_deferDepth == 0) {
                _deferred.RemoveAll(go => map.ContainsValue(go));
                if (copy.activeInHierarchy)
                    awakeTree(copy);
            }
            return map[original];
        }

        static GameObject copyTree(GameObject source, Dictionary<Object, Object> map) {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfField = source.activeSelfField;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPositionField = st.localPositionField;
            ct.localRotationField = st.localRotationField;
            ct.localScaleField = st.localScaleField;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in st.children) {
                GameObject cc = copyTree(child.gameObject, map);
                cc.transform.SetParent(ct, false);
            }
            return copy;
        }

        /// <summary>
        /// Copies every field that is not NonSerialized, readonly or a delegate, including private
        /// fields without SerializeField. Unity's Instantiate copies only serialized fields.
        /// </summary>
        static void copyFields(object from, object to, Type type, Dictionary<Object, Object> map) {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, copyValue(f.GetValue(from), map));
        }

        static object copyValue(object value, Dictionary<Object, Object> map) {
            if (value == null)
                return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
                return map.ContainsKey(o) ? map[o] : o;
            Array array = value as Array;
            if (array != null) {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(copyValue(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsClass && type != typeof(string) && type.IsSerializable) {
                object copy = Activator.CreateInstance(type, true);
                copyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }

        //----------------------------
        // Coroutines
        //----------------------------
        class Routine {
            public const int NextFrame = 0, Seconds = 1, EndOfFrame = 2;
            public MonoBehaviour owner;
            public IEnumerator body;
            public int kind, frame;
            public float time;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner, body = body };
            _routines.Add(r);
            advance(r);
            return new Coroutine();
        }

        static void advance(Routine r) {
            if (!_routines.Contains(r))
                return;
            if (!Object.alive(r.owner) || !r.owner.gameObject.activeInHierarchy) {
                _routines.Remove(r);
                return;
            }
            bool more;
            try {
                more = r.body.MoveNext();
            } catch (Exception e) {
                logException(e);
                more = false;
            }
            if (!more) {
                _routines.Remove(r);
                return;
            }
            object y = r.body.Current;
            r.frame = Time.frameCount;
            r.time = 0;
            r.kind = Routine.NextFrame;
            if (y is WaitForSeconds) {
                r.kind = Routine.Seconds;
                r.time = Time.time + ((WaitForSeconds)y).seconds;
            } else if (y is WaitForEndOfFrame) {
                r.kind = Routine.EndOfFrame;
            }
        }

        //----------------------------
        // 2D physics
        //----------------------------
        struct Box {
            public float minX, minY, maxX, maxY;
            public bool Overlaps(Box b) { return minX < b.maxX && b.minX < maxX && minY < b.maxY && b.minY < maxY; }
            public bool Holds(Vector2 p) { return p.x >= minX && p.x <= maxX && p.y >= minY && p.y <= maxY; }
        }

        /// <summary>
        /// The box is axis-aligned and ignores the transform's rotation, whereas Unity's
        /// BoxCollider2D turns with its transform.
        /// </summary>
        static Box box(BoxCollider2D c) {
            Transform t = c.transform;
            Vector3 s = t.lossyScale;
            Vector3 centre = t.TransformPoint(c.offset);
            float hw = Math.Abs(c.size.x * s.x) / 2, hh = Math.Abs(c.size.y * s.y) / 2;
            return new Box { minX = centre.x - hw, maxX = centre.x + hw, minY = centre.y - hh, maxY = centre.y + hh };
        }

        static List<BoxCollider2D> activeColliders() {
            return _colliders.Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToList();
        }

        /// <summary>
        /// Any two overlapping enabled colliders raise trigger messages here. Unity needs isTrigger
        /// and a Rigidbody2D, and also sends OnTriggerStay2D, which this never sends.
        /// </summary>
        static void triggers() {
            List<BoxCollider2D> list = activeColliders();
            Box[] boxes = list.Select(box).ToArray();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                    if (boxes[i].Overlaps(boxes[j]))
                        now.Add(list[i].id < list[j].id ? (list[i], list[j]) : (list[j], list[i]));
            HashSet<(BoxCollider2D, BoxCollider2D)> before = _pairs;
            _pairs = now;
            foreach ((BoxCollider2D, BoxCollider2D) p in before)
                if (!now.Contains(p))
                    trigger("OnTriggerExit2D", p.Item1, p.Item2);
            foreach ((BoxCollider2D, BoxCollider2D) p in now)
                if (!before.Contains(p))
                    trigger("OnTriggerEnter2D", p.Item1, p.Item2);
        }

        static void trigger(string message, BoxCollider2D a, BoxCollider2D b) {
            foreach (Component c in a.gameObject.components.ToArray())
                if (c is MonoBehaviour && !a.gameObject.destroyed)
                    send((MonoBehaviour)c, message, b);
            foreach (Component c in b.gameObject.components.ToArray())
                if (c is MonoBehaviour && !b.gameObject.destroyed)
                    send((MonoBehaviour)c, message, a);
        }

        internal static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (BoxCollider2D c in activeColliders()) {
                if (((1 << c.gameObject.layer) & layerMask) == 0)
                    continue;
                Box b = box(c);
                float tMin = 0, tMax = distance;
                if (!slab(origin.x, d.x, b.minX, b.maxX, ref tMin, ref tMax) || !slab(origin.y, d.y, b.minY, b.maxY, ref tMin, ref tMax))
                    continue;
                if (tMin < bestT) {
                    bestT = tMin;
                    best = new RaycastHit2D { collider = c, point = origin + d * tMin, distance = tMin };
                }
            }
            return best;
        }

        static bool slab(float o, float d, float min, float max, ref float tMin, ref float tMax) {
            if (Math.Abs(d) < 1e-9f)
                return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }

        internal static Collider2D[] OverlapPointAll(Vector2 point) {
            return activeColliders().Where(c => box(c).Holds(point)).ToArray<Collider2D>();
        }
    }
}
