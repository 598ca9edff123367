// Stand-in for Unity (UnityEngine): Object, GameObject, Component and Transform, with the
// parent/child tree, components, activation, Instantiate (deep copy) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object obj) => Engine.KeepOnLoad(obj);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Engine.Clone(original);
            var t = copy is GameObject g ? g.transform : ((Component)copy).transform;
            t.position = position; t.eulerAngles = rotation.eulerAngles;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            var t = new Transform(); t.gameObject = this; this.components.Add(t);
            Engine.roots.Add(this);
            foreach (var c in components) AddComponent(c);
        }
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public string tag = "Untagged";

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.HierarchyActiveChanged(this, !was);
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform c in g.transform) Collect(c.gameObject, inactive, list);
        }

        /// <summary>Calls every method of that name on this object's components (any visibility, none or one argument).</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options are ignored and inactive objects receive the message too; Unity logs an
            // error under RequireReceiver when no script has the method, and sends nothing to an
            // inactive object.
            foreach (var c in components.ToArray())
                if (!c.destroyed && c is MonoBehaviour mb) Engine.Call(mb, methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (var r in Engine.roots.ToArray())
            {
                if (r.destroyed || r.transform.parent != null || !r.activeInHierarchy) continue;
                if (r.name == name) return r;
                var found = FindActive(r.transform, name);
                if (found != null) return found;
            }
            return null;
        }
        static GameObject FindActive(Transform t, string name)
        {
            if (name.Contains("/"))
            {
                var f = t.Find(name.Substring(name.IndexOf('/') + 1));
                return name.StartsWith(t.name + "/") && f != null && f.gameObject.activeInHierarchy ? f.gameObject : null;
            }
            foreach (Transform c in t)
            {
                if (!c.gameObject.activeInHierarchy) continue;
                if (c.name == name) return c.gameObject;
                var g = FindActive(c, name);
                if (g != null) return g;
            }
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, o);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && Engine.IsAwake(mb))
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    /// <summary>Position is the parent's position plus the local one; rotation is kept as Euler angles, not composed.</summary>
    public sealed class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one, localEulerAngles;
        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var pos = position;
            bool was = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            // Only the world position is kept; Unity with worldPositionStays also keeps world
            // rotation and scale, while here the local Euler angles stay as they are.
            if (worldPositionStays) position = pos;
            if (was != gameObject.activeInHierarchy) Engine.HierarchyActiveChanged(gameObject, !was);
        }
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
        public Vector3 eulerAngles
        {
            get => _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = _parent == null ? value : value - _parent.eulerAngles;
        }
        public Quaternion rotation { get => Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); set => eulerAngles = value.eulerAngles; }
        public Transform GetChild(int i) => children[i];
        public Transform root => _parent == null ? this : _parent.root;
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        /// <summary>
        /// Moves in world space; Unity's Translate without a Space argument moves along the
        /// object's own axes.
        /// </summary>
        public void Translate(Vector3 v) => position += v;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        /// <summary>
        /// Adds to the local Euler angles; Unity's Rotate composes the turn as a rotation about the
        /// object's own axes.
        /// </summary>
        public void Rotate(Vector3 v) => localEulerAngles += v;
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    }
}
