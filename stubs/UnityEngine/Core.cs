// Stand-in for the Unity engine's services and simple components: Time, Debug, PlayerPrefs (kept in
// memory), Application, Input (keys the host presses), Camera, audio, Animator, Collider, Canvas,
// CanvasGroup, asset types (blank placeholders) and the editor attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get { return (float)Engine.now; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static string productName = "Game";
        public static string identifier = "com.example.game";
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// In this stub isPlaying stays true once Play is called, while Unity's turns false when
        /// the clip ends or the source is stopped.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class AudioListener : Behaviour { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly List<string> triggers = new List<string>();
        public void SetFloat(string parameter, float value) { floats[parameter] = value; }
        public float GetFloat(string parameter) { return floats.TryGetValue(parameter, out float v) ? v : 0; }
        /// <summary>
        /// This stub only records triggers and plays nothing, unlike Unity's Animator, where
        /// triggers drive state transitions.
        /// </summary>
        public void SetTrigger(string parameter) { triggers.Add(parameter); }
    }

    public class Collider : Component { }
    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true, interactable = true;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Mesh : Object { }
    public class RuntimeAnimatorController : Object { }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
