// Stand-in for Unity's look, sound, camera, input and UI (UnityEngine, UnityEngine.UI,
// UnityEngine.Audio): each keeps its state for the host and tests to read; nothing is drawn or played.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
        internal Material Copy() { var m = new Material { color = color, name = name }; foreach (var o in offsets) m.offsets[o.Key] = o.Value; foreach (var s in scales) m.scales[s.Key] = s.Value; return m; }
    }

    public class Renderer : Behaviour
    {
        Material own;
        /// <summary>
        /// On first use this creates a blank white Material, whereas Unity returns an instantiated
        /// copy of the renderer's assigned material.
        /// </summary>
        public Material material => own ??= new Material();
        internal override Component Copy() { var r = (Renderer)base.Copy(); r.own = own?.Copy(); return r; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public enum LightType { Directional, Point }
    public enum LightShadows { None, Hard }

    public class Light : Behaviour
    {
        public LightType type;
        public Color color = Color.white;
        public LightShadows shadows;
    }

    public class Canvas : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f, startSpeed = 5f;
    }

    public class Cloth : Component
    {
        public Vector3 externalAcceleration;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>The last trigger set, for the host to read.</summary>
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; set by the host.</summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        /// <summary>What was played, for the host to read.</summary>
        public List<AudioClip> played = new List<AudioClip>();
        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip c) => played.Add(c);
        /// <summary>
        /// The body is empty, so nothing is recorded. Unity creates a temporary object with an
        /// AudioSource that plays the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
        internal override Component Copy() { var a = (AudioSource)base.Copy(); a.played = new List<AudioClip>(); return a; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main => Host.Live().Where(g => g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        // The camera-space point of a screen position at depth z.
        Vector3 Local(Vector3 p, float z)
        {
            float t = System.MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3((2 * p.x / Screen.width - 1) * t * Screen.width / Screen.height * z, (2 * p.y / Screen.height - 1) * t * z, z);
        }

        /// <summary>
        /// The ray starts at the camera's position. Unity starts it on the camera's near clip
        /// plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * Local(position, 1));
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * Local(position, position.z);
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public enum KeyCode { None, Space }
    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouse, mouseBefore;
        public static Vector3 mousePosition;
        /// <summary>The touches of this frame; set by the host.</summary>
        public static Touch[] touches = new Touch[0];

        /// <summary>Host: holds a key down or lets it go.</summary>
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        /// <summary>Host: presses or releases the mouse button at a screen position.</summary>
        public static void SetMouse(bool down, Vector3 position) { mouse = down; mousePosition = position; }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false, unlike in Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse && !mouseBefore;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouse && mouseBefore;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        internal static void EndFrame() => mouseBefore = mouse;
        internal static void Reset() { keys.Clear(); mouse = mouseBefore = false; touches = new Touch[0]; }
    }

    public static class GUI
    {
        // True in the frame the mouse is released inside the rectangle; GUI y runs downward.
        public static bool Button(Rect position, string text) =>
            Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public AudioMixer(string name, params string[] groupNames)
        {
            this.name = name;
            foreach (string g in groupNames) groups.Add(new AudioMixerGroup { name = g, audioMixer = this });
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath) => groups.Where(g => g.name.Contains(subPath)).ToArray();
        /// <summary>
        /// Any name is stored and true is always returned, whereas Unity returns false for a
        /// parameter that is not exposed.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}
