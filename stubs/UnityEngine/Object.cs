// Stand-in for Unity's engine: Object, GameObject and the copy that Instantiate makes. Written from
// what src/ calls, not from Unity's source.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Takes effect at the end of the frame: until then the object stays in place. The scripts
        /// destroy whole objects only.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Anything but a GameObject throws an InvalidCastException here, whereas Unity's
            // Destroy also removes single components and assets.
            Engine.doomed.Add((GameObject)obj);
        }

        /// <summary>
        /// Copies the whole hierarchy: names, active states and serialized fields, with references
        /// inside the copy pointed at their copies; then parents it, which wakes it in an active
        /// scene. The scripts instantiate whole objects only.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // A component or any other original that is not a GameObject fails this cast, unlike
            // Unity, which copies the component's whole object and returns the copied component.
            GameObject source = (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.SetParent(parent);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
                }
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields are copied even when they are readonly, marked NonSerialized
                    // or of a type Unity cannot serialize, such as a dictionary; Unity leaves such
                    // fields in the copy as the new instance's constructor sets them.
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is Events.UnityEvent)
            {
                // Listeners added at run time are not serialized.
                return new Events.UnityEvent();
            }
            if (value != null && value.GetType().IsValueType && !value.GetType().IsPrimitive && value.GetType().IsDefined(typeof(SerializableAttribute)))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            // Lists and instances of [Serializable] classes pass through by reference, so the
            // original and the copy share them, whereas Unity serializes both and the copy gets
            // its own.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool m_Active = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new RectTransform());
        }

        /// <summary>
        /// Every object here is UI, so its transform is a RectTransform.
        /// </summary>
        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy { get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            m_Active = value;
            if (!wasActive && activeInHierarchy)
            {
                Engine.Awaken(this);
            }
        }

        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Attach(Activator.CreateInstance<T>());
            if (activeInHierarchy)
            {
                Engine.Awaken(this);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        /// <summary>
        /// The object's own components first, then its children depth-first in sibling order.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (includeInactive || m_Active)
            {
                foreach (Component component in components)
                {
                    if (component is T match)
                    {
                        found.Add(match);
                    }
                }
                foreach (Transform child in transform.children)
                {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        public void SendMessage(string methodName)
        {
            Engine.Deliver(this, methodName, null, false, false, "SendMessage");
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.Deliver(this, methodName, value, true, false, "SendMessage");
        }

        public void BroadcastMessage(string methodName)
        {
            Engine.Deliver(this, methodName, null, false, true, "BroadcastMessage");
        }

        public void BroadcastMessage(string methodName, object value)
        {
            Engine.Deliver(this, methodName, value, true, true, "BroadcastMessage");
        }
    }
}
