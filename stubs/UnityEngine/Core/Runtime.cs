// Stand-in for the UnityEngine player loop: messages, coroutines, deferred Destroy, scenes (engine not available here).
// Also the host-facing EngineHost that a console host or a test drives frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal double m_WaitUntilTime;
        internal bool m_Done;
        internal bool m_Stopped;
        internal List<Coroutine> m_Waiters;

        internal Coroutine() { }

        internal bool Finished => m_Done || m_Stopped;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // What the host (console start or tests) uses to drive the engine stand-in.
    public static class EngineHost
    {
        // Exceptions thrown by messages and coroutines (they are also written to stderr, and the frame goes on).
        public static List<Exception> Errors { get; } = new List<Exception>();

        // Set by Application.Quit().
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => Runtime.s_Scenes[name] = build;

        // Same as SceneManager.LoadScene: inside a frame it happens at the end of the frame; outside a frame at once.
        public static void LoadScene(string name) => SceneManager.LoadScene(name);

        // Runs one frame of 1/60 s.
        public static void Step() => Runtime.Step();

        // Creates objects with Awake/OnEnable held back until build returns (as the engine's deserializer does).
        public static void Build(Action build) => Runtime.Build(build);

        // Destroys every GameObject (DontDestroyOnLoad ones too) without messages, clears scenes, time, coroutines and errors.
        public static void Reset() => Runtime.Reset();

        // Root GameObjects in hierarchy (creation) order.
        public static IReadOnlyList<GameObject> Roots => Runtime.s_Roots.FindAll(g => !g.m_Destroyed);

        // True while some coroutine waits on a WaitForSeconds.
        public static bool HasTimedWaits
        {
            get
            {
                foreach (Coroutine co in Runtime.s_Coroutines)
                    if (!co.Finished && co.m_Wait is WaitForSeconds) return true;
                return false;
            }
        }

        public static void Seed(int seed) => Random.Seed(seed);
    }

    internal static class Runtime
    {
        internal const float FrameTime = 1f / 60f;

        internal static readonly LinkedList<Object> s_Live = new LinkedList<Object>();
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static List<Behaviour> s_PendingAwake = new List<Behaviour>();
        internal static List<Object> s_Built = new List<Object>();
        internal static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();
        internal static string s_PendingLoad;
        internal static int s_BuildDepth;
        internal static bool s_InFrame;

        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static int s_FrameCount;
        internal static float s_TimeScale = 1f;

        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        // ---- registry ----

        internal static void RegisterLive(Object o)
        {
            o.m_LiveNode = s_Live.AddLast(o);
            if (s_BuildDepth > 0) s_Built.Add(o);
        }

        internal static void UnregisterLive(Object o)
        {
            if (o.m_LiveNode != null && o.m_LiveNode.List == s_Live) s_Live.Remove(o.m_LiveNode);
            o.m_LiveNode = null;
        }

        // ---- errors ----

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            EngineHost.Errors.Add(e);
            Console.Error.WriteLine(e.ToString());
        }

        // ---- components and messages ----

        internal static Component CreateComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (go.transform is RectTransform existing) return existing;
                var rt = new RectTransform();
                ReplaceTransform(go, rt);
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is Behaviour b)
            {
                s_Behaviours.Add(b);
                if (s_BuildDepth > 0)
                {
                    b.m_Pending = true;
                    s_PendingAwake.Add(b);
                }
            }
            return c;
        }

        private static void ReplaceTransform(GameObject go, Transform nt)
        {
            Transform old = go.transform;
            nt.m_GameObject = go;
            nt.m_LocalPosition = old.m_LocalPosition;
            nt.m_LocalScale = old.m_LocalScale;
            nt.m_Parent = old.m_Parent;
            nt.m_Children = old.m_Children;
            foreach (Transform child in nt.m_Children) child.m_Parent = nt;
            if ((object)old.m_Parent != null)
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
            go.m_Components[0] = nt;
            old.m_Destroyed = true;
            UnregisterLive(old);
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (s_Messages.TryGetValue((type, name), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (found != null && !found.IsGenericMethodDefinition) break;
                found = null;
            }
            s_Messages[(type, name)] = found;
            return found;
        }

        internal static void SendMessage(Behaviour b, string name)
        {
            MethodInfo m = FindMessage(b.GetType(), name);
            if (m == null) return;
            object result;
            try
            {
                result = m.Invoke(b, null);
            }
            catch (Exception e)
            {
                Report(e);
                return;
            }
            if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activity and `enabled`.
        internal static void SyncBehaviour(Behaviour b)
        {
            if (b.m_Destroyed || b.m_Pending || (object)b.m_GameObject == null) return;
            if (!b.m_Awoken)
            {
                if (!b.m_GameObject.activeInHierarchy) return;
                b.m_Awoken = true;
                SendMessage(b, "Awake");
                if (b.m_Destroyed) return;
            }
            bool want = b.m_Enabled && b.m_GameObject.activeInHierarchy && !b.m_GameObject.m_Destroyed;
            if (want && !b.m_EnabledState)
            {
                b.m_EnabledState = true;
                SendMessage(b, "OnEnable");
            }
            else if (!want && b.m_EnabledState)
            {
                b.m_EnabledState = false;
                SendMessage(b, "OnDisable");
            }
        }

        // After an activation change of go: messages through its subtree in hierarchy order; coroutines of
        // objects no longer active stop.
        internal static void SyncTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b) SyncBehaviour(b);
            if (!go.activeInHierarchy) StopCoroutinesOf(go);
            foreach (Transform child in go.transform.m_Children.ToArray())
                SyncTree(child.m_GameObject);
        }

        internal static void Reparent(Transform t, Transform parent)
        {
            GameObject go = t.m_GameObject;
            if ((object)t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(go);
            t.m_Parent = parent;
            if ((object)parent != null) parent.m_Children.Add(t);
            else s_Roots.Add(go);
        }

        // ---- build (deferred Awake) ----

        internal static void BeginBuild() => s_BuildDepth++;

        internal static void EndBuild()
        {
            if (--s_BuildDepth > 0) return;
            // Objects made while building stand for loaded scene/asset data: their serialized fields are filled in
            // as the deserializer leaves them, before Awake.
            List<Object> built = s_Built;
            s_Built = new List<Object>();
            foreach (Object o in built)
                if (!o.m_Destroyed && (o is MonoBehaviour || o is ScriptableObject)) Cloner.Normalize(o);
            List<Behaviour> pending = s_PendingAwake;
            s_PendingAwake = new List<Behaviour>();
            var set = new HashSet<Behaviour>(pending);
            foreach (Behaviour b in pending) b.m_Pending = false;
            foreach (GameObject root in s_Roots.ToArray()) SyncPending(root, set);
        }

        private static void SyncPending(GameObject go, HashSet<Behaviour> set)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b && set.Contains(b)) SyncBehaviour(b);
            foreach (Transform child in go.transform.m_Children.ToArray())
                SyncPending(child.m_GameObject, set);
        }

        internal static void Build(Action build)
        {
            BeginBuild();
            try
            {
                build();
            }
            finally
            {
                EndBuild();
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed || obj.m_DestroyPending) return;
            obj.m_DestroyPending = true;
            s_PendingDestroy.Add(obj);
        }

        internal static void FlushDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] list = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.Finished);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            switch (o)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                // Destroying a Transform here destroys its whole GameObject, while Unity refuses
                // to destroy a Transform and logs an error instead.
                case Transform t:
                    DestroyGameObject(t.m_GameObject);
                    break;
                case Component c:
                    if (c is Behaviour b)
                    {
                        if (c is MonoBehaviour mb) StopCoroutinesOf(mb);
                        if (b.m_EnabledState) { b.m_EnabledState = false; SendMessage(b, "OnDisable"); }
                        if (b.m_Awoken) SendMessage(b, "OnDestroy");
                    }
                    c.m_GameObject?.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    UnregisterLive(c);
                    break;
                default:
                    o.m_Destroyed = true;
                    UnregisterLive(o);
                    break;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            if (root.m_Destroyed) return;
            var all = new List<GameObject>();
            CollectTree(root, all);
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Behaviour b && b.m_EnabledState && !b.m_Destroyed)
                    {
                        b.m_EnabledState = false;
                        SendMessage(b, "OnDisable");
                    }
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) SendMessage(b, "OnDestroy");
            Transform rt = root.transform;
            if ((object)rt.m_Parent != null) rt.m_Parent.m_Children.Remove(rt);
            else s_Roots.Remove(root);
            foreach (GameObject go in all)
            {
                StopCoroutinesOf(go);
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    UnregisterLive(c);
                }
                go.m_Destroyed = true;
                UnregisterLive(go);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.m_Children) CollectTree(child.m_GameObject, all);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine };
            co.m_Stack.Add(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            StopCoroutines(co => ReferenceEquals(co.m_Owner, owner) && ReferenceEquals(co.m_Root, routine));
        }

        private static void StopCoroutinesOf(GameObject go) => StopCoroutines(co => ReferenceEquals(co.m_Owner.m_GameObject, go));

        private static void StopCoroutinesOf(MonoBehaviour mb) => StopCoroutines(co => ReferenceEquals(co.m_Owner, mb));

        private static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_Coroutines)
                if (!co.Finished && which(co)) co.m_Stopped = true;
        }

        // Runs the coroutine until it waits for something that is not yet the case.
        private static void Advance(Coroutine co)
        {
            co.m_Wait = null;
            while (true)
            {
                if (co.Finished) return;
                IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.m_Stopped = true;
                    return;
                }
                if (co.Finished) return;
                if (!more)
                {
                    co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                    if (co.m_Stack.Count == 0)
                    {
                        Complete(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.m_WaitFrame = s_FrameCount;
                switch (y)
                {
                    case IEnumerator nested:
                        co.m_Stack.Add(nested);
                        continue;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        co.m_Wait = other;
                        (other.m_Waiters ??= new List<Coroutine>()).Add(co);
                        return;
                    case WaitForSeconds w:
                        co.m_Wait = w;
                        co.m_WaitUntilTime = s_Time + w.m_Seconds;
                        return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        co.m_Wait = op;
                        return;
                    default:
                        co.m_Wait = null;
                        return;
                }
            }
        }

        private static void Complete(Coroutine co)
        {
            co.m_Done = true;
            if (co.m_Waiters == null) return;
            List<Coroutine> waiters = co.m_Waiters;
            co.m_Waiters = null;
            foreach (Coroutine w in waiters)
                if (!w.Finished && ReferenceEquals(w.m_Wait, co)) Advance(w);
        }

        private static void ResumeCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.Finished) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Stopped = true; continue; }
                // Whatever it waits for, a coroutine resumes at the earliest in the frame after it yielded.
                if (s_FrameCount <= co.m_WaitFrame) continue;
                bool ready;
                switch (co.m_Wait)
                {
                    case null: ready = true; break;
                    case WaitForSeconds _: ready = s_Time >= co.m_WaitUntilTime - 1e-7; break;
                    case AsyncOperation op: ready = op.isDone; break;
                    default: ready = false; break;
                }
                if (ready) Advance(co);
            }
        }

        // ---- frame ----

        internal static void Step()
        {
            s_InFrame = true;
            try
            {
                s_FrameCount++;
                // Each frame adds a fixed 1/60 s scaled by timeScale, and unscaled time a fixed
                // 1/60 s, while Unity takes these from the real time between frames.
                s_Time += FrameTime * s_TimeScale;
                s_UnscaledTime += FrameTime;

                Behaviour[] snapshot = s_Behaviours.ToArray();
                foreach (Behaviour b in snapshot)
                {
                    if (b.m_Started || !b.m_EnabledState || b.m_Destroyed) continue;
                    b.m_Started = true;
                    SendMessage(b, "Start");
                }
                // Only Start and Update are sent each frame here, followed by coroutine
                // resumption, while Unity also sends FixedUpdate and LateUpdate in its frame.
                foreach (Behaviour b in snapshot)
                {
                    if (!b.m_Started || !b.m_EnabledState || b.m_Destroyed) continue;
                    SendMessage(b, "Update");
                }
                ResumeCoroutines();
            }
            finally
            {
                s_InFrame = false;
            }
            FlushDestroys();
            string load = s_PendingLoad;
            s_PendingLoad = null;
            if (load != null) LoadSceneNow(load);
            foreach (AsyncOperation op in s_PendingOps.ToArray())
            {
                if (!op.allowSceneActivation) continue;
                s_PendingOps.Remove(op);
                LoadSceneNow(op.m_Scene);
                op.m_Done = true;
            }
        }

        // ---- scenes ----

        internal static void LoadScene(string name)
        {
            if (s_InFrame) s_PendingLoad = name;
            else LoadSceneNow(name);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { m_Scene = name };
            s_PendingOps.Add(op);
            return op;
        }

        internal static void LoadSceneNow(string name)
        {
            if (!s_Scenes.TryGetValue(name, out Action build))
            {
                Report(new InvalidOperationException("Scene '" + name + "' couldn't be loaded because it has not been registered."));
                return;
            }
            FlushDestroys();
            foreach (GameObject root in s_Roots.ToArray())
                if (!root.m_DontDestroyOnLoad) DestroyNow(root);
            FlushDestroys();
            try
            {
                Build(build);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        // ---- reset ----

        internal static void Reset()
        {
            foreach (Object o in s_Live)
            {
                if (o is GameObject || o is Component)
                {
                    o.m_Destroyed = true;
                    if (o is Behaviour b) b.m_EnabledState = false;
                }
                o.m_LiveNode = null;
            }
            s_Live.Clear();
            foreach (Coroutine co in s_Coroutines) co.m_Stopped = true;
            s_Coroutines.Clear();
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
            s_PendingAwake = new List<Behaviour>();
            s_Built = new List<Object>();
            s_PendingOps.Clear();
            s_PendingLoad = null;
            s_Scenes.Clear();
            s_BuildDepth = 0;
            s_InFrame = false;
            s_Time = 0;
            s_UnscaledTime = 0;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            Resources.ClearCache();
            EngineHost.Errors.Clear();
            EngineHost.QuitRequested = false;
        }
    }
}
