// Stand-in for Unity (not Unity): objects, components and the transform hierarchy, with
// only the members that the Momies scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, so adding a script adds nothing else. Unity also adds the
        /// required component when the script is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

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

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            foreach (var component in map.Values.OfType<Component>())
                for (var type = component.GetType(); type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object part && map.TryGetValue(part, out var mapped))
                            field.SetValue(component, mapped);
            // The rotation argument is ignored here, while Unity gives the copy that rotation.
            copy.transform.position = position;
            Engine.Awake(map.Values.OfType<GameObject>());
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name)
            { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            map[original] = copy;
            copy.components.Clear();
            foreach (var component in original.components)
            {
                var part = component.Copy();
                part.gameObject = copy;
                copy.components.Add(part);
                map[component] = part;
            }
            copy.transform = (Transform)copy.components[0];
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// This stub takes only a GameObject, while Unity's Destroy takes any Object, components
        /// included.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static void DontDestroyOnLoad(GameObject target) => target.persistent = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal readonly List<Component> components = new();
        internal bool persistent;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t)
            {
                if (transform == null) components.Add(t); else components[0] = t;
                transform = t;
            }
            else components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        // Unity's messages: every script of the object whose method has that name, public or private.
        internal void SendMessage(string methodName, params object[] args)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToArray())
                Engine.Call(script, methodName, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            for (var t = transform; t != null; t = t.parent)
                t.gameObject.SendMessage(methodName, value);
        }

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;

        // Runs to the next yield; false once the routine has ended.
        internal bool Resume()
        {
            frame = Time.frameCount;
            if (!routine.MoveNext()) return false;
            resumeAt = routine.Current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        Vector3 LossyScale => parent == null ? localScale : Scale(localScale, parent.LossyScale);
        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public Vector3 position
        {
            // World position here combines only the parents' positions and scales. Unity's
            // transform also applies the parents' rotations.
            get => parent == null ? localPosition : parent.position + Scale(localPosition, parent.LossyScale);
            set
            {
                if (parent == null) { localPosition = value; return; }
                var s = parent.LossyScale;
                var d = value - parent.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform parent)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            position = world;
        }

        public void Translate(Vector3 translation) => position += translation;

        internal override Component Copy()
        {
            var copy = (Transform)base.Copy();
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform { }
}
