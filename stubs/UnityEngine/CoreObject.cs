// Stand-in for the engine's object model: UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, the coroutine yield types and the script attributes. The player loop that drives
// them (lifecycle messages, coroutines, Invoke, Destroy, Instantiate) is in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return (other == null || other is Object) && this == (other as Object); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Destroys a GameObject (with its children) or a component at the end of the frame.</summary>
        public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj); }

        /// <summary>Copies a GameObject's whole tree (a component: its object's tree) and returns the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object { return EngineHost.Clone(original); }

        /// <summary>Keeps the object's root through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.persistent = true;
        }

        /// <summary>First enabled component of that type on an active object.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in EngineHost.components)
            {
                if (type.IsInstanceOfType(c) && EngineHost.Runs(c))
                {
                    return c;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.components.FindAll(c => c is T && EngineHost.Runs(c)).ConvertAll(c => (T)(Object)c).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;
        internal bool persistent;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            EngineHost.objects.Add(this);
            transform = new Transform();
            EngineHost.Attach(this, transform);
        }

        public Transform transform { get; internal set; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return self; } }

        public bool activeInHierarchy
        {
            get { return self && (transform.parentT == null || transform.parentT.go.activeInHierarchy); }
        }

        public void SetActive(bool value) { EngineHost.SetActive(this, value); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return EngineHost.AddComponent(this, type); }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray();
        }

        /// <summary>Calls the method of that name on every component of this object, if active.</summary>
        public void SendMessage(string methodName, object value) { EngineHost.SendMessage(this, methodName, value); }

        /// <summary>First active object of that name.</summary>
        public static GameObject Find(string name)
        {
            return EngineHost.objects.Find(go => !go.destroyed && go.name == name && go.activeInHierarchy);
        }

        /// <summary>First active object with that tag.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineHost.objects.Find(go => !go.destroyed && go.tag == tag && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal int id;
        internal bool awoken, enableCalled, started;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public string tag { get { return go.tag; } }

        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        /// <summary>Turning it off or on calls OnDisable / OnEnable while the object is active.</summary>
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    EngineHost.EnabledChanged(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now, then on from the player loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

        /// <summary>Calls the method of that name on this component after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }

        public void CancelInvoke() { EngineHost.CancelInvoke(this); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction
    {
    }

    /// <summary>Waits that many seconds of game time from the moment it is yielded.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, atEnd;
        internal int frame;
        internal double until;
        internal Coroutine waitFor;
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
