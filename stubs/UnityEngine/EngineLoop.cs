// Stand-in for Unity's player loop: runs frames on simulated time (Time), the lifecycle messages,
// coroutines (WaitForSeconds, AsyncOperation), Invoke, deferred Destroy and scene switches. One
// thread, as in Unity. The player and the tests step it with Step or Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 0.05f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        /// <summary>Runs once a frame after Update and coroutines: tweens, delays and the like.</summary>
        public static event Action<float, float> Frame;
        /// <summary>Where an exception thrown by game code goes after it is logged; the player prints it.</summary>
        public static Action<Exception> ExceptionReporter = e => Console.WriteLine(e);

        class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        internal static void Register(GameObject go)
        {
            if (!go.isAsset && !objects.Contains(go))
                objects.Add(go);
            foreach (Transform child in go.transform.children)
                Register(child.gameObject);
        }

        public static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(o => !o.destroyed).ToList();
        }

        public static IEnumerable<GameObject> Roots()
        {
            return objects.Where(o => !o.destroyed && o.transform.parent == null).ToList();
        }

        internal static int RootIndex(GameObject go)
        {
            return Roots().ToList().IndexOf(go);
        }

        public static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Debug.LogException(e);
            ExceptionReporter?.Invoke(e);
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methodCache.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null)
                    break;
            }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a message method by name; an exception is reported, not thrown. Returns what it returned.</summary>
        public static object CallMessage(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
                return null;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && name == "Start")
                    StartCoroutine(mb, routine);
                return result;
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed)
                CallMessage(mb, "OnEnable");
        }

        /// <summary>Awake and OnEnable for every component of an object that is now active.</summary>
        internal static void Activate(GameObject go)
        {
            if (go.isAsset || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
                Awaken(c);
            foreach (Transform child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
                    CallMessage(mb, "OnDisable");
            coroutines.RemoveAll(r => r.owner != null && r.owner.gameObject == go);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset)
                return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
                Activate(go);
            else if (!now && wasActive)
                Deactivate(go);
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
        {
            // Turning a component on while its object is inactive runs its Awake here, because
            // Awaken checks activity only before OnEnable, while Unity holds Awake until the
            // object becomes active. Turning one off calls OnDisable on any awoken component, even
            // on an inactive object, while Unity calls OnDisable only for a component that was
            // enabled on an active object.
            if (enabled)
                Awaken(mb);
            else if (mb.awoken)
                CallMessage(mb, "OnDisable");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (owner != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            Advance(co);
            if (!co.done)
                coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = y;
                if (y is WaitForSeconds w)
                    co.until = Time.time + w.seconds;
                return;
            }
        }

        static bool Waiting(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _:
                    return Time.time < co.until - 1e-5f;
                case AsyncOperation op:
                    return !op.isDone;
                case Coroutine other:
                    return !other.done;
                default:
                    return false;
            }
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + delay });
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                bool was = go.activeInHierarchy;
                if (was)
                    Deactivate(go);
                DestroyTree(go);
                go.transform.SetParentSilently(null);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy)
                        CallMessage(mb, "OnDisable");
                    CallMessage(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
                invokes.RemoveAll(i => i.target == c);
            }
            else
                obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken)
                    CallMessage(mb, "OnDestroy");
                c.destroyed = true;
                coroutines.RemoveAll(r => r.owner == c);
                invokes.RemoveAll(i => i.target == c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Destroys every root object not kept with DontDestroyOnLoad (a scene switch).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in Roots())
                if (!go.keepOnLoad)
                    DestroyNow(go);
        }

        // ---- frames ----

        /// <summary>
        /// The loop thread's context, as Unity's: what async code posts to it (continuations, and the
        /// exception of an async void method) runs on the next frame; an exception is reported.
        /// </summary>
        class LoopContext : SynchronizationContext
        {
            public readonly Queue<KeyValuePair<SendOrPostCallback, object>> posted = new Queue<KeyValuePair<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state)
            {
                posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }

            public void RunPosted()
            {
                for (int n = posted.Count; n > 0; n--)
                {
                    var item = posted.Dequeue();
                    try
                    {
                        item.Key(item.Value);
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
            }
        }

        static readonly LoopContext context = new LoopContext();

        /// <summary>Makes the calling thread the loop thread; Step does it too.</summary>
        public static void Enter()
        {
            if (SynchronizationContext.Current != context)
                SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Runs one frame of dt seconds of unscaled time.</summary>
        public static void Step(float dt = FrameTime)
        {
            Enter();
            context.RunPosted();
            Time.Advance(dt);
            List<MonoBehaviour> live = LiveObjects().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && mb.awoken && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    CallMessage(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in live)
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    CallMessage(mb, "Update");

            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    continue;
                }
                if (Waiting(co))
                    continue;
                Advance(co);
                if (co.done)
                    coroutines.Remove(co);
            }

            foreach (InvokeEntry entry in invokes.Where(i => i.at <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(entry);
                if (entry.target != null)
                    CallMessage(entry.target, entry.method);
            }

            try
            {
                Frame?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            }
            catch (Exception e)
            {
                Report(e);
            }

            foreach (var pair in destroyQueue.Where(p => p.Value <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(pair);
                DestroyNow(pair.Key);
            }
            SceneManagement.SceneManager.ProcessPending();
        }

        /// <summary>Runs frames until the given span of unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
                Step();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // deltaTime is not capped in this stub, unlike Unity, which limits it to
            // Time.maximumDeltaTime (a third of a second by default), so a long Step advances time
            // by its whole span.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }
}
