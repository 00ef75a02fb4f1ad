// A stand-in for the Unity engine, written from what the game's scripts call: its objects, components
// and behaviours, and how they receive their messages.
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

        // Takes the object out of the scene at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj != null) Host.destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (!value)
                Host.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
            else if (activeInHierarchy)
                foreach (var o in Host.objects.ToList())
                    if (o.activeInHierarchy && o.Below(this))
                        foreach (var b in o.components.OfType<Behaviour>().Where(b => b.enabled).ToList())
                            b.Call("OnEnable");
        }

        internal bool Below(GameObject top) => this == top || (transform.parent != null && transform.parent.gameObject.Below(top));

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) b.Call("OnEnable");
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            Host.objects.Where(o => o.activeInHierarchy && o.Below(this))
                .Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

        public static GameObject FindWithTag(string tag) =>
            Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        // Calls the named method on every behaviour of this object, disabled ones included.
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                var was = on;
                on = value;
                if (value && !was && gameObject.activeInHierarchy) Call("OnEnable");
            }
        }

        internal bool started;

        // Finds the message by name on the script's class, private ones included, as the engine does.
        // An exception thrown by it is logged and the caller goes on.
        internal void Call(string message, params object[] args)
        {
            var m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the coroutine at once up to its first yield; the frame loop goes on with it.
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Step(new Host.Coroutine { owner = this, routine = routine });
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localEulerAngles;
        public Transform parent;

        // The Y axis turned by the Euler angles, Z first, then X, then Y.
        public Vector3 up
        {
            get
            {
                double r = Math.PI / 180, x = localEulerAngles.x * r, y = localEulerAngles.y * r, z = localEulerAngles.z * r;
                double ux = -Math.Sin(z), uy = Math.Cos(z) * Math.Cos(x), uz = Math.Cos(z) * Math.Sin(x);
                return new Vector3((float)(ux * Math.Cos(y) + uz * Math.Sin(y)), (float)uy, (float)(uz * Math.Cos(y) - ux * Math.Sin(y)));
            }
        }
    }
}
