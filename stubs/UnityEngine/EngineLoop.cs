// Stand-in for the Unity engine's player loop (not Unity API): the host loads a scene and runs
// game time in frames of 0.02 s, each frame calling Start, FixedUpdate and Update, resuming
// coroutines and invokes, and destroying objects at its end, as Unity's player does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<Component> Components = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<double, Action>> timers = new List<KeyValuePair<double, Action>>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static long frames;
        static readonly Stopwatch clock = Stopwatch.StartNew();

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public double resumeAt;
            public readonly Coroutine handle = new Coroutine();
        }

        internal static double Now
        {
            get { return frames * (double)FrameTime; }
        }

        // Objects made inside build exist before any of them wakes; then Awake runs on every active
        // component in the order it was made, as when Unity loads a scene.
        public static void LoadScene(Action build)
        {
            loading = true;
            int first = Components.Count;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (var component in Components.Skip(first).ToList()) Wake(component);
        }

        // Marks a prefab: an object outside the scene, which wakes only in its clones.
        public static GameObject Prefab(GameObject root)
        {
            root.isAsset = true;
            return root;
        }

        // Runs game time in frames, paced to the wall clock as Unity's player is.
        public static void Run(float seconds)
        {
            long count = (long)Math.Round(seconds / FrameTime);
            var start = clock.Elapsed;
            for (long i = 1; i <= count; i++)
            {
                Frame();
                var due = start + TimeSpan.FromSeconds(i * FrameTime) - clock.Elapsed;
                if (due > TimeSpan.Zero) Thread.Sleep(due);
            }
        }

        /// <summary>
        /// Each frame runs FixedUpdate exactly once and Update once, with deltaTime fixed at 0.02;
        /// Unity's player can run FixedUpdate zero or several times in a frame and varies deltaTime
        /// with the frame rate.
        /// </summary>
        public static void Frame()
        {
            frames++;
            Time.deltaTime = FrameTime;
            Time.time = (float)Now;
            Each("FixedUpdate");
            Each("Update");
            foreach (var timer in timers.Where(t => t.Key <= Now + 1e-6).ToList())
            {
                timers.Remove(timer);
                Guard(timer.Value);
            }
            foreach (var routine in routines.ToList())
            {
                if (routines.Contains(routine) && routine.resumeAt <= Now + 1e-6) Step(routine);
            }
            Components.RemoveAll(c => c.destroyed);
        }

        // Sends a message, such as OnApplicationPause, to every active script of the scene.
        public static void Broadcast(string methodName, params object[] args)
        {
            foreach (var behaviour in Components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList())
            {
                Send(behaviour, methodName, args);
            }
        }

        public static IEnumerable<GameObject> Roots()
        {
            return Components.OfType<Transform>().Where(t => t.parent == null && !t.gameObject.isAsset && !t.destroyed).Select(t => t.gameObject);
        }

        static void Each(string message)
        {
            foreach (var behaviour in Components.OfType<Behaviour>().Where(b => Find(b.GetType(), message) != null || !b.started).ToList())
            {
                if (behaviour.destroyed || !behaviour.isActiveAndEnabled) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                Send(behaviour, message);
            }
        }

        internal static void Register(Component component)
        {
            Components.Add(component);
        }

        internal static void Added(Component component)
        {
            if (component.gameObject.activeInHierarchy) Wake(component);
        }

        static void Wake(Component component)
        {
            if (loading || component.awoken || component.destroyed || !component.gameObject.activeInHierarchy) return;
            component.awoken = true;
            if (component is Behaviour behaviour) Send(behaviour, "Awake");
            // As in Unity, each script hears OnApplicationPause(false) just after its Awake.
            if (component is MonoBehaviour script && !component.destroyed) Send(script, "OnApplicationPause", false);
            if (!component.destroyed && component.gameObject.activeInHierarchy) Guard(component.Enabled);
        }

        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
        {
            var states = new List<KeyValuePair<GameObject, bool>>();
            Collect(root.transform, states);
            return states;
        }

        static void Collect(Transform t, List<KeyValuePair<GameObject, bool>> states)
        {
            states.Add(new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.activeInHierarchy));
            foreach (var child in t.children.ToList()) Collect(child, states);
        }

        internal static void Activated(GameObject root)
        {
            ActiveChanged(ActiveStates(root).Select(s => new KeyValuePair<GameObject, bool>(s.Key, false)).ToList());
        }

        internal static void ActiveChanged(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var state in before)
            {
                bool now = state.Key.activeInHierarchy;
                if (now == state.Value) continue;
                foreach (var component in state.Key.components.ToList())
                {
                    if (!now) Guard(component.Disabled);
                    else if (!component.awoken) Wake(component);
                    else Guard(component.Enabled);
                }
            }
            if (before.Any(s => s.Value && !s.Key.activeInHierarchy)) routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            timers.Add(new KeyValuePair<double, Action>(Now + delay, () => DestroyNow(obj)));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var gameObject = obj as GameObject;
            var doomed = gameObject != null
                ? ActiveStates(gameObject).SelectMany(s => s.Key.components).ToList()
                : new List<Component> { (Component)obj };
            foreach (var component in doomed)
            {
                if (component.awoken && component is Behaviour behaviour) Send(behaviour, "OnDestroy");
                component.destroyed = true;
            }
            routines.RemoveAll(r => r.owner.destroyed);
            if (gameObject == null) return;
            foreach (var state in ActiveStates(gameObject)) state.Key.destroyed = true;
            gameObject.transform.Attach(null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var state = new Routine { owner = owner };
            state.stack.Push(routine);
            routines.Add(state);
            Step(state);
            return state.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }

        static void Step(Routine routine)
        {
            while (routine.stack.Count > 0)
            {
                IEnumerator top = routine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    routine.stack.Clear();
                    break;
                }
                if (!routines.Contains(routine)) return;
                if (!more)
                {
                    routine.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    routine.stack.Push(nested);
                    continue;
                }
                routine.resumeAt = yielded is WaitForSeconds wait ? Now + wait.seconds : Now + FrameTime;
                return;
            }
            routines.Remove(routine);
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
        {
            timers.Add(new KeyValuePair<double, Action>(Now + delay, () =>
            {
                if (!owner.destroyed) Send(owner, methodName);
            }));
        }

        // Message methods are found by name on the most derived type that declares one, private or
        // public; an exception in one is logged and the loop goes on.
        internal static object Send(Behaviour target, string methodName, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), methodName);
            if (method == null) return null;
            object[] actual = method.GetParameters().Length == 0 ? null : args;
            try
            {
                return method.Invoke(target, actual);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            var key = (type, name);
            if (messages.TryGetValue(key, out var found)) return found;
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            messages[key] = found;
            return found;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
