// Stand-in for Unity's engine loop: scenes, frames, messages, coroutines and the main thread's
// SynchronizationContext. The host (the start program, or a test) registers the scenes and runs
// the frames; the engine itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float next;
            public float rate;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public int resumeFrame;
            public float resumeTime;
            public object waitFor;
            public bool done;

            public IEnumerator Root { get { return stack.Count == 0 ? null : stack.ToArray()[stack.Count - 1]; } }
        }

        /// <summary>
        /// Only Post is queued for the next frame. A Send on this context falls to the base
        /// SynchronizationContext and runs the callback at once on the calling thread. Unity's
        /// context, called from another thread, instead blocks until the main thread has run it.
        /// </summary>
        class MainThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> posted = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback callback, object state)
            {
                posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(callback, state));
            }

            public void RunPosted()
            {
                int count = posted.Count;
                KeyValuePair<SendOrPostCallback, object> item;
                for (int i = 0; i < count && posted.TryDequeue(out item); i++)
                    Guard(() => item.Key(item.Value));
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static MainThreadContext context = new MainThreadContext();
        static string pendingScene;
        static AsyncOperation pendingOperation;

        public static int frameCount;
        public static bool quitRequested;
        public static readonly HashSet<string> heldKeys = new HashSet<string>();

        /// <summary>Registers a scene by name; its index is the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!sceneBuilders.ContainsKey(name)) sceneNames.Add(name);
            sceneBuilders[name] = build;
        }

        /// <summary>Clears every object, routine and clock, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            toDestroy.Clear();
            heldKeys.Clear();
            pendingScene = null;
            frameCount = 0;
            Time.time = 0;
            Time.timeScale = 1;
            quitRequested = false;
            // Callbacks posted to the old context are left behind with its objects.
            context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Destroys the scene's objects but those kept on load, then builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            foreach (GameObject go in objects.Where(o => !o.keptOnLoad).ToList())
                DestroyNow(go);
            Application.loadedLevel = sceneNames.IndexOf(name);
            Application.loadedLevelName = name;
            sceneBuilders[name]();
        }

        internal static void RequestLoad(string name, AsyncOperation operation)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            pendingScene = name;
            pendingOperation = operation;
        }

        public static IEnumerable<GameObject> ActiveObjects()
        {
            return objects.Where(go => go.activeSelf && !go.destroyed).ToList();
        }

        /// <summary>One frame: posted callbacks, a pending scene load, Start, Update, invokes, coroutines.</summary>
        public static void Frame(float realDeltaTime)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            frameCount++;
            Time.deltaTime = realDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            context.RunPosted();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                AsyncOperation operation = pendingOperation;
                pendingScene = null;
                LoadScene(scene);
                if (operation != null) operation.isDone = true;
            }
            // Start runs here for disabled behaviours too, as long as their object is active,
            // while Unity holds Start back until the script is enabled. No Awake or OnEnable is
            // sent at all.
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToList())
            {
                if (mb.IsDead || !mb.gameObject.activeSelf) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started && b.enabled).ToList())
                if (!mb.IsDead && mb.gameObject.activeSelf) Call(mb, "Update");
            foreach (Invocation invocation in invokes.ToList())
            {
                if (invocation.owner.IsDead) { invokes.Remove(invocation); continue; }
                if (Time.time < invocation.next) continue;
                invocation.next += invocation.rate;
                Call(invocation.owner, invocation.method);
            }
            foreach (Routine routine in routines.ToList())
                if (!routine.done && Ready(routine)) Step(routine);
            routines.RemoveAll(r => r.done);
            FlushDestroyed();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(go => !go.destroyed).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>OnMouseDown or OnMouseUp, as the engine sends them on a tap.</summary>
        public static void Tap(GameObject target, string message)
        {
            foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToList())
                Call(mb, message);
        }

        /// <summary>Sends a message to every behaviour of every object, as OnApplicationPause is.</summary>
        public static void Broadcast(string message, object value)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.IsDead) Call(mb, message, true, value);
        }

        internal static bool Call(MonoBehaviour target, string methodName, bool hasValue = false, object value = null)
        {
            MethodInfo method = FindMethod(target.GetType(), methodName, hasValue);
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 0 ? new object[0]
                : new[] { Convert.ChangeType(value, method.GetParameters()[0].ParameterType) };
            Guard(() =>
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator) StartRoutine(target, (IEnumerator)result);
            });
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, bool hasValue)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] methods = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= (hasValue ? 1 : 0)).ToArray();
                if (methods.Length > 0) return methods.OrderByDescending(m => m.GetParameters().Length).First();
            }
            return null;
        }

        internal static void Send(GameObject target, string methodName, bool hasValue, object value)
        {
            if (!target.activeSelf || target.destroyed) return;
            bool received = false;
            foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToList())
                received |= Call(mb, methodName, hasValue, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>An exception in a script is logged and the frames go on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Exception thrown = e is TargetInvocationException ? e.InnerException : e;
                Debug.LogError(thrown.GetType().Name + ": " + thrown.Message + "\n" + thrown.StackTrace);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator enumerator)
        {
            Routine routine = new Routine { owner = owner };
            routine.stack.Push(enumerator);
            Step(routine);
            if (!routine.done) routines.Add(routine);
            return new Coroutine();
        }

        internal static void StopRoutines(Func<Routine, bool> match)
        {
            foreach (Routine routine in routines.Where(match).ToList())
                routine.done = true;
        }

        static bool Ready(Routine routine)
        {
            if (routine.owner.IsDead) { routine.done = true; return false; }
            if (frameCount < routine.resumeFrame || Time.time < routine.resumeTime) return false;
            if (routine.waitFor is AsyncOperation) return ((AsyncOperation)routine.waitFor).isDone;
            if (routine.waitFor is WWW) return ((WWW)routine.waitFor).isDone;
            return true;
        }

        static void Step(Routine routine)
        {
            while (routine.stack.Count > 0)
            {
                IEnumerator top = routine.stack.Peek();
                bool moved = false;
                Guard(() => moved = top.MoveNext());
                if (!moved) { routine.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator) { routine.stack.Push((IEnumerator)current); continue; }
                routine.resumeFrame = frameCount + 1;
                routine.resumeTime = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).seconds : 0;
                routine.waitFor = current;
                return;
            }
            routine.done = true;
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void FlushDestroyed()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj is GameObject) DestroyNow((GameObject)obj);
                else if (obj is Component && !obj.destroyed)
                {
                    Component c = (Component)obj;
                    if (c is MonoBehaviour && ((MonoBehaviour)c).started) Call((MonoBehaviour)c, "OnDestroy");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else obj.destroyed = true;
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (!objects.Remove(go)) return;
            // OnDestroy goes only to behaviours that have had Start, unlike Unity, which sends it
            // to every script whose object was once active even if Start never ran. Destroying an
            // object takes no other objects with it, as transforms here have no parent or
            // children.
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.started) Call(mb, "OnDestroy");
            // Its coroutines end at their next step, where Ready finds their owner dead.
            go.destroyed = true;
        }
    }
}
