// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour,
// coroutines and the script attributes): only what the game's scripts and the example call. The
// run-time rules they rely on (life cycle, copies, deferred destroy) live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        // A destroyed object compares equal to null, as in the engine.
        private static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object x, Object y) { return IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y); }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other) { return other is Object o ? this == o : other is null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object Clone() { return (Object)MemberwiseClone(); }

        // Only game objects are copied by the scripts.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)Engine.Copy(original as GameObject, parent, null);
        }

        /// <summary>
        /// The rotation is ignored here, unlike Unity, which applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)(Object)Engine.Copy(original as GameObject, parent, position);
        }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }

        public static Object FindObjectOfType(Type type) { return Engine.Find(type); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        internal bool kept;
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            asset = Engine.makingAsset > 0;
            if (!asset) Engine.roots.Add(this);
            Attach(new RectTransform());
        }

        // Every object here is a UI object, so its transform is a RectTransform.
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Engine.Awaken(this);
            else Engine.StopCoroutines(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Attach(Activator.CreateInstance<T>());
            Engine.Awaken(this);
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.Method(GetType(), methodName);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator routine;
        internal int wakeFrame;
        internal double wakeTime;
        internal Coroutine(IEnumerator routine) { this.routine = routine; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>
    /// Only BeforeSceneLoad is defined here; Unity's enum also has AfterSceneLoad, its default, and
    /// further stages.
    /// </summary>
    public enum RuntimeInitializeLoadType { BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }
        /// <summary>
        /// There is no parameterless constructor here, unlike Unity, where the attribute can be
        /// used without a load type.
        /// </summary>
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }
}
