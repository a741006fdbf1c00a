// Stand-in for the Unity host's part: the player loop, scene loading, touches and app events,
// driven by the example and the tests. Unity itself is not here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Draws = new List<string>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Routine> Routines = new List<Routine>();
        internal static readonly List<GameObject> DestroyQueue = new List<GameObject>();
        internal static Vector2? Touch;
        internal static string PendingLevel;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static bool building, touchUsed;
        private static Button press;
        private static int frameCount;

        public static void Register(string scene, Action build) => scenes[scene] = build;

        public static void Reset()
        {
            Objects.ToList().ForEach(g => g.Kill());
            Routines.Clear();
            DestroyQueue.Clear();
            Log.Clear();
            Draws.Clear();
            scenes.Clear();
            PlayerPrefs.Ints.Clear();
            ADCAdManager.Available.Clear();
            Advertisement.initialized = false;
            Time.time = 0f;
            Time.timeScale = 1f;
            frameCount = 0;
            Touch = null;
            press = null;
            PendingLevel = null;
            Application.loadedLevelName = null;
        }

        // destroys the scene (not what is DontDestroyOnLoad), builds the registered one, then Awake
        public static void LoadLevel(string name)
        {
            Objects.Where(g => !Root(g).keep).ToList().ForEach(g => g.Kill());
            Application.loadedLevelName = name;
            // A name with no registered builder still destroys the current objects and sets
            // loadedLevelName but builds nothing, unlike Unity, which reports an error and keeps
            // the loaded scene.
            if (scenes.TryGetValue(name, out Action build))
            {
                building = true;
                build();
                building = false;
                AwakeAll();
            }
        }

        public static void Frame()
        {
            // Each frame advances time by a fixed 1/30 second times timeScale, unlike Unity, where
            // deltaTime follows the real length of each frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator e)
                {
                    b.StartCoroutine(e);
                }
            }
            foreach (MonoBehaviour b in Live())
            {
                Call(b, "Update");
            }
            Button pressed = press;
            press = null;
            pressed?.onClick.Invoke();
            foreach (Routine r in Routines.ToList().Where(r => !r.EndOfFrame && r.Frame < frameCount && Time.time >= r.Until))
            {
                r.Step();
            }
            Draws.Clear();
            touchUsed = false;
            foreach (MonoBehaviour b in Live())
            {
                GUI.color = Color.white;
                Call(b, "OnGUI");
            }
            Touch = null;
            foreach (Routine r in Routines.ToList().Where(r => r.EndOfFrame))
            {
                r.Step();
            }
            DestroyQueue.ForEach(g => g.Kill());
            DestroyQueue.Clear();
            if (PendingLevel != null)
            {
                string level = PendingLevel;
                PendingLevel = null;
                LoadLevel(level);
            }
            Routines.RemoveAll(r => r.Done);
            Time.time += Time.deltaTime;
            frameCount++;
        }

        // a touch at screen pixels from the top left: Input and GUI.Button see it this frame
        public static void Click(float x, float y)
        {
            Touch = new Vector2(x, y);
            Frame();
        }

        // a uGUI button, only when interactable; its onClick runs in this frame's Update
        public static bool Press(string path)
        {
            Button b = GameObject.Find(path)?.GetComponent<Button>();
            bool pressable = b && b.interactable;
            press = pressable ? b : null;
            Frame();
            return pressable;
        }

        public static void ApplicationPause(bool paused) => Live().ToList().ForEach(b => Call(b, "OnApplicationPause", paused));

        public static void ApplicationFocus(bool focus) => Live().ToList().ForEach(b => Call(b, "OnApplicationFocus", focus));

        internal static bool GuiButton(Rect r, string label)
        {
            Draws.Add($"button {label} {r}");
            // The click counts in the same frame as the touch, and only for the first drawn button
            // whose rect holds it, unlike Unity's GUI.Button, which answers true when the press is
            // released over the button.
            if (Touch is Vector2 t && !touchUsed && r.Contains(t))
            {
                touchUsed = true;
                return true;
            }
            return false;
        }

        // Awake on every active component not yet awake (not while a scene is being built)
        internal static void AwakeAll()
        {
            if (building)
            {
                return;
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body, string name)
        {
            Routine r = new Routine { Owner = owner, Body = body, Name = name };
            Routines.Add(r);
            r.Step();
        }

        internal static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return m?.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown in Awake, Update or any other called method leaves Frame and
                // reaches the caller, unlike Unity, which logs it and carries on with the other
                // scripts.
                ExceptionDispatchInfo.Throw(e.InnerException);
                throw;
            }
        }

        // a snapshot: what the calls add or remove shows from the next pass on
        private static List<MonoBehaviour> Behaviours() => Objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        private static IEnumerable<MonoBehaviour> Live() => Behaviours().Where(b => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy);

        private static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        internal class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public string Name;
            public bool Done, EndOfFrame;
            public float Until;
            public int Frame;

            // runs up to the next yield; a coroutine ends with its object
            public void Step()
            {
                if (Done || Owner.destroyed || !Owner.gameObject.activeInHierarchy || !Body.MoveNext())
                {
                    Done = true;
                    return;
                }
                Frame = frameCount;
                EndOfFrame = Body.Current is WaitForEndOfFrame;
                Until = Body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
            }
        }
    }
}
