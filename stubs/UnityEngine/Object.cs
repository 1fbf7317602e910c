// Plain stand-in for the Unity engine: objects, components and scripts. Not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// Copies a GameObject and its children with their scripts' fields; references into the
        /// copied hierarchy point at the copies. The copy has no parent and wakes.
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<object, object>();
            // Unity also accepts a component here and copies its whole GameObject. In this stub,
            // any original that is not a GameObject fails the cast with an InvalidCastException.
            GameObject copy = ((GameObject)(Object)original).Copy(map);
            copy.name = original.name + "(Clone)";
            foreach (object c in map.Values)
            {
                if (c is MonoBehaviour script)
                {
                    Engine.Remap(script, map);
                }
            }
            Engine.roots.Add(copy);
            if (copy.activeInHierarchy)
            {
                Engine.Wake(copy);
            }
            return (T)(Object)copy;
        }

        /// Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Unity's Destroy also takes a component or an asset and removes only that. Here
            // anything but a GameObject fails the cast.
            Engine.destroyed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal RectTransform rectTransform;
        internal bool activeSelf = true;
        internal bool ended;

        public GameObject(string name)
        {
            this.name = name;
            rectTransform = AddComponent<RectTransform>();
            Engine.roots.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && !ended && (rectTransform.parent == null || rectTransform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity wakes a script added to an active object at once, calling Awake and OnEnable,
            // and starts it before its next Update. Here nothing wakes it, and Engine skips
            // scripts that never woke. Such a script therefore gets no Start or Update until its
            // object is switched off and on again.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// Works on inactive objects too.
        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }

        /// Itself first, then its children depth-first; active objects only, unless asked.
        public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            T found = GetComponent<T>();
            foreach (RectTransform child in rectTransform.children)
            {
                found = found ?? child.gameObject.GetComponentInChildren<T>(includeInactive);
            }
            return found;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
            {
                Engine.Wake(this);
            }
            else if (was && !activeInHierarchy)
            {
                Engine.Sleep(this);
            }
        }

        /// Active objects only.
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.All())
            {
                if (g.name == name && g.activeInHierarchy)
                {
                    return g;
                }
            }
            return null;
        }

        /// Calls the method, public or private, on each of this object's scripts that has it.
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                received |= c is MonoBehaviour script && Engine.Call(script, methodName, out _);
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal GameObject Copy(Dictionary<object, object> map)
        {
            var copy = (GameObject)MemberwiseClone();
            map[this] = copy;
            copy.components = new List<Component>();
            foreach (Component c in components)
            {
                Component cc = c.CopyTo(copy);
                map[c] = cc;
                copy.components.Add(cc);
            }
            copy.rectTransform = (RectTransform)map[rectTransform];
            foreach (RectTransform child in rectTransform.children)
            {
                RectTransform childCopy = child.gameObject.Copy(map).rectTransform;
                childCopy.parent = copy.rectTransform;
                copy.rectTransform.children.Add(childCopy);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component =>
            gameObject.GetComponentInChildren<T>(includeInactive);

        internal virtual Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// A game script: Awake once when first active, OnEnable each time it becomes active, Start
    /// before its first Update, Update each frame while active and enabled.
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            Engine.Call(this, methodName, out object routine);
            return Engine.Run(this, (IEnumerator)routine, methodName);
        }

        /// With nothing running under that name it does nothing.
        public void StopCoroutine(string methodName)
        {
            routines.RemoveAll(r => r.name == methodName);
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awoken = false;
            copy.started = false;
            copy.routines = new List<Coroutine>();
            return copy;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal string name;
        internal double resumeAt;
        internal int frame;
    }

    /// Counts game time.
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
