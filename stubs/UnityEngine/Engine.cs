// Plain stand-in for the Unity engine: the player loop that a host drives one frame at a time.
// Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static bool building;
        static int frameCount;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// One frame: pending Starts, Updates, coroutines, animations, then what was destroyed goes.
        public static void Frame(float deltaTime, params Touch[] touches)
        {
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            frameCount++;
            Input.touches = touches;
            List<MonoBehaviour> pending;
            while ((pending = Scripts().Where(s => !s.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour s in pending)
                {
                    s.started = true;
                    // Unity runs a Start declared as IEnumerator as a coroutine. Here the returned
                    // enumerator is dropped, so none of that Start's body runs.
                    Call(s, "Start", out _);
                }
            }
            foreach (MonoBehaviour s in Scripts().ToList())
            {
                if (Running(s))
                {
                    Call(s, "Update", out _);
                }
            }
            foreach (MonoBehaviour s in Scripts().ToList())
            {
                foreach (Coroutine r in s.routines.ToList())
                {
                    if (Running(s) && s.routines.Contains(r) && r.frame < frameCount && Time.now >= r.resumeAt)
                    {
                        Step(s, r);
                    }
                }
            }
            foreach (GameObject g in All().Where(g => g.activeInHierarchy).ToList())
            {
                g.GetComponent<Animator>()?.Advance(deltaTime);
            }
            foreach (GameObject g in destroyed.ToList())
            {
                End(g);
            }
            destroyed.Clear();
            Input.touches = new Touch[0];
        }

        /// Every object of the scene, depth-first, inactive ones too.
        public static IEnumerable<GameObject> All()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                yield return g;
                for (int i = g.rectTransform.children.Count - 1; i >= 0; i--)
                {
                    stack.Push(g.rectTransform.children[i].gameObject);
                }
            }
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.awoken && s.enabled);

        static bool Running(MonoBehaviour s) => s.started && s.enabled && s.gameObject.activeInHierarchy;

        /// Awake once, then OnEnable, for the object and its active children.
        internal static void Wake(GameObject g)
        {
            if (building)
            {
                return;
            }
            foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!s.awoken)
                {
                    s.awoken = true;
                    Call(s, "Awake", out _);
                }
                if (s.enabled)
                {
                    Call(s, "OnEnable", out _);
                }
            }
            foreach (RectTransform child in g.rectTransform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Wake(child.gameObject);
                }
            }
        }

        /// Coroutines end when their object is deactivated.
        internal static void Sleep(GameObject g)
        {
            // Unity calls OnDisable on each enabled script of an object that leaves the hierarchy.
            // This stub calls none and only drops the coroutines.
            g.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.routines.Clear());
            g.rectTransform.children.ForEach(child => Sleep(child.gameObject));
        }

        internal static void End(GameObject g)
        {
            // Unity also calls OnDestroy on a destroyed object's scripts, and this stub does not.
            Sleep(g);
            g.ended = true;
            g.rectTransform.parent?.children.Remove(g.rectTransform);
            roots.Remove(g);
        }

        /// Ends every object of the scene, builds it again, then wakes it.
        internal static void Load(Action build)
        {
            roots.ToList().ForEach(End);
            destroyed.Clear();
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            roots.Where(g => g.activeInHierarchy).ToList().ForEach(Wake);
        }

        internal static Coroutine Run(MonoBehaviour s, IEnumerator routine, string name)
        {
            var r = new Coroutine { routine = routine, name = name };
            s.routines.Add(r);
            Step(s, r);
            return r;
        }

        static void Step(MonoBehaviour s, Coroutine r)
        {
            bool more;
            try
            {
                more = r.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                s.routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            r.resumeAt = Time.now + (r.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        /// Calls a method with no parameters, public or private; an exception is logged, as the
        /// engine does, and the game goes on.
        internal static bool Call(MonoBehaviour s, string name, out object result)
        {
            result = null;
            var key = (s.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                m = methods[key] = s.GetType().GetMethod(name,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                result = m.Invoke(s, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
            return true;
        }

        /// After a copy, a script's references into the copied hierarchy point at the copies.
        internal static void Remap(MonoBehaviour s, Dictionary<object, object> map)
        {
            for (Type t = s.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(s);
                    if (value is Array array)
                    {
                        array = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array.GetValue(i) is object e && map.TryGetValue(e, out object copy))
                            {
                                array.SetValue(copy, i);
                            }
                        }
                        f.SetValue(s, array);
                    }
                    else if (value is Object o && map.TryGetValue(o, out object copy))
                    {
                        f.SetValue(s, copy);
                    }
                }
            }
        }
    }
}
