// Stands in for the Unity engine: time, input, saved preferences, the application, the log, scene
// loading and the coroutine yield instructions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine {

    public static class Time {
        static int _frameCount;

        public static int frameCount { get { return _frameCount; } internal set { _frameCount = value; } }
        /// <summary>A fixed step of 1/60 s, so runs repeat.</summary>
        public static float deltaTime { get { return 1f / 60; } }
        /// <summary>
        /// The time is derived from the frame count, so it advances exactly 1/60 s per frame,
        /// whereas Unity's time follows real frame durations.
        /// </summary>
        public static float time { get { return _frameCount / 60f; } }
    }

    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input {
        static readonly Dictionary<string, int> _heldSince = new Dictionary<string, int>();
        static readonly Dictionary<string, int> _releasedAt = new Dictionary<string, int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 accelerationField;
        internal static Touch[] touchesField = new Touch[0];
        internal static Vector3 mousePositionField;

        internal static void Clear() {
            _heldSince.Clear();
            _releasedAt.Clear();
            axes.Clear();
            accelerationField = Vector3.zero;
            touchesField = new Touch[0];
            mousePositionField = Vector3.zero;
        }

        /// <summary>Set between frames: a press or release counts from the next frame.</summary>
        internal static void Set(string name, bool held) {
            if (held && !_heldSince.ContainsKey(name)) {
                _heldSince[name] = Time.frameCount + 1;
            } else if (!held && _heldSince.ContainsKey(name)) {
                _heldSince.Remove(name);
                _releasedAt[name] = Time.frameCount + 1;
            }
        }

        static bool held(string name) {
            int since;
            return _heldSince.TryGetValue(name, out since) && since <= Time.frameCount;
        }

        static bool down(string name) {
            int since;
            return _heldSince.TryGetValue(name, out since) && since == Time.frameCount;
        }

        static bool up(string name) {
            int at;
            return _releasedAt.TryGetValue(name, out at) && at == Time.frameCount;
        }

        public static bool GetKeyDown(KeyCode key) { return down("key:" + key); }
        /// <summary>
        /// An unknown button name gives false here. Unity throws an ArgumentException for a button
        /// that isn't set up in the input manager.
        /// </summary>
        public static bool GetButton(string name) { return held(name); }
        public static bool GetButtonDown(string name) { return down(name); }

        /// <summary>
        /// An axis that was never set reads 0 here, where Unity throws for an axis name the input
        /// manager doesn't define.
        /// </summary>
        public static float GetAxisRaw(string name) {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0;
        }

        public static Vector3 acceleration { get { return accelerationField; } }
        public static int touchCount { get { return touchesField.Length; } }
        public static Touch GetTouch(int index) { return touchesField[index]; }
        public static Vector3 mousePosition { get { return mousePositionField; } }
        public static bool GetMouseButton(int button) { return held("mouse" + button); }
        public static bool GetMouseButtonDown(int button) { return down("mouse" + button); }
        public static bool GetMouseButtonUp(int button) { return up("mouse" + button); }
    }

    /// <summary>In memory; saved to the host's file, when it names one, at every change.</summary>
    public static class PlayerPrefs {
        static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

        internal static void Load(IEnumerable<string> lines) {
            _ints.Clear();
            foreach (string line in lines) {
                int eq = line.LastIndexOf('=');
                int v;
                if (eq > 0 && int.TryParse(line.Substring(eq + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                    _ints[line.Substring(0, eq)] = v;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) {
            int v;
            return _ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) {
            _ints[key] = value;
            Save();
        }

        public static void Save() {
            EngineHost.SavePrefs(_ints.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application {
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static bool isEditor { get { return false; } }

        /// <summary>
        /// This only logs the address. Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.Print("OpenURL: " + url); }

        /// <summary>
        /// Unity ends the player here. This stub only logs and raises the host's QuitRequested
        /// flag.
        /// </summary>
        public static void Quit() {
            EngineHost.Print("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class Debug {
        public static void Log(object message) { EngineHost.Print(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { EngineHost.Print("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { EngineHost.Print("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { }

    public class AsyncOperation : YieldInstruction {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement {

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager {
        /// <summary>Builds the scene the host registered under that name; done when it returns.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) {
            // The mode argument is ignored, so Additive and Single load the same way. Unity's
            // Single mode unloads the scenes already open.
            if (!EngineHost.LoadScene(sceneName)) {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded.");
                return null;
            }
            return new AsyncOperation { isDone = true };
        }
    }
}
