// Stand-in for the Unity engine: objects, components, behaviours, coroutines, Invoke and the
// player's frame loop (PlayerHost), which the host program drives in place of Unity's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name) { this.name = name; }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            // Deactivating sends nothing here, whereas Unity sends OnDisable. This stub has no
            // parent and child objects, so activation awakes only this object's own behaviours.
            activeSelf = value;
            if (value)
                foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) PlayerHost.Awake(behaviour);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                PlayerHost.behaviours.Add(behaviour);
                if (activeSelf) PlayerHost.Awake(behaviour);
            }
            return component;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone => true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitingFor;
        internal int yieldFrame;
        internal float resumeTime;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => PlayerHost.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            PlayerHost.StartCoroutine(this, (IEnumerator)PlayerHost.Call(this, methodName), methodName);

        public void StopCoroutine(string methodName)
        {
            foreach (var c in PlayerHost.coroutines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in PlayerHost.coroutines.Where(c => c.owner == this)) c.done = true;
        }

        public void Invoke(string methodName, float time) =>
            PlayerHost.invokes.Add((this, methodName, PlayerHost.time + time));
    }

    /// <summary>
    /// The player's part: Awake on activation, Start before the first Update, Update once a frame,
    /// coroutines and Invoke resumed after Update, OnApplicationQuit and OnDestroy on shutdown.
    /// </summary>
    public static class PlayerHost
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static int frame;

        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested;

        internal static float time => (float)clock.Elapsed.TotalSeconds;

        /// <summary>Sets the Player Settings' company and product and the build's platform, and starts a new Player.log, as a player start does.</summary>
        public static void Boot(string companyName, string productName, RuntimePlatform platform)
        {
            // Unity's Mono runtime answers SpecialFolder.Personal with HOME; .NET with the XDG documents folder.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Environment.GetEnvironmentVariable("HOME"));
            Application.companyName = companyName;
            Application.productName = productName;
            Application.platform = platform;
            Directory.CreateDirectory(Application.persistentDataPath);
            string log = Application.consoleLogPath, logs = Path.GetDirectoryName(log);
            Directory.CreateDirectory(logs);
            if (File.Exists(log)) File.Move(log, Path.Combine(logs, "Player-prev.log"), true);
        }

        public static void Frame()
        {
            frame++;
            var live = behaviours.Where(b => b.awoken && b.enabled && b.gameObject.activeSelf).ToList();
            foreach (var b in live.Where(b => !b.started))
            {
                b.started = true;
                // Start is invoked and its return value dropped, so a Start written as an
                // IEnumerator never runs its body here. Unity runs such a Start as a coroutine.
                Call(b, "Start");
            }
            foreach (var b in live.Where(b => b.enabled)) Call(b, "Update");

            foreach (var invoke in invokes.Where(i => i.at <= time).ToList())
            {
                invokes.Remove(invoke);
                Call(invoke.owner, invoke.method);
            }

            foreach (var c in coroutines.ToList())
            {
                if (!c.done && Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Ends the player as Unity does on quit: OnApplicationQuit, then OnDestroy, then nothing is left.</summary>
        public static void Shutdown()
        {
            foreach (var b in behaviours.Where(b => b.awoken).ToList()) Call(b, "OnApplicationQuit");
            // OnDisable, which Unity sends before OnDestroy, is not sent here.
            foreach (var b in behaviours.Where(b => b.awoken).ToList()) Call(b, "OnDestroy");
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            openedURLs.Clear();
            quitRequested = false;
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken) return;
            behaviour.awoken = true;
            // Only Awake is sent. Unity follows Awake with OnEnable, which this stub never calls.
            Call(behaviour, "Awake");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>
        /// WaitForSeconds is timed on the Stopwatch's wall clock here, unlike Unity, which counts
        /// scaled game time.
        /// </summary>
        private static bool Ready(Coroutine c) => c.waitingFor switch
        {
            WaitForSeconds _ => time >= c.resumeTime,
            AsyncOperation operation => operation.isDone,
            Coroutine other => other.done,
            _ => frame > c.yieldFrame,
        };

        private static void Step(Coroutine c)
        {
            try
            {
                if (c.routine == null || !c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                LogException(e);
                return;
            }
            c.waitingFor = c.routine.Current;
            c.yieldFrame = frame;
            if (c.waitingFor is WaitForSeconds wait) c.resumeTime = time + wait.seconds;
        }

        /// <summary>Calls a method by name, private ones too, as Unity's messages and Invoke do; errors go to the log.</summary>
        internal static object Call(MonoBehaviour target, string methodName)
        {
            MethodInfo method = null;
            for (var type = target.GetType(); method == null && type != null; type = type.BaseType)
                method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            try
            {
                return method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.ToString());
            Console.Error.WriteLine(e);
        }
    }
}
