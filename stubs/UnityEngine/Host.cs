// Stand-in for the Unity engine (UnityEngine), not the engine itself: the scene and its frame loop,
// which the host drives with Host.Tick; time, input, log, coroutines and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's part of the engine: not a Unity type.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Empties the scene and resets the clocks and the input.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            touching.Clear();
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0f;
            AudioSettings.dspTime = 0;
            Input.mouseHeld = false;
        }

        /// <summary>An object outside the scene, to be instantiated: no messages, not found.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        /// <summary>Runs one frame that took the given real time.</summary>
        public static void Tick(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            AudioSettings.dspTime += seconds;
            foreach (var script in Live<MonoBehaviour>().ToList())
                if (script.enabled && !script.started && script.gameObject.live)
                {
                    script.started = true;
                    script.Send("Start");
                }
            foreach (var script in Live<MonoBehaviour>().ToList())
                if (script.enabled && script.started && script.gameObject.live) script.Send("Update");
            foreach (var routine in coroutines.ToList())
            {
                if (routine.stopped || !routine.owner.gameObject.live) coroutines.Remove(routine);
                else if (routine.frame < Time.frameCount && !Waiting(routine.body.Current)) Step(routine);
            }
            // Bodies move here once per frame by velocity times the scaled deltaTime, where
            // Unity's physics moves them in its own steps of fixedDeltaTime, apart from Update.
            foreach (var body in Live<Rigidbody>().Where(b => !b.isKinematic))
                body.transform.position += body.velocity * Time.deltaTime;
            Triggers();
            foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
            {
                doomed.Remove(d);
                Remove(d.obj);
            }
        }

        internal static IEnumerable<T> Live<T>() => objects.Where(o => o.live).SelectMany(o => o.components).OfType<T>();

        internal static void Send(GameObject obj, string message, object arg)
        {
            foreach (var script in obj.components.OfType<MonoBehaviour>().ToList()) script.Send(message, arg);
        }

        internal static void Wake(MonoBehaviour script)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                script.Send("Awake");
            }
            if (script.enabled) script.Send("OnEnable");
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Coroutine { owner = owner, body = body };
            coroutines.Add(routine);
            Step(routine);
            return routine;
        }

        internal static void Stop(MonoBehaviour owner)
        {
            foreach (var routine in coroutines.Where(r => r.owner == owner)) routine.stopped = true;
        }

        static void Step(Coroutine routine)
        {
            routine.frame = Time.frameCount;
            if (!routine.body.MoveNext()) routine.stopped = true;
        }

        static bool Waiting(object instruction) => instruction switch
        {
            WaitForSeconds wait => Time.time < wait.until,
            CustomYieldInstruction custom => custom.keepWaiting,
            _ => false
        };

        // A trigger overlap needs one side that moves: a rigidbody or a character controller.
        static void Triggers()
        {
            var colliders = Live<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (Moves(a) || Moves(b)) && a.gameObject != b.gameObject && a.box.Intersects(b.box))
                        now.Add((a, b));
                }
            // Only enter and exit are sent; Unity also sends OnTriggerStay on each physics step
            // while a pair still overlaps.
            foreach (var (a, b) in now.Except(touching)) Meet(a, b, "OnTriggerEnter");
            foreach (var (a, b) in touching.Except(now)) Meet(a, b, "OnTriggerExit");
            touching = now;
        }

        static bool Moves(Collider c) => c is CharacterController || c.attachedRigidbody != null;

        static void Meet(Collider a, Collider b, string message)
        {
            Send(a.gameObject, message, b);
            Send(b.gameObject, message, a);
        }

        internal static void Destroy(GameObject obj, float delay) => doomed.Add((obj, Time.time + delay));

        static void Remove(GameObject obj)
        {
            if (obj.destroyed) return;
            foreach (var o in obj.Tree().ToList())
            {
                if (o.live)
                    foreach (var script in o.components.OfType<MonoBehaviour>().Where(s => s.enabled)) script.Send("OnDisable");
                o.destroyed = true;
                objects.Remove(o);
            }
            obj.transform.Attach(null);
        }

        /// <summary>Copies the hierarchy and its components' fields; references into the original
        /// point at the copy's own parts.</summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // A component as original throws InvalidCastException here, where Unity copies the
            // component's whole object and returns the copy's matching component.
            GameObject copy = Copy((GameObject)(Object)original, map);
            foreach (var (from, to) in map)
                if (from is Component c) CopyFields(c, (Component)to, map);
            copy.name += "(Clone)";
            copy.transform.Attach(parent);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var o in copy.Tree().Where(o => o.live).ToList())
                foreach (var script in o.components.OfType<MonoBehaviour>().ToList()) Wake(script);
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true) { layer = source.layer, tag = source.tag };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform) Copy(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        // As Unity serialises: public fields of the scripts, all fields of the engine's components.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || t.Assembly == typeof(Host).Assembly))
                    {
                        object value = f.GetValue(from);
                        if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
                        if (value is Events.UnityEventBase e) value = e.Remap(map);
                        f.SetValue(to, value);
                    }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class AudioSettings
    {
        /// <summary>The audio clock: real time, whatever the time scale.</summary>
        public static double dspTime { get; internal set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>Whether the host holds the left mouse button down: not a Unity member.</summary>
        public static bool mouseHeld;
        /// <summary>
        /// Any button other than 0 gives false here, where Unity reports the right and middle
        /// buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal bool stopped;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float until;
        public WaitForSeconds(float seconds) => until = Time.time + seconds;
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) => until = Time.realtimeSinceStartup + time;
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }
}
