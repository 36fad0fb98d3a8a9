// Stand-in for Unity's player loop and scene loading, with Time, Application, coroutines and Debug:
// plain code, not Unity. The host (the example or a test) lists the build's scenes, loads one and
// runs frames of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// The host's side of the engine: scenes, prefabs and frames.
    /// </summary>
    public static class Engine {
        /// <summary>
        /// The build's scene list: code that creates each scene's objects.
        /// </summary>
        public static readonly List<Action> scenes = new List<Action>();
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static bool loading;
        internal static double now;
        internal static int levelToLoad = -1;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object target, double time)> destroys = new List<(Object, double)>();

        /// <summary>
        /// Replaces every scene object by scene index: all its objects are created, then awoken.
        /// </summary>
        public static void Load(int index) {
            foreach (GameObject sceneObject in sceneObjects.ToArray()) {
                Remove(sceneObject);
            }
            coroutines.Clear();
            destroys.Clear();
            Physics.touching.Clear();
            levelToLoad = -1;
            loading = true;
            scenes[index]();
            loading = false;
            Application.loadedLevel = index;
            foreach (GameObject sceneObject in sceneObjects.ToArray()) {
                sceneObject.AwakeScripts();
            }
        }

        /// <summary>
        /// Takes a hierarchy built in code out of the scene, as a prefab: never awoken, updated or
        /// found, only copied.
        /// </summary>
        public static GameObject Asset(GameObject root) {
            root.inScene = false;
            sceneObjects.Remove(root);
            foreach (Transform child in root.transform.children) {
                Asset(child.gameObject);
            }
            return root;
        }

        public static void Run(float seconds) {
            for (int frame = 0; frame < Math.Round(seconds * 60f); frame++) {
                Frame();
            }
        }

        /// <summary>
        /// One frame: Start for new scripts, a physics step, Update, coroutines, LateUpdate, the
        /// frame's Destroys, then a level load asked for in the frame.
        /// </summary>
        public static void Frame() {
            Time.frameCount++;
            Time.deltaTime = Time.timeScale / 60f;
            now += Time.deltaTime;
            foreach (MonoBehaviour script in Scripts()) {
                if (!script.started && script.isActiveAndEnabled) {
                    script.started = true;
                    script.Call("Start");
                }
            }
            if (Time.timeScale > 0f) {
                Physics.Simulate(Time.deltaTime);
            }
            Send("Update");
            foreach (Coroutine coroutine in coroutines.ToArray()) {
                if (coroutine.owner.destroyed || (Time.frameCount > coroutine.frame && now >= coroutine.wakeTime - 1e-6 && !coroutine.Step())) {
                    coroutines.Remove(coroutine);
                }
            }
            Send("LateUpdate");
            foreach ((Object target, double time) destroy in destroys.ToArray()) {
                if (now >= destroy.time - 1e-6) {
                    destroys.Remove(destroy);
                    if (destroy.target is GameObject gameObject) {
                        gameObject.transform.Attach(null);
                        Remove(gameObject);
                    }
                    else if (destroy.target is Component component) {
                        component.gameObject.components.Remove(component);
                        component.destroyed = true;
                    }
                }
            }
            if (levelToLoad >= 0) {
                Load(levelToLoad);
            }
        }

        private static MonoBehaviour[] Scripts() {
            return sceneObjects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        private static void Send(string message) {
            foreach (MonoBehaviour script in Scripts()) {
                if (script.started && script.isActiveAndEnabled) {
                    script.Call(message);
                }
            }
        }

        private static void Remove(GameObject gameObject) {
            gameObject.destroyed = true;
            sceneObjects.Remove(gameObject);
            foreach (Component component in gameObject.components) {
                component.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children) {
                Remove(child.gameObject);
            }
        }

        internal static void Destroy(Object target, float delay) {
            destroys.Add((target, now + delay));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            if (coroutine.Step()) {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double wakeTime;

        /// <summary>
        /// Runs to the next yield; false once the routine ends or throws.
        /// </summary>
        internal bool Step() {
            try {
                if (!routine.MoveNext()) {
                    return false;
                }
            }
            catch (Exception e) {
                Debug.LogException(e);
                return false;
            }
            frame = Time.frameCount;
            wakeTime = Engine.now + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            return true;
        }
    }

    /// <summary>
    /// Resumes a coroutine after that much scaled time.
    /// </summary>
    public sealed class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public static class Time {
        public static float timeScale = 1f;

        public static int frameCount { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float time {
            get { return (float)Engine.now; }
        }
    }

    public static class Application {
        public static int loadedLevel { get; internal set; }

        /// <summary>
        /// Replaces the scene at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index) {
            Engine.levelToLoad = index;
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception) {
            Console.Error.WriteLine(exception);
        }
    }
}

namespace UnityEngine.SceneManagement {
    /// <summary>
    /// Unity's scene API; the scripts only import its namespace, and load through Application.
    /// </summary>
    public static class SceneManager {
    }
}
