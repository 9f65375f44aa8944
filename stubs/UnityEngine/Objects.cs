// Stands in for the Unity engine: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        internal static bool alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static implicit operator bool(Object o) { return alive(o); }
        public static bool operator ==(Object a, Object b) {
            if (!alive(a) || !alive(b))
                return !alive(a) && !alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// This gives the bare name only. Unity appends the type in parentheses after the name.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original); }
        public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj); }
    }

    public sealed class GameObject : Object {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true;
        readonly Transform _transform;

        /// <summary>
        /// Any string is accepted here. Unity throws when a tag is set that isn't defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) {
            this.name = name;
            _transform = (Transform)AddComponent(typeof(Transform));
            EngineHost.Created(this);
        }

        public Transform transform { get { return _transform; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy {
            get { return activeSelfField && (ReferenceEquals(_transform.parent, null) || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (activeSelfField == value)
                return;
            bool was = activeInHierarchy;
            // Only a change to active in the hierarchy reaches the host. Unity also runs OnDisable
            // on the object's behaviours when it becomes inactive, and that has no counterpart
            // here.
            activeSelfField = value;
            if (!was && activeInHierarchy)
                EngineHost.Activated(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            EngineHost.Added(c);
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            List<T> list = new List<T>();
            collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void collect<T>(GameObject go, bool includeInactive, List<T> list) {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.components)
                if (c is T && !c.destroyed)
                    list.Add((T)(object)c);
            foreach (Transform child in go._transform.children)
                collect(child.gameObject, includeInactive, list);
        }
    }

    public class Component : Object {
        [NonSerialized] internal GameObject gameObjectField;

        public GameObject gameObject { get { return gameObjectField; } internal set { gameObjectField = value; } }
        public Transform transform { get { return gameObjectField.transform; } }
        public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }
        public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }

        public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
        public bool CompareTag(string t) { return gameObjectField.tag == t; }
    }

    public class Behaviour : Component {
        bool _enabled = true;

        /// <summary>
        /// This only stores the flag. In Unity, turning enabled on or off also calls OnEnable or
        /// OnDisable on a MonoBehaviour.
        /// </summary>
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component {
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Transform _parent;
        [NonSerialized] internal Vector3 localPositionField;
        [NonSerialized] internal Quaternion localRotationField = Quaternion.identity;
        [NonSerialized] internal Vector3 localScaleField = Vector3.one;

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
        public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }

        public Vector3 position {
            get { return ReferenceEquals(_parent, null) ? localPositionField : _parent.TransformPoint(localPositionField); }
            set { localPositionField = ReferenceEquals(_parent, null) ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return ReferenceEquals(_parent, null) ? localRotationField : _parent.rotation * localRotationField; }
            set { localRotationField = ReferenceEquals(_parent, null) ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale {
            get { return ReferenceEquals(_parent, null) ? localScaleField : Vector3.Scale(_parent.lossyScale, localScaleField); }
        }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }

        public void SetParent(Transform newParent, bool worldPositionStays) {
            Vector3 p = position;
            Quaternion r = rotation;
            bool was = gameObject.activeInHierarchy;
            if (!ReferenceEquals(_parent, null))
                _parent.children.Remove(this);
            _parent = newParent;
            if (!ReferenceEquals(newParent, null))
                newParent.children.Add(this);
            // Only position and rotation are restored, so the new parent's scale still changes the
            // child's world size. Unity also adjusts localScale to keep the world scale.
            if (worldPositionStays) {
                position = p;
                rotation = r;
            }
            if (!was && gameObject.activeInHierarchy)
                EngineHost.Activated(gameObject);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 TransformPoint(Vector3 p) {
            Vector3 q = localPositionField + localRotationField * Vector3.Scale(localScaleField, p);
            return ReferenceEquals(_parent, null) ? q : _parent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 q = ReferenceEquals(_parent, null) ? p : _parent.InverseTransformPoint(p);
            q = Quaternion.Inverse(localRotationField) * (q - localPositionField);
            return new Vector3(divide(q.x, localScaleField.x), divide(q.y, localScaleField.y), divide(q.z, localScaleField.z));
        }

        static float divide(float a, float b) { return b == 0 ? 0 : a / b; }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
    }
}
