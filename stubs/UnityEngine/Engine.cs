// Stand-in for the Unity engine's player loop: loading a scene, frames of 1/60 s, coroutines by name and the
// screen, which is standard output. Also the small engine services that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public int wake;
        }

        private static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static int frame;
        private static bool running;

        /// <summary>The scene's behaviours and the copies made since, in the order they came, less the destroyed.</summary>
        public static IEnumerable<MonoBehaviour> Live => live.Where(b => b);

        /// <summary>
        /// Builds a scene silently, then calls Awake on every behaviour of its objects and then Start on
        /// every one. From then on, every change on screen is printed.
        /// </summary>
        public static void Load(Func<IEnumerable<GameObject>> build)
        {
            running = false;
            live.Clear();
            starting.Clear();
            routines.Clear();
            frame = 0;
            live.AddRange(build().SelectMany(o => o.components.OfType<MonoBehaviour>()));
            running = true;
            live.ForEach(b => Call(b, "Awake"));
            live.ForEach(b => Call(b, "Start"));
        }

        /// <summary>A copy gets Awake at once and Start before the next frame.</summary>
        internal static void Added(GameObject copy)
        {
            if (!running)
                return;
            List<MonoBehaviour> behaviours = Behaviours(copy).ToList();
            live.AddRange(behaviours);
            behaviours.ForEach(b => Call(b, "Awake"));
            starting.AddRange(behaviours);
        }

        private static IEnumerable<MonoBehaviour> Behaviours(GameObject obj)
        {
            return obj.components.OfType<MonoBehaviour>().Concat(obj.transform.children.SelectMany(c => Behaviours(c.gameObject)));
        }

        public static void Frame()
        {
            frame++;
            StartCopies();
            foreach (MonoBehaviour behaviour in Live.ToList())
                Call(behaviour, "Update");
            foreach (Routine routine in routines.Where(r => r.wake <= frame).ToList())
            {
                if (routines.Contains(routine))
                    Step(routine);
            }
            StartCopies();
        }

        private static void StartCopies()
        {
            List<MonoBehaviour> toStart = starting.ToList();
            starting.Clear();
            toStart.ForEach(b => Call(b, "Start"));
        }

        /// <summary>Runs frames until that much game time has passed.</summary>
        public static void Wait(float seconds)
        {
            for (int i = Frames(seconds); i > 0; i--)
                Frame();
        }

        private static int Frames(float seconds)
        {
            return (int)Math.Ceiling(seconds / Time.deltaTime - 0.001f);
        }

        /// <summary>Calls a behaviour's method, if it has one, and prints what it throws, as the engine's console does.</summary>
        public static object Call(Component target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return info == null ? null : Call(target, info, args);
        }

        public static object Call(Component target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, string name)
        {
            var routine = new Routine { owner = owner, name = name, body = (IEnumerator)Call(owner, name) };
            if (routine.body == null)
                return;
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            routines.RemoveAll(r => r.owner == owner && r.name == name);
        }

        private static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.owner && routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
                routines.Remove(routine);
            else
                routine.wake = frame + (routine.body.Current is WaitForSeconds wait ? Frames(wait.seconds) : 1);
        }

        /// <summary>Prints a script's exception, as the engine's console does.</summary>
        private static void Report(Exception e)
        {
            Print("exception " + e.GetType().Name + ": " + e.Message);
        }

        internal static void Print(string line)
        {
            if (running)
                Console.WriteLine(line);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class SystemInfo
    {
        /// <summary>Stable for this machine: a hash of its name.</summary>
        public static string deviceUniqueIdentifier => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print("log " + message);
        }
    }
}
