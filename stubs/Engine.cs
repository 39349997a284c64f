// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, Camera): plain C# with only the members that the scripts, the start and
// the tests call. The frame loop that drives it is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model in plain C#: each new GameObject joins Host.objects, lookups
    /// see only active ones through Host.live, and destroying flags an object so that it equals
    /// null.
    /// </summary>
    public class Object
    {
        public string name = "";
        internal bool destroyed;

        static bool alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // A destroyed object equals null and tests false.
        public static bool operator ==(Object a, Object b) => alive(a) || alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => alive(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Clones a GameObject with its children and components; references that pointed
        /// at parts of the original point at the clone's parts. Awake runs right away.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // The cast throws for a component, while Unity's Instantiate also clones a component
            // together with its object.
            var clone = ((GameObject)original).clone(null, map);
            // Only fields that hold an Object directly are pointed at the clone's parts; Unity
            // also remaps references inside serialized arrays and lists.
            foreach (var c in map.Values.OfType<Behaviour>())
                for (var t = c.GetType(); t != typeof(Behaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mine))
                            f.SetValue(c, mine);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Host.awaken();
            return clone;
        }

        /// <summary>
        /// With no delay the object equals null at once, while Unity destroys it only after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0f)
                Host.later.Add((obj, Time.time + t));
            else
                obj.destroy_now();
        }

        internal virtual void destroy_now() => destroyed = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.live().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        bool active = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        internal bool active_in_hierarchy => active && (transform.parent == null || transform.parent.gameObject.active_in_hierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            active = value;
            Host.awaken();
        }

        /// <summary>Calls the named method, of any access, on each script of this object; a method
        /// without parameters ignores the argument.</summary>
        public void SendMessage(string method, object value = null)
        {
            bool received = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
            {
                var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                received = true;
                Host.call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received)
                Debug.Log("SendMessage " + method + " has no receiver on " + name);
        }

        public static GameObject Find(string name) => Host.live().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.live().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.live().Where(g => g.tag == tag).ToArray();

        internal GameObject clone(Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(name) { tag = tag, active = active };
            map[this] = g;
            map[transform] = g.transform;
            g.transform.parent = parent;
            g.transform.local_position = transform.local_position;
            g.transform.local_rotation = transform.local_rotation;
            foreach (var c in components.Where(c => c != transform))
            {
                // MemberwiseClone copies private fields too and shares arrays with the original,
                // while Unity copies only serialized fields and gives the clone its own arrays.
                var k = c.copy();
                k.gameObject = g;
                if (k is Behaviour b) b.awoken = b.started = b.on = false;
                g.components.Add(k);
                map[c] = k;
            }
            foreach (var child in transform.children.ToList())
                child.gameObject.clone(g.transform, map);
            return g;
        }

        internal override void destroy_now()
        {
            if (destroyed) return;
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            foreach (var child in transform.children.ToList()) child.gameObject.destroy_now();
            transform.parent = null;
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public void SendMessage(string method, object value = null) => gameObject.SendMessage(method, value);
        internal virtual Component copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool is_enabled = true;
        internal bool awoken, started, on;

        /// <summary>A disabled behaviour gets no Update or OnGUI; enabling it again calls OnEnable.</summary>
        public bool enabled
        {
            get => is_enabled;
            set { is_enabled = value; Host.awaken(); }
        }

        internal bool live => is_enabled && !destroyed && gameObject.active_in_hierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string method, float time) => Host.invokes.Add((this, method, Time.time + time));

        /// <summary>Runs to the first yield now, then on by the frame loop.</summary>
        public void StartCoroutine(IEnumerator routine) => Host.step(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Vector3 local_position;
        internal Quaternion local_rotation = Quaternion.identity;
        Transform parent_transform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parent_transform;
            set
            {
                var p = position;
                var r = rotation;
                parent_transform?.children.Remove(this);
                parent_transform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parent == null ? local_position : parent.position + parent.rotation * local_position;
            set => local_position = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? local_rotation : parent.rotation * local_rotation;
            set => local_rotation = parent == null ? value : parent.rotation.inverse * value;
        }

        public Transform root => parent == null ? this : parent.root;
        public Vector3 forward => rotation * Vector3.forward;
        public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position);
        public void Translate(Vector3 local_move) => position += rotation * local_move;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
