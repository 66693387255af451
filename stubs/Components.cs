// Stand-in for Unity's built-in components and services (time, input, animation, camera and physics,
// sprites, sound, application, log): only the members the game's scripts, its new classes and the example call.
// Nothing is drawn and no sound is played; the rest does its work.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static double timeAsDouble { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Alpha5, LeftControl }

    /// <summary>The host sets the pointer and keys for each frame; presses and releases last one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool pressed, released;
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>
        /// Only button 0 is ever reported here, while Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void PressMouse() { pressed = true; }
        public static void ReleaseMouse() { released = true; }

        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld && held.Add(key))
            {
                down.Add(key);
            }
            if (!isHeld)
            {
                held.Remove(key);
            }
        }

        internal static void EndFrame()
        {
            pressed = released = false;
            down.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
        }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public int intParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>Plays the clips the host gives it; a clip's events are sent to its GameObject's components, as Unity's animation events are.</summary>
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        /// <summary>The state played whenever the object is enabled; null for none.</summary>
        public string defaultState;
        [NonSerialized] public string currentState;
        [NonSerialized] AnimationClip clip;
        [NonSerialized] float clipTime;
        [NonSerialized] bool fresh;

        public void Play(string stateName) => Play(stateName, 0, 0f);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            clip = clips.FirstOrDefault(c => c.name == stateName);
            clipTime = clip == null ? 0 : normalizedTime * clip.length;
            fresh = true;
        }

        internal void OnEnable()
        {
            if (defaultState != null)
            {
                Play(defaultState);
            }
        }

        internal void OnDisable()
        {
            clip = null;
        }

        internal void Step(float dt)
        {
            var playing = clip;
            if (playing == null)
            {
                return;
            }
            float from = clipTime;
            bool first = fresh;
            fresh = false;
            clipTime += dt;
            foreach (var e in playing.events.OrderBy(e => e.time))
            {
                if ((first ? e.time >= from : e.time > from) && e.time <= clipTime && clip == playing && gameObject.activeInHierarchy)
                {
                    foreach (var c in gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        // Only the int parameter is passed here, while Unity animation events can
                        // also carry a float, string or object argument.
                        Engine.Send(c, e.functionName, e.intParameter);
                    }
                }
            }
            if (clip == playing && clipTime >= playing.length)
            {
                clip = null;
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>Every enabled BoxCollider of an active object that the ray meets within maxDistance.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            // Only enabled BoxColliders are tested, as axis-aligned boxes built from center and
            // size, with no layer mask, rotation or scale. Unity tests every collider type and
            // applies the transform's rotation and scale.
            foreach (var box in Object.FindObjectsByType<BoxCollider>(FindObjectsSortMode.None).Where(b => b.enabled))
            {
                var c = box.transform.position + box.center;
                // near starts at 0, so a box that holds the ray's origin is hit at distance 0,
                // while Unity does not report colliders that the ray starts inside. Hits here also
                // carry only collider and distance.
                float near = 0, far = maxDistance;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis], lo = c[axis] - box.size[axis] / 2, hi = c[axis] + box.size[axis] / 2;
                    if (Math.Abs(d) < 1e-9f)
                    {
                        miss = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (!miss)
                {
                    hits.Add(new RaycastHit { collider = box, distance = near });
                }
            }
            return hits.ToArray();
        }
    }

    /// <summary>An orthographic camera looking along +z; the host sets its screen size.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public int pixelWidth = 800, pixelHeight = 600;

        /// <summary>
        /// Returns any Camera in the scene, whatever its tag, unlike Unity, which gives the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindAnyObjectByType<Camera>();

        float Unit => orthographicSize * 2 / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * Unit, c.y + (p.y - pixelHeight / 2f) * Unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3((w.x - c.x) / Unit + pixelWidth / 2f, (w.y - c.y) / Unit + pixelHeight / 2f, w.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), new Vector3(0, 0, 1));
    }

    public class Sprite : Object
    {
        public Rect rect;

        /// <summary>A blank placeholder picture of the given size.</summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            rect = new Rect(0, 0, width, height);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public int sortingOrder;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Stands in for the sound device: nothing is heard; each sound is reported through Played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] bool playing;

        public static event Action<AudioSource, AudioClip, float> Played;

        /// <summary>
        /// Stays true after Play until Stop is called, even for a clip that does not loop, unlike
        /// Unity, where isPlaying turns false when the clip ends.
        /// </summary>
        public bool isPlaying => playing;

        public void Play()
        {
            playing = clip != null;
            if (playing)
            {
                Played?.Invoke(this, clip, volume);
            }
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) => Played?.Invoke(this, oneShot, volume * volumeScale);
    }

    public enum SystemLanguage { English, Japanese }

    public static class Application
    {
        public static SystemLanguage systemLanguage = FromEnvironment();
        public static string version = "1.0";
        public static int targetFrameRate = -1;
        static string dataPath;

        static SystemLanguage FromEnvironment()
        {
            var lang = new[] { "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable).FirstOrDefault(v => !string.IsNullOrEmpty(v))
                ?? CultureInfo.CurrentUICulture.Name;
            return lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
        }

        /// <summary>PERSISTENT_DATA_PATH, if set, else a per-user folder; the host may set it.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = dataPath ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "escape-puzzle");
                Directory.CreateDirectory(path);
                return path;
            }
            set => dataPath = value;
        }

        /// <summary>There is no browser: the URL is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the console unless the host points it elsewhere.</summary>
        public static Action<string> output = Console.WriteLine;

        public static void Log(object message) => output(message?.ToString());
        public static void LogWarning(object message) => output("Warning: " + message);
        public static void LogError(object message) => output("Error: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity shows it above the field in the Inspector.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point relative to the rectangle's own screen position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The offset is in screen pixels, ignoring the rectangle's scale and rotation, and
            // true is returned every time. Unity gives the point in the rectangle's local units
            // and returns false when the screen point cannot reach the rectangle's plane.
            Vector2 origin = cam == null ? rect.position : cam.WorldToScreenPoint(rect.position);
            localPoint = new Vector2(screenPoint.x - origin.x, screenPoint.y - origin.y);
            return true;
        }
    }
}
