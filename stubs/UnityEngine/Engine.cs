// Stand-in for the engine's player loop (frames, coroutines, triggers, scene loading), Time, Input and
// SceneManager. A frame is 1/60 s: Start, Update, coroutines, LateUpdate, tweens, triggers, then the
// Destroys of the frame and a requested scene load. The host feeds the input and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60;
        internal static List<GameObject> sceneObjects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static bool loading;
        internal static int frame;
        internal static int? sceneToLoad;
        static Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>The host's builder of scene index: it makes every object and sets its fields.</summary>
        public static void RegisterScene(int index, Action build) => builders[index] = build;

        internal static IEnumerable<GameObject> LiveObjects() => sceneObjects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        static List<MonoBehaviour> LiveBehaviours() =>
            LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Live).ToList();

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

        public static void RunFrame()
        {
            frame++;
            // Always 1/60 s times timeScale in this stub, unlike Unity, where deltaTime follows
            // the real length of the last frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && Live(b))) b.Send("Update");
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                foreach (Coroutine c in b.coroutines.ToList())
                    if (Live(b) && b.coroutines.Contains(c)) c.Resume();
                b.coroutines.RemoveAll(c => c.done);
            }
            foreach (MonoBehaviour b in LiveBehaviours().Where(b => b.started && Live(b))) b.Send("LateUpdate");
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            CheckTriggers();
            DestroyQueued();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
        }

        /// <summary>
        /// Any two overlapping enabled colliders get OnTriggerEnter once as they start to touch,
        /// after LateUpdate, with no OnTriggerStay or OnTriggerExit; Unity needs a trigger collider
        /// and a Rigidbody, and sends the message in the physics step before Update.
        /// </summary>
        static void CheckTriggers()
        {
            List<Collider> colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (!colliders[i].Overlaps(colliders[j])) continue;
                    now.Add(pair);
                    if (touching.Contains(pair)) continue;
                    Enter(colliders[i], colliders[j]);
                    Enter(colliders[j], colliders[i]);
                }
            touching = now;
        }

        static void Enter(Collider self, Collider other)
        {
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (Live(b)) b.Send("OnTriggerEnter", other);
        }

        static void MarkDestroyed(GameObject g)
        {
            foreach (GameObject x in g.Tree().ToList())
            {
                x.destroyed = true;
                x.components.ForEach(c => c.destroyed = true);
            }
        }

        /// <summary>
        /// No OnDestroy is sent here or in Load, unlike Unity, which calls OnDestroy on each
        /// behaviour it destroys.
        /// </summary>
        static void DestroyQueued()
        {
            List<Object> queue = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (Object o in queue.Where(o => !o.destroyed))
            {
                if (o is GameObject g)
                {
                    if (g.activeInHierarchy) g.Disable();
                    MarkDestroyed(g);
                    g.transform.parent = null;
                    sceneObjects.RemoveAll(x => x.destroyed);
                }
                else if (o is Component c)
                {
                    if (c is MonoBehaviour b && Live(b)) b.Send("OnDisable");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }

        // Every scene object goes; the builder makes the scene anew, then Awake and OnEnable run for all.
        static void Load(int index)
        {
            foreach (MonoBehaviour b in LiveBehaviours()) b.Send("OnDisable");
            sceneObjects.ForEach(MarkDestroyed);
            sceneObjects.Clear();
            destroyQueue.Clear();
            touching.Clear();
            Time.timeSinceLevelLoad = 0;
            loading = true;
            builders[index]();
            loading = false;
            foreach (GameObject g in sceneObjects.Where(g => g.transform.parent == null).ToList()) g.Activate();
        }
    }

    public class Coroutine
    {
        IEnumerator routine;
        float wait;
        int steppedFrame;
        internal bool done;

        internal Coroutine(IEnumerator routine) => this.routine = routine;

        internal void Step()
        {
            steppedFrame = EngineLoop.frame;
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                done = true;
            }
            // Only WaitForSeconds delays the routine; any other yielded value, a Coroutine
            // included, resumes it next frame, while Unity waits for a yielded coroutine to end.
            wait = !done && routine.Current is WaitForSeconds w ? w.seconds : 0;
        }

        // `yield return null` goes on the next frame; WaitForSeconds counts scaled time.
        internal void Resume()
        {
            if (done || steppedFrame == EngineLoop.frame) return;
            wait -= Time.deltaTime;
            if (wait <= 1e-4f) Step();
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    /// <summary>
    /// Values run from 0 in this stub, unlike Unity's KeyCode, where A is 97.
    /// </summary>
    public enum KeyCode { A, D, LeftArrow, RightArrow, UpArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static Touch[] touches = new Touch[0];

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>The host's input for the next frame: the keys held, and the touches on the screen.</summary>
        public static void Feed(IEnumerable<KeyCode> keys, params Touch[] frameTouches)
        {
            var now = new HashSet<KeyCode>(keys);
            down = new HashSet<KeyCode>(now.Where(k => !held.Contains(k)));
            held = now;
            touches = frameTouches;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.sceneToLoad = sceneBuildIndex;
    }
}
