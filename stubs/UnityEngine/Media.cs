// Stand-in for the Unity engine (not the engine itself): camera, input, rendering, animation, audio
// and saved preferences. Nothing is drawn or heard: art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The camera tagged MainCamera.
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        // One screen unit to one world unit, screen (0,0) at the camera's centre.
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    // Set by the host for one frame. There is no touch screen: only the mouse.
    public static class Input
    {
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount => 0;

        public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, default);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipY;
        public Vector2 size;

        public override Bounds bounds => new Bounds(transform.position, size);
    }

    public class TrailRenderer : Renderer { }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public class AudioClip : Object { }

    // Plays until stopped or paused: a blank clip has no end.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        float level = 1;
        bool paused;

        public bool isPlaying { get; private set; }

        // Kept within 0 and 1, as Unity keeps it.
        public float volume
        {
            get => level;
            set => level = Math.Clamp(value, 0f, 1f);
        }

        public void Play()
        {
            isPlaying = true;
            paused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                isPlaying = false;
                paused = true;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                Play();
            }
        }

        public void Stop() => isPlaying = paused = false;
    }

    // Kept in a plain file in the working folder, read at first use and written by Save.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> store;

        static Dictionary<string, string> Store => store ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Store.ContainsKey(key);

        public static int GetInt(string key) => Store.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;

        public static float GetFloat(string key) =>
            Store.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;

        public static void SetInt(string key, int value) => Store[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void SetFloat(string key, float value) => Store[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void Save() => File.WriteAllLines(FileName, Store.Select(p => p.Key + "=" + p.Value));

        public static void DeleteAll() => Store.Clear();
    }
}
