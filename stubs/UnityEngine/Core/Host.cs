// The engine stand-in's own host API (no Unity counterpart): it keeps the world of GameObjects and runs the
// frames that Unity's player loop would run (Start, Update, Invoke timers, coroutines, LateUpdate, deferred
// destroys and scene loads) on a simulated clock. The start program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class InvokeTimer
        {
            public readonly string MethodName;
            public float Due;
            public readonly float Repeat;

            public InvokeTimer(string methodName, float due, float repeat)
            {
                MethodName = methodName;
                Due = due;
                Repeat = repeat;
            }
        }

        /// <summary>Seconds of simulated time that one frame lasts.</summary>
        public static float FrameTime = 0.04f;

        /// <summary>Build settings: the scene path at each build index.</summary>
        public static List<string> BuildScenes = new List<string>();

        /// <summary>Exceptions thrown by game code during frames (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal const int DontDestroyScene = -1;

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        static Host()
        {
            Reset();
        }

        /// <summary>Empties the world: no objects, one empty active scene, the clock at zero.</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_Objects.ToList())
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            s_Objects.Clear();
            s_Destroys.Clear();
            Errors.Clear();
            Time.time = 0f;
            Time.realtimeSinceStartup = 0f;
            Time.deltaTime = FrameTime;
            Time.frameCount = 0;
            SceneManager.ResetScenes();
            Resources.ClearCache();
            EventSystems.EventSystem.ResetStandIn();
            Input.Reset();
            Microphone.Reset();
            Physics.Reset();
            Screen.orientation = ScreenOrientation.Portrait;
        }

        // ---- Frames ----

        public static void Step()
        {
            Step(1);
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void StepSeconds(float seconds)
        {
            Step(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4)));
        }

        private static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly FrameTime of simulated time, whereas Unity's deltaTime is
            // the measured length of the previous frame.
            Time.deltaTime = FrameTime;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += FrameTime;

            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Call(b, "Start");
                }
            }
            Physics.Simulate(Time.deltaTime);
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed)
                {
                    // FixedUpdate runs exactly once per frame, just before Update, while Unity
                    // runs it at its fixed timestep, so zero or more times in a frame.
                    Call(b, "FixedUpdate");
                    Call(b, "Update");
                }
            }
            RunInvokes();
            RunCoroutines();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed)
                {
                    Call(b, "LateUpdate");
                }
            }
            EndOfFrame();
        }

        private static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in s_Destroys.ToList())
            {
                if (d.Value <= Time.time)
                {
                    s_Destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            SceneManager.ProcessPending();
            Input.NextFrame();
        }

        private static void RunInvokes()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                foreach (InvokeTimer t in b.m_Invokes.ToList())
                {
                    if (b.m_Destroyed || !b.m_Invokes.Contains(t) || t.Due > Time.time + 1e-5f)
                    {
                        continue;
                    }
                    if (t.Repeat > 0f)
                    {
                        t.Due += t.Repeat;
                    }
                    else
                    {
                        b.m_Invokes.Remove(t);
                    }
                    if (!Deliver(b, t.MethodName, null))
                    {
                        Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + t.MethodName + " couldn't be called.");
                    }
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                foreach (Coroutine c in b.m_Coroutines.ToList())
                {
                    if (!c.Done && Ready(c))
                    {
                        Advance(c);
                    }
                }
            }
        }

        private static bool Ready(Coroutine c)
        {
            if (c.Waiting is Coroutine)
            {
                return ((Coroutine)c.Waiting).Done;
            }
            if (c.ResumeAt > 0f)
            {
                return Time.time >= c.ResumeAt - 1e-5f;
            }
            return true;
        }

        /// <summary>Runs a coroutine until its next yield.</summary>
        internal static void Advance(Coroutine c)
        {
            c.Waiting = null;
            c.ResumeAt = 0f;
            while (c.Stack.Count > 0 && !c.Done)
            {
                IEnumerator top = c.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    c.Stop();
                    return;
                }
                if (!more)
                {
                    c.Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (top is CustomYieldInstruction)
                {
                    return;
                }
                if (y is IEnumerator)
                {
                    c.Stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds)
                {
                    c.ResumeAt = Time.time + ((WaitForSeconds)y).Seconds;
                }
                else if (y is Coroutine)
                {
                    c.Waiting = y;
                }
                // Any other yielded value, such as null or an AsyncOperation, resumes the
                // coroutine on the next frame here, while Unity waits for an AsyncOperation to
                // finish before resuming.
                return;
            }
            c.Stop();
        }

        // ---- World ----

        internal static void Register(GameObject g)
        {
            g.m_Scene = SceneManager.SceneForNewObjects;
            s_Objects.Add(g);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return s_Objects.Where(g => !g.m_Destroyed && !g.m_IsAsset).ToList();
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in s_Objects.ToList())
            {
                if (g.m_Destroyed || g.m_IsAsset || !g.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in g.m_Components)
                {
                    if (c is MonoBehaviour)
                    {
                        list.Add((MonoBehaviour)c);
                    }
                }
            }
            return list;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject g in LiveObjects())
            {
                if (!includeInactive && !g.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(g))
                {
                    yield return g;
                }
                foreach (Component c in g.m_Components.ToList())
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>The object and its descendants, depth first (active ones only unless asked).</summary>
        internal static IEnumerable<GameObject> Subtree(GameObject root, bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(root, includeInactive, list);
            return list;
        }

        private static void Collect(GameObject g, bool includeInactive, List<GameObject> list)
        {
            if (!includeInactive && !g.activeInHierarchy)
            {
                return;
            }
            list.Add(g);
            foreach (Transform child in g.transform.m_Children.ToList())
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        internal static bool PathMatches(GameObject g, string path, bool rooted)
        {
            string[] parts = path.Split('/');
            Transform t = g.transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return !rooted || t == null;
        }

        // ---- Lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && c.gameObject.activeInHierarchy && !c.gameObject.m_IsAsset)
            {
                Wake(b);
            }
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                Call(b, "OnEnable");
            }
        }

        /// <summary>Applies a change that may activate or deactivate objects, with their messages.</summary>
        internal static void ChangeActive(GameObject g, Action change)
        {
            List<GameObject> before = Subtree(g, true).Where(o => o.activeInHierarchy).ToList();
            change();
            if (g.m_IsAsset)
            {
                return;
            }
            foreach (GameObject o in Subtree(g, true))
            {
                bool was = before.Contains(o);
                bool now = o.activeInHierarchy;
                if (was == now)
                {
                    continue;
                }
                foreach (Component c in o.m_Components.ToList())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b.m_Destroyed)
                    {
                        continue;
                    }
                    if (now)
                    {
                        Wake(b);
                    }
                    else
                    {
                        b.StopAllCoroutines();
                        if (b.enabled && b.m_Awoken)
                        {
                            Call(b, "OnDisable");
                        }
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour m = b as MonoBehaviour;
            if (m == null || b.gameObject == null || !b.gameObject.activeInHierarchy || b.gameObject.m_IsAsset)
            {
                return;
            }
            if (b.enabled)
            {
                Wake(m);
            }
            else
            {
                Call(m, "OnDisable");
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            GameObject g = obj as GameObject;
            if (g != null)
            {
                foreach (Transform child in g.transform.m_Children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                bool active = g.activeInHierarchy;
                foreach (Component c in g.m_Components.ToList())
                {
                    DestroyComponent(c, active);
                }
                g.transform.DetachFromParent();
                g.m_Destroyed = true;
                s_Objects.Remove(g);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    // Destroying a Transform is ignored silently here, while Unity also refuses
                    // but logs an error telling the caller to destroy the GameObject instead.
                    return;
                }
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.m_Components.Remove(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c, bool active)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !b.m_Destroyed)
            {
                b.StopAllCoroutines();
                b.CancelInvoke();
                if (active && b.enabled && b.m_Awoken)
                {
                    Call(b, "OnDisable");
                }
                if (b.m_Awoken)
                {
                    Call(b, "OnDestroy");
                }
            }
            c.m_Destroyed = true;
        }

        // ---- Messages ----

        private static MethodInfo FindMethod(Type type, string name, object arg, bool anyArity)
        {
            string key = type.FullName + ":" + name + ":" + (arg == null ? "-" : arg.GetType().FullName);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (arg == null ? anyArity : ps[0].ParameterType.IsInstanceOfType(arg))))
                    {
                        if (found == null || (ps.Length == 1 && arg != null))
                        {
                            found = m;
                        }
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        private static object Invoke(MethodInfo m, object target, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? new object[0] : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Calls a lifecycle message on a behaviour if it defines it.</summary>
        internal static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, null, false);
            if (m != null)
            {
                object r = Invoke(m, b, null);
                // Any lifecycle message that returns an IEnumerator is started as a coroutine
                // here, including Awake, which Unity does not run as a coroutine.
                if (r is IEnumerator && b.gameObject.activeInHierarchy)
                {
                    b.StartCoroutine((IEnumerator)r);
                }
            }
        }

        internal static bool Deliver(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), name, value, true);
            if (m == null)
            {
                return false;
            }
            object r = Invoke(m, b, value);
            if (r is IEnumerator && b.gameObject.activeInHierarchy)
            {
                b.StartCoroutine((IEnumerator)r);
            }
            return true;
        }

        /// <summary>SendMessage: calls the method on every MonoBehaviour of an active object.</summary>
        internal static bool Deliver(GameObject g, string name, object value)
        {
            if (g == null || !g.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in g.m_Components.ToList())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.m_Destroyed)
                {
                    received |= Deliver(b, name, value);
                }
            }
            return received;
        }

        internal static IEnumerator CallRoutine(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), name, value, true);
            return m == null ? null : Invoke(m, b, value) as IEnumerator;
        }

        // ---- Host input ----

        /// <summary>A tap on an object: OnMouseDown, then OnMouseUp and OnMouseUpAsButton.</summary>
        public static void Click(GameObject g)
        {
            // The messages go to every MonoBehaviour on the object, with or without a Collider,
            // whereas Unity sends them only to objects whose Collider is under the pointer.
            Deliver(g, "OnMouseDown", null);
            Deliver(g, "OnMouseUp", null);
            Deliver(g, "OnMouseUpAsButton", null);
        }

        /// <summary>The application goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                Deliver(b, "OnApplicationPause", paused);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is ScriptableObject)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (parent != null)
            {
                clone.transform.SetParent(parent, worldPositionStays);
            }
            foreach (Object o in map.Values)
            {
                if (o is GameObject)
                {
                    ((GameObject)o).m_IsAsset = false;
                }
            }
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                clone.transform.rotation = rotation.Value;
            }
            foreach (GameObject g in Subtree(clone, false))
            {
                foreach (Component c in g.m_Components.ToList())
                {
                    ComponentAdded(c);
                }
            }
            return original is Component ? map[original] : clone;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_IsAsset = true;
            map[source] = copy;
            copy.tag = source.tag;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            Transform st = source.transform;
            Transform ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            CopyFields(st, ct, map);
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.m_Components.Add(cc);
                if (c is Behaviour)
                {
                    typeof(Behaviour).GetField("m_Enabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cc, ((Behaviour)c).enabled);
                }
                map[c] = cc;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(ct, false);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
                childCopy.transform.localScale = child.localScale;
            }
            return copy;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField]) of one object to another.</summary>
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is ICloneable && !(value is string) && !(value is Array))
            {
                return ((ICloneable)value).Clone();
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            // Any other value, including an instance of a plain serializable class, is shared with
            // the original here, whereas Unity's Instantiate gives the clone its own deep copy of
            // such fields.
            return value;
        }
    }
}
