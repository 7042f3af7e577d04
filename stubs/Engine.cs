// Stand-in for the Unity engine (not the real thing): the host's part. It keeps one world in
// static state, runs the frame loop (Start, FixedUpdate, Update, Invoke, coroutines, tweens,
// delayed Destroy), copies objects for Instantiate, and serves registered resources and scenes.
// There is no physics step and no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        const double Epsilon = 1e-6;

        /// <summary>Seconds of game time in one frame (before Time.timeScale).</summary>
        public static float FrameTime = 0.02f;

        /// <summary>Exceptions thrown by the game's messages: logged and kept, as Unity logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static double now;
        internal static int frameCount;
        static bool inFrame;
        static string pendingScene;
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

        /// <summary>Every live object of the scene, active or not, parents before children.</summary>
        public static IEnumerable<GameObject> AllObjects
        {
            get
            {
                List<GameObject> list = new List<GameObject>();
                foreach (Transform t in roots.ToArray())
                {
                    Collect(t.gameObject, list);
                }
                return list;
            }
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            if (go.destroyed)
            {
                return;
            }
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, list);
            }
        }

        #region host calls

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Makes an object that is a prefab: outside the scene, never awake.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            roots.Remove(go.transform);
            go.isAsset = true;
            return go;
        }

        public static void RegisterResource(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null && !go.isAsset)
            {
                roots.Remove(go.transform);
                go.isAsset = true;
            }
            resources[path] = asset;
        }

        internal static Object LoadResource(string path)
        {
            Object found;
            return resources.TryGetValue(path, out found) ? found : null;
        }

        internal static void LoadScene(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
                return;
            }
            foreach (Transform t in roots.ToArray())
            {
                DestroyNow(t.gameObject, true);
            }
            build();
        }

        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
            Frame();
            keys.Remove(key);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        public static void Seconds(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        /// <summary>Clears the world, the clock, the registered resources and scenes.</summary>
        public static void Reset()
        {
            foreach (Transform t in roots.ToArray())
            {
                MarkDestroyed(t.gameObject);
            }
            foreach (Object o in resources.Values)
            {
                if (o is GameObject)
                {
                    MarkDestroyed((GameObject)o);
                }
                else
                {
                    o.destroyed = true;
                }
            }
            roots.Clear();
            invokes.Clear();
            routines.Clear();
            destroys.Clear();
            resources.Clear();
            scenes.Clear();
            keys.Clear();
            Errors.Clear();
            pendingScene = null;
            inFrame = false;
            now = 0;
            frameCount = 0;
            Time.timeScale = 1;
            Application.lastOpenedURL = null;
            DG.Tweening.DOTween.KillAll();
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        #endregion

        #region frame loop

        public static void Frame()
        {
            inFrame = true;
            float dt = Time.deltaTime;
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour)
                        {
                            all.Add((MonoBehaviour)c);
                        }
                    }
                }
            }
            foreach (MonoBehaviour b in all)
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    IEnumerator routine = Call(b, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartRoutine(b, routine);
                    }
                }
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame here, whenever timeScale is above zero.
                // Unity instead runs it zero or more times in a frame, once for each fixed step
                // that the elapsed time holds.
                RunMessage(all, "FixedUpdate");
            }
            RunMessage(all, "Update");
            RunInvokes();
            RunRoutines(false);
            DG.Tweening.DOTween.Tick(dt);
            RunRoutines(true);
            RunDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                inFrame = false;
                LoadScene(scene);
            }
            now += dt;
            frameCount++;
            inFrame = false;
        }

        static void RunMessage(List<MonoBehaviour> all, string message)
        {
            foreach (MonoBehaviour b in all)
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    Call(b, message);
                }
            }
        }

        static void RunInvokes()
        {
            List<PendingInvoke> due = invokes.FindAll(i => i.due <= now + Epsilon);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (PendingInvoke i in due)
            {
                // A CancelInvoke run by an earlier call takes it out of the list.
                if (invokes.Remove(i) && !i.owner.destroyed)
                {
                    Call(i.owner, i.method);
                }
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                else if (endOfFrame ? c.endOfFrame : !c.endOfFrame && c.stepFrame < frameCount && c.waitUntil <= now + Epsilon)
                {
                    Step(c);
                }
            }
            routines.RemoveAll(c => c.done);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            // Outside a frame the next frame to run counts as the following one.
            c.stepFrame = inFrame ? frameCount : frameCount - 1;
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame && inFrame;
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.waitUntil = wait != null ? now + wait.seconds : now;
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, double>> due = destroys.FindAll(d => d.Value <= now + Epsilon);
            destroys.RemoveAll(d => d.Value <= now + Epsilon);
            foreach (KeyValuePair<Object, double> d in due)
            {
                DestroyNow(d.Key, false);
            }
        }

        #endregion

        #region messages

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (!methodCache.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                methodCache[key] = found;
            }
            return found;
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.ToString());
        }

        static object Invoke(Component target, MethodInfo m, object[] args)
        {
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

        /// <summary>Calls a method of that name that takes no argument, private ones too.</summary>
        internal static object Call(Component target, string name)
        {
            if (!(target is MonoBehaviour))
            {
                return null;
            }
            foreach (MethodInfo m in Methods(target.GetType(), name))
            {
                if (m.GetParameters().Length == 0)
                {
                    return Invoke(target, m, null);
                }
            }
            return null;
        }

        // Calls the method on every behaviour of the object: with the value, with none when the
        // method takes none, or with the parameter's default when no value was given.
        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.destroyed)
                    {
                        continue;
                    }
                    MethodInfo[] ms = Methods(c.GetType(), name);
                    if (ms.Length == 0)
                    {
                        continue;
                    }
                    MethodInfo m = ms[0];
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = null;
                    if (ps.Length == 1)
                    {
                        if (hasValue)
                        {
                            args = new object[] { value };
                        }
                        else if (ps[0].HasDefaultValue)
                        {
                            args = new object[] { ps[0].DefaultValue };
                        }
                        else
                        {
                            args = new object[] { ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
                        }
                    }
                    received = true;
                    Invoke(c, m, args);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        // Awake, then OnEnable when enabled, for a component whose object is active.
        internal static void Wake(Component c)
        {
            c.awoken = true;
            Call(c, "Awake");
            Behaviour b = c as Behaviour;
            if (b != null && b.enabledFlag && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                Call(c, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool active = go.activeInHierarchy;
            if (was == active)
            {
                return;
            }
            if (active)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed)
                {
                    continue;
                }
                if (!c.awoken)
                {
                    Wake(c);
                }
                else if (c is Behaviour && ((Behaviour)c).enabledFlag)
                {
                    Call(c, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        // OnDisable for the object that went inactive and for its children that were active.
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken && !c.destroyed && c is Behaviour && ((Behaviour)c).enabledFlag)
                {
                    Call(c, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeFlag)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        #endregion

        #region destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            // Outside a frame, an undelayed Destroy takes effect at once. Inside a frame, it waits
            // for RunDestroys at the end of that frame. Unity's Destroy always waits until after
            // the current Update loop.
            if (!inFrame && delay <= 0)
            {
                DestroyNow(obj, false);
                return;
            }
            destroys.Add(new KeyValuePair<Object, double>(obj, now + delay));
        }

        internal static void DestroyNow(Object obj, bool immediate)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go == null && comp is Transform)
            {
                go = comp.gameObject;
            }
            if (go != null)
            {
                bool active = go.activeInHierarchy;
                DestroyTree(go, active);
                Transform t = go.transform;
                if (t.parentT != null)
                {
                    t.parentT.children.Remove(t);
                }
                else
                {
                    roots.Remove(t);
                }
            }
            else if (comp != null)
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c, active);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject, active && child.gameObject.activeFlag);
            }
            go.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c.awoken && active && c is Behaviour && ((Behaviour)c).enabledFlag)
            {
                Call(c, "OnDisable");
            }
            if (c.awoken)
            {
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
            invokes.RemoveAll(i => i.owner == (object)c);
        }

        #endregion

        #region instantiate

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = go ?? comp.gameObject;
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform))
                {
                    Component to = (Component)pair.Value;
                    CopyFields(from, to, map);
                    if (from is Behaviour)
                    {
                        ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
                    }
                    to.OnCopied(from);
                }
            }
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            else
            {
                t.localPos = source.transform.position;
                t.localAngle = source.transform.rotation.angle;
                t.localScl = source.transform.lossyScale;
                roots.Add(t);
            }
            Activate(copy);
            return go != null ? (Object)copy : (Object)map[comp];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            roots.Remove(copy.transform);
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPos = source.transform.localPos;
            copy.transform.localAngle = source.transform.localAngle;
            copy.transform.localScl = source.transform.localScl;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.destroyed)
                {
                    continue;
                }
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        // Copies what Unity serializes: public fields and [SerializeField] ones; references into
        // the copied hierarchy point to the copy.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false);
                    if (serialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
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
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            // Any other value keeps its reference, so an instance of a [Serializable] class held
            // in a copied field is shared by the original and the copy. Unity's Instantiate gives
            // the copy its own instance. A public field of a type Unity does not serialize, such
            // as a Dictionary, is copied here too, whereas Unity leaves it as the new instance's
            // own initializer set it.
            return value;
        }

        #endregion
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal bool endOfFrame;
        internal int stepFrame;
        internal double waitUntil;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
