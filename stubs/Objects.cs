// Stand-in for Unity's engine, written for this project: not Unity's code.
// Objects, game objects, components and transforms, with only rotations about z.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null) return;
            if (t > 0f) Engine.delayed.Add((obj, Time.time + t));
            else Engine.doomed.Add(obj);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            // Only a GameObject original is handled here. Unity also clones a component's whole
            // object and returns the copy's matching component.
            GameObject clone = Engine.Clone(original as GameObject);
            clone.name = original.name + "(Clone)";
            clone.transform.parent = parent;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Awaken(clone);
            return (T)(Object)clone;
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.Live().SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy) Engine.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!Engine.loading && activeInHierarchy) Engine.Awaken(this);
            return c;
        }

        /// <summary>
        /// A name with slashes is matched whole here, where Unity reads it as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
        /// <summary>
        /// A tag that was never defined gives null or an empty array here. Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, body = routine };
            if (Engine.Step(r)) Engine.routines.Add(r);
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// An unknown class name throws here through First. Unity logs an error and returns null.
        /// </summary>
        public static ScriptableObject CreateInstance(string className) =>
            CreateInstance(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null));

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            return so;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal float localAngle;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                float a = angle;
                parentTransform?.children.Remove(this);
                parentTransform = value is null || value.destroyed ? null : value;
                parentTransform?.children.Add(this);
                position = p;
                angle = a;
            }
        }

        float angle
        {
            get => parentTransform is null ? localAngle : parentTransform.angle + localAngle;
            set => localAngle = parentTransform is null ? value : value - parentTransform.angle;
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + Rotate(parentTransform.angle, localPosition);
            set => localPosition = parentTransform is null ? value : Rotate(-parentTransform.angle, value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0f, 0f, angle);
            set => angle = value.eulerAngles.z;
        }

        public Vector3 eulerAngles => new Vector3(0f, 0f, Mathf.Repeat(angle, 360f));
        public Vector3 up => Rotate(angle, Vector3.up);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are searched by exact name. Unity also reads a slash-separated
        /// path.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : Rotate(angle, translation);

        static Vector3 Rotate(float degrees, Vector3 v)
        {
            float r = degrees * MathF.PI / 180f, cos = MathF.Cos(r), sin = MathF.Sin(r);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }
}
