// Stand-in for the Unity engine (namespace UnityEngine): only the members the game's scripts call,
// run by the host's part in Engine.cs. Unity itself is not rebuilt: nothing is rendered or heard.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // false for null and for a destroyed object, as in Unity
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here: a component throws InvalidCastException,
            // unlike Unity, which clones the component's object and returns the copy's component.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.name = original.name + "(Clone)";
            Engine.AwakeAll();
            return copy;
        }

        /// <summary>
        /// Destroy takes only a GameObject here; a component throws instead of being removed on its
        /// own as in Unity.
        /// </summary>
        public static void Destroy(Object obj) => Engine.DestroyQueue.Add((GameObject)obj);

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        internal bool keep;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new RectTransform { gameObject = this });
            Engine.Objects.Add(this);
        }

        // every object gets a RectTransform here, so UI and scene objects are alike
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public string Path => transform.parent == null ? name : transform.parent.gameObject.Path + "/" + name;

        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Engine.AwakeAll();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.AwakeAll();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // active objects only; a name with '/' matches the end of a path
        public static GameObject Find(string name) =>
            Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && (g.Path == name || g.Path.EndsWith("/" + name)));

        /// <summary>
        /// Any tag is accepted here and an unknown one gives null, unlike Unity, which throws for a
        /// tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        internal GameObject Copy(Transform parent)
        {
            GameObject g = new GameObject(name) { tag = tag, active = active };
            g.components = components.Select(c => c.CopyFor(g)).ToList();
            g.transform.children = new List<Transform>();
            g.transform.parent = null;
            g.transform.SetParent(parent);
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(g.transform);
            }
            return g;
        }

        internal void Kill()
        {
            foreach (Transform child in transform)
            {
                child.gameObject.Kill();
            }
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            transform.parent?.children.Remove(transform);
            Engine.Objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // calls the named method, private too, on every MonoBehaviour of the object
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(b, methodName);
            }
        }

        internal Component CopyFor(GameObject g)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            if (c is MonoBehaviour b)
            {
                b.awoken = b.started = false;
            }
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine, null);

        public void StartCoroutine(string methodName, object value = null) =>
            Engine.Run(this, (IEnumerator)Engine.Call(this, methodName, value), methodName);

        // stops the coroutines started under that name
        public void StopCoroutine(string methodName) =>
            Engine.Routines.Where(r => r.Owner == this && r.Name == methodName).ToList().ForEach(r => r.Done = true);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// Here this is a plain field that does not move with a parent, unlike Unity's world
        /// position.
        /// </summary>
        public Vector3 position;
        private Vector3 angles;

        // read back in 0..360, as Unity does
        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Mathf.Repeat(value.x, 360f), Mathf.Repeat(value.y, 360f), Mathf.Repeat(value.z, 360f));
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        // a child by name or path, inactive ones too
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.gameObject.name == part);
            }
            return t;
        }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class BoxCollider : Behaviour
    {
    }

    // the clips are blank: a sound that does not loop is over at once
    public class AudioSource : Behaviour
    {
        public bool loop;
        public float volume = 1f;
        private bool playing;

        public bool isPlaying => playing && loop;

        public void Play() => playing = true;

        public void Stop() => playing = false;
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class GUISkin : Object
    {
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 720 by 1280 here, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Input
    {
        /// <summary>
        /// Only button 0 is ever down here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.Touch.HasValue;

        // from the bottom left, as in Unity
        public static Vector3 mousePosition =>
            Engine.Touch is Vector2 t ? new Vector3(t.x, Screen.height - t.y, 0f) : new Vector3();
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> Ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Ints[key] = value;

        public static void Save()
        {
            // kept in memory only: nothing to write
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>
        /// This is a folder in the system temp path, created on every read, in place of Unity's
        /// per-platform data folder.
        /// </summary>
        public static string persistentDataPath =>
            Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "CubicTourPlus")).FullName;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        // nothing is rendered: the file is blank
        public static void CaptureScreenshot(string filename)
        {
            string path = System.IO.Path.Combine(persistentDataPath, filename);
            File.WriteAllBytes(path, new byte[0]);
            Debug.Log("CaptureScreenshot " + path);
        }

        // the level is loaded at the end of the frame
        public static void LoadLevel(string name) => Engine.PendingLevel = name;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // A null message throws here, while Unity logs it as Null.
            Engine.Log.Add(message.ToString());
            System.Console.WriteLine(message);
        }
    }

    public enum ScaleMode
    {
        StretchToFill,
        ScaleAndCrop,
        ScaleToFit
    }

    // IMGUI: draws are recorded for the host, a pending click goes to the first button that holds it
    public static class GUI
    {
        public static GUISkin skin;
        public static Color color = Color.white;

        public static bool Button(Rect position, string text) => Engine.GuiButton(position, "\"" + text + "\"");

        public static bool Button(Rect position, Texture image) => Engine.GuiButton(position, image?.name);

        /// <summary>
        /// scaleMode and alphaBlend are ignored here, while Unity uses them when drawing.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true) =>
            Engine.Draws.Add($"draw {image?.name} {position} a={color.a:0.00}");
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);

        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 p, Vector2 q) => new Vector2(p.x + q.x, p.y + q.y);

        public static Vector2 operator *(float d, Vector2 p) => new Vector2(d * p.x, d * p.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;

        public override string ToString() => $"({x:0},{y:0} {width:0}x{height:0})";
    }

    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;

        public static float Sin(float f) => (float)System.Math.Sin(f);

        public static float Cos(float f) => (float)System.Math.Cos(f);

        public static float Floor(float f) => (float)System.Math.Floor(f);

        public static float Pow(float f, float p) => (float)System.Math.Pow(f, p);

        public static float Min(float a, float b) => a < b ? a : b;

        public static float Lerp(float a, float b, float t) => a + (b - a) * System.Math.Clamp(t, 0f, 1f);

        public static float Repeat(float t, float length) => t - Floor(t / length) * length;

        // the short way round
        public static float LerpAngle(float a, float b, float t) => Lerp(a, a + Repeat(b - a + 180f, 360f) - 180f, t);
    }
}
