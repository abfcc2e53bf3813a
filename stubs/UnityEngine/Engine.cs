// Stand-in for the Unity engine: the host's player loop. One Step() is a frame of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> scene = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.time = Time.frameCount * Time.deltaTime;
            List<MonoBehaviour> all = Behaviours();
            // Awake waits for the next Step here, unlike Unity, which calls it as soon as the
            // component is added or its active object instantiated.
            foreach (MonoBehaviour b in all.Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in all.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Send("FixedUpdate");
            Triggers();
            Send("Update");
            foreach (Routine r in routines.ToList())
                if (!r.owner.gameObject.Live) routines.Remove(r);
                else if (Time.frameCount > r.frame && Time.time >= r.until - 0.001f && !Advance(r)) routines.Remove(r);
            GUI.labels.Clear();
            // OnGUI runs once per Step here, unlike Unity, which calls it several times a frame,
            // once per GUI event.
            Send("OnGUI");
            Input.fire1Before = Input.fire1;
        }

        /// <summary>Registers a prefab as a Resources asset under its name; it leaves the scene.</summary>
        public static void Prefab(GameObject prefab)
        {
            prefab.Leave(false);
            Resources.assets[prefab.name] = prefab;
        }

        public static void Reset()
        {
            scene.Clear();
            routines.Clear();
            touching.Clear();
            Resources.assets.Clear();
            GUI.labels.Clear();
            AudioSource.played.Clear();
            Input.held.Clear();
            Input.fire1 = Input.fire1Before = false;
            Input.mousePosition = Vector3.zero;
            SceneManager.asked = null;
            Time.frameCount = 0;
            Time.time = 0;
        }

        internal static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return false;
            }
            // Any yielded value but WaitForSeconds waits one frame, so a yielded IEnumerator is
            // not run as a nested coroutine, unlike Unity.
            r.until = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            r.frame = Time.frameCount;
            return true;
        }

        static List<MonoBehaviour> Behaviours() => scene.Where(g => g.Live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
                Call(b, message);
        }

        internal static void Call(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || !b.gameObject.Live) return;
            try
            {
                if (m.Invoke(b, m.GetParameters().Length == 0 ? null : args) is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        static void Triggers()
        {
            List<Collider> boxes = scene.Where(g => g.Live).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Any pair with a trigger reports here, unlike Unity, which also needs a Rigidbody or
            // CharacterController on one of them.
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j]))
                        now.Add((boxes[i], boxes[j]));
            foreach ((Collider a, Collider b) in now)
                Touch(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p)))
                Touch(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Touch(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                Call(m, message, b);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                Call(m, message, a);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine r = new Engine.Routine { owner = this, body = routine };
            if (Engine.Advance(r)) Engine.routines.Add(r);
        }

        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));

        public static void print(object message) => Debug.Log(message);

        internal override Component Copy(GameObject owner)
        {
            MonoBehaviour b = (MonoBehaviour)base.Copy(owner);
            b.awoken = b.started = false;
            return b;
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public const float deltaTime = 0.02f;
        public static float time;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
