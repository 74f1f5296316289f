// Stand-in for UnityEngine's static services: Time, Application, Resources, PlayerPrefs (in
// memory), Debug (prints), Input (set through Host), Screen, AudioListener, RenderSettings and
// the immediate-mode GUI (draws nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Time moves only when Host.Step calls Advance, and Input reads the touches and mouse state
    /// held in Host, so both change between frames and not in real time.
    /// </summary>
    public static class Time
    {
        public static float deltaTime, fixedDeltaTime, unscaledDeltaTime, time, unscaledTime;
        public static float timeScale = 1;
        public static int frameCount;
        internal static double timeExact;

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            // Unlike Unity, where fixedDeltaTime is a fixed step that timeScale leaves alone, this
            // stub overwrites it every frame with the scaled frame time, so it always equals
            // deltaTime.
            deltaTime = fixedDeltaTime = frame * timeScale;
            timeExact += deltaTime;
            time = (float)timeExact;
            unscaledTime += frame;
        }

        internal static void Reset()
        {
            deltaTime = fixedDeltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            timeExact = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        /// <summary>Loads the scene at the start of the next frame.</summary>
        public static void LoadLevel(string name) { Host.LoadLevel(name); }

        /// <summary>Prints the address; nothing is opened.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.Resource(path); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        /// <summary>
        /// Save does nothing in this stub, and values last only until DeleteAll, while Unity writes
        /// them to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        /// <summary>Set false to keep the log quiet (tests).</summary>
        public static bool print = true;

        public static void Log(object message) { if (print) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (print) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static int touchCount { get { return Host.touches.Count; } }
        public static Touch[] touches { get { return Host.touches.ToArray(); } }
        public static Touch GetTouch(int index) { return Host.touches[index]; }
        public static Vector3 mousePosition { get { return Host.mousePosition; } }
        /// <summary>
        /// This stub knows only button 0 and always reports buttons 1 and 2 as up, while Unity
        /// reports them too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Host.mouseButton; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Host.mouseButton && !Host.mouseButtonBefore; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !Host.mouseButton && Host.mouseButtonBefore; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain fields that code may overwrite, unlike Unity, where width and height are
        /// read-only and give the real window size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static float ambientIntensity = 1;
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIStyle { }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            return Slide(position, value, leftValue, rightValue, false);
        }
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
        {
            return Slide(position, value, topValue, bottomValue, true);
        }
        // Follows a touch inside position, or the mouse held inside it, along the rect (GUI y
        // from the top); otherwise clamps the value.
        static float Slide(Rect position, float value, float from, float to, bool vertical)
        {
            List<Vector2> points = new List<Vector2>();
            foreach (Touch t in Input.touches) points.Add(t.position);
            if (Input.GetMouseButton(0)) points.Add(Input.mousePosition);
            foreach (Vector2 p in points)
            {
                Vector2 gui = new Vector2(p.x, Screen.height - p.y);
                if (position.Contains(gui))
                    return Mathf.Lerp(from, to, vertical ? (gui.y - position.y) / position.height : (gui.x - position.x) / position.width);
            }
            return Mathf.Clamp(value, Mathf.Min(from, to), Mathf.Max(from, to));
        }
    }
}
