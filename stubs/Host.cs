// The host's side of the engine stand-in: the scenes registered by name in build order, the frame
// loop (Awake, OnEnable, Start, Update, Invoke, coroutines, delayed Destroy, OnGUI, then a pending
// scene load), one click or key for the next frame, a trigger between two objects, the last frame's
// screen lines and what was logged. The start and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour b, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(MonoBehaviour b, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        internal static readonly List<(Object o, float at)> later = new List<(Object, float)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static bool building;
        internal static int loaded_level = -1;
        internal static int? pending_level;
        internal static (float x, float y)? click;
        internal static KeyCode key;

        /// <summary>What was logged since it was last cleared.</summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>The last frame's draws: kind, style or texture, text, screen rect.</summary>
        public static readonly List<string> screen = new List<string>();
        public static bool quit;

        /// <summary>Registers a scene; its build index is the order of registration.</summary>
        public static void Register(string name, Action build) => scenes.Add((name, build));

        internal static int index_of(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Back to a new process: no scenes, objects, saved prefs or pending work.</summary>
        public static void Reset()
        {
            clear_scene();
            scenes.Clear(); log.Clear(); screen.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = 0; Time.timeScale = 1;
            loaded_level = -1; pending_level = null; click = null; key = KeyCode.None; quit = false;
        }

        /// <summary>Loads a registered scene now.</summary>
        public static void Load(string name) => load(index_of(name));

        /// <summary>Every object goes, with the work pending on them.</summary>
        static void clear_scene()
        {
            foreach (var g in objects.ToList()) g.destroy_now();
            invokes.Clear(); routines.Clear(); later.Clear();
        }

        static void load(int index)
        {
            clear_scene();
            loaded_level = index;
            building = true;
            scenes[index].build();
            building = false;
            awaken();
        }

        /// <summary>Takes an object and its children out of the scene, to serve as a prefab.</summary>
        public static void Prefab(GameObject g)
        {
            objects.Remove(g);
            foreach (var child in g.transform.children) Prefab(child.gameObject);
        }

        public static void Click(float x, float y) => click = (x, y);
        public static void Key(KeyCode k) => key = k;

        /// <summary>Sends OnTriggerEnter(other) to the target's scripts, if the target's collider is on.</summary>
        public static void Trigger(GameObject target, Collider other)
        {
            var c = target.GetComponent<Collider>();
            if (target && c != null && c.enabled)
                foreach (var b in target.components.OfType<MonoBehaviour>().ToList())
                    message(b, "OnTriggerEnter", other);
        }

        /// <summary>Runs frames of 1/60 s for that much unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            awaken();
            var all = behaviours();
            foreach (var b in all.Where(b => !b.started))
                if (b.live) { b.started = true; message(b, "Start"); }
            foreach (var b in all)
                if (b.live && b.started) message(b, "Update");
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.b) call(i.b, i.b.GetType().GetMethod(i.method, any), null);
            }
            foreach (var r in routines.Where(r => r.at <= Time.time).ToList())
            {
                routines.Remove(r);
                if (r.b && r.b.gameObject.active_in_hierarchy) step(r.b, r.routine);
            }
            foreach (var d in later.Where(d => d.at <= Time.time).ToList())
            {
                later.Remove(d);
                d.o.destroy_now();
            }
            screen.Clear();
            foreach (var b in behaviours())
                if (b.live)
                {
                    GUI.matrix = Matrix4x4.identity;
                    message(b, "OnGUI");
                }
            click = null;
            key = KeyCode.None;
            if (pending_level is int next)
            {
                pending_level = null;
                load(next);
            }
        }

        static List<Behaviour> behaviours() => objects.ToList().SelectMany(g => g.components.OfType<Behaviour>()).ToList();

        internal static IEnumerable<GameObject> live() => objects.Where(g => g.active_in_hierarchy).ToList();

        /// <summary>Awake for scripts not yet awake on active objects, then OnEnable for those that
        /// became enabled and active.</summary>
        internal static void awaken()
        {
            if (building) return;
            foreach (var b in behaviours())
            {
                if (!b.gameObject.active_in_hierarchy || b.destroyed) { b.on = false; continue; }
                if (!b.awoken) { b.awoken = true; message(b, "Awake"); }
                if (b.enabled && !b.on) { b.on = true; message(b, "OnEnable"); }
                if (!b.enabled) b.on = false;
            }
        }

        internal static void step(MonoBehaviour b, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
            routines.Add((b, routine, Time.time + wait));
        }

        static void message(Behaviour b, string name, params object[] args)
        {
            var m = b.GetType().GetMethod(name, any);
            if (m != null && !b.destroyed) call(b, m, m.GetParameters().Length == 0 ? null : args);
        }

        internal static void call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void draw(string kind, string what, string text, Rect r, out Rect on_screen)
        {
            var m = GUI.matrix;
            on_screen = new Rect(m.position.x + r.x * m.scale.x, m.position.y + r.y * m.scale.y, r.width * m.scale.x, r.height * m.scale.y);
            screen.Add($"{kind} {what} \"{text}\" {on_screen}");
        }
    }
}
