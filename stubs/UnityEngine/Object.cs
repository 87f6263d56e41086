// Engine stand-in (not Unity): the object model the scripts call - objects, game objects,
// components, transforms and behaviours - with Unity's semantics, run by Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID()
        {
            return id;
        }

        // A destroyed object compares equal to null and is false as a bool, as in Unity.
        static bool Dead(Object o)
        {
            return o is null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !Dead(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other is null && destroyed;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            // ToString gives only the name here, while Unity's ToString adds the type in
            // parentheses after it.
            return name;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The flag is set whether or not the object has a parent, while Unity keeps only root
            // objects and warns for the others.
            if (go is not null) go.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Instantiate(original, parent);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeField = true;
        internal bool keep;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Attach(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (Type t in types)
            {
                if (t != typeof(RectTransform)) AddComponent(t);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeField; } }

        public bool activeInHierarchy
        {
            get { return activeField && (transform.parentField is null || transform.parentField.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeField || destroyed) return;
            bool was = activeInHierarchy;
            activeField = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed) return found;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b)
            {
                Engine.behaviours.Add(b);
                if (activeInHierarchy) Engine.Wake(b);
            }
            return c;
        }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        // Calls the named method, whatever its access, on every component that has it.
        public void SendMessage(string methodName)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                if (Engine.Method(c.GetType(), methodName) == null) continue;
                found = true;
                Engine.Send(c, methodName);
            }
            if (!found) Engine.Report("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public bool CompareTag(string value)
        {
            return go.CompareTag(value);
        }

        public void SendMessage(string methodName)
        {
            go.SendMessage(methodName);
        }
    }

    // Nothing rotates: a position is the parent's position plus the parent's scale times the local one.
    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value); }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, where
            // Unity throws its own UnityException.
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parentField?.children.Remove(this);
            parentField = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Vector3 position
        {
            get { return parentField is null ? localPosition : parentField.position + Vector3.Scale(parentField.lossyScale, localPosition); }
            set
            {
                if (parentField is null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parentField.lossyScale;
                Vector3 d = value - parentField.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public Vector3 lossyScale
        {
            get { return parentField is null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (!go.activeInHierarchy) return;
                if (value) Engine.Wake(this);
                else Engine.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledField && !destroyed && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        // Starts the named method (with at most one argument) as a coroutine, which StopCoroutine
        // can then stop by name.
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A name with no matching method throws here, when m is null, while Unity logs that
            // the coroutine could not be started.
            Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
            if (c != null) c.routine.name = methodName;
            return c;
        }

        // Unity stops by name only the coroutines started by name.
        public void StopCoroutine(string methodName)
        {
            Engine.routines.ForEach(r => r.done |= r.owner == this && r.name == methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Call { target = this, method = methodName, due = Engine.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(c => c.target == this && c.method == methodName);
        }
    }
}
