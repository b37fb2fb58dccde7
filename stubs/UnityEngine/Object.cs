// Stand-in of the Unity engine: objects, components and behaviours, as the game's scripts use them.
// Not Unity's code; no rendering, physics or sound.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // A destroyed object compares equal to null, as Unity's objects do.
        static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => !IsNull(obj);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Engine.Instantiate(original);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Instantiate(original);
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static T FindObjectOfType<T>() where T : Object => Engine.FindObjectOfType<T>();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Calls methodName on each behaviour of this object, private ones included; an inactive
        /// object gets no message, as in Unity.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(behaviour, methodName, value);
            }
        }

        public static GameObject FindWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(o => o.CompareTag(tag));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    /// <summary>
    /// Position and place in the hierarchy; the position is kept as it is set, with no parent space.
    /// </summary>
    public sealed class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 position { get; set; }
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs routine to its first yield; it resumes from the next frame on.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            if (!coroutine.MoveNext()) coroutines.Remove(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines() => coroutines.Clear();

        internal void ResumeCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.startFrame < Engine.frameCount && coroutines.Contains(coroutine)
                    && Engine.unscaledTime >= coroutine.resumeAt && !coroutine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        internal readonly int startFrame = Engine.frameCount;
        internal double resumeAt;

        internal Coroutine(IEnumerator routine) => this.routine = routine;

        /// <summary>Runs to the next yield; false once the routine has ended.</summary>
        internal bool MoveNext()
        {
            if (!routine.MoveNext()) return false;
            resumeAt = routine.Current is WaitForSecondsRealtime wait ? Engine.unscaledTime + wait.seconds : 0;
            return true;
        }
    }

    /// <summary>Waits in unscaled time, so it goes on while Time.timeScale is 0.</summary>
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }
}
