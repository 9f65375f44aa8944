/*
 * Mirrors Unity's Debug.Log, LogWarning and LogError onto an in-scene TextMesh that shows the
 * latest messages. The static methods write to the console and raise a static event. Each Logger
 * instance subscribes to that event in Awake and unsubscribes in OnDestroy. Messages logged while
 * no instance is subscribed reach only the console.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Display all Debug.Log.. methods
/// </summary>
public class Logger : MonoBehaviour {

    public Vector2 Position = new Vector2(0.01f, 0.75f);

    /// <summary>
    /// Static, so every live Logger receives every message and keeps its own list of lines.
    /// </summary>
    private static event LogEvent OnLogUpdateEvent;

    private const int DisplayLineCount = 5;
    private readonly List<string> _displayLines = new List<string>();
    private TextMesh _logText;

    private void Awake() {
        GameObject g = new GameObject("LogDisplay");
        g.transform.parent = this.transform;
        // Position is read only here, so changing it after Awake does not move the display.
        g.transform.localPosition = Position;
        _logText = g.AddComponent<TextMesh>();
        // The static event would otherwise keep a reference to this component after it is
        // destroyed, which is why OnDestroy removes the handler.
        OnLogUpdateEvent += LogDisplay_OnDisplayLogUpdateEvent;
    }

    private void OnDestroy() {
        OnLogUpdateEvent -= LogDisplay_OnDisplayLogUpdateEvent;
    }

    /// <summary>
    /// Keeps a rolling window: when a sixth message arrives, the oldest is dropped, so at most five
    /// lines are joined with newlines.
    /// </summary>
    private void LogDisplay_OnDisplayLogUpdateEvent(object message) {
        _displayLines.Add(Convert.ToString(message));
        if (_displayLines.Count > DisplayLineCount)
            _displayLines.RemoveAt(0);
        _logText.text = string.Join("\n", _displayLines);
    }

    public static void Log(object message) {
        Log(message, null);
    }

    public static void Log(object message, UnityEngine.Object context) {
        updateDisplayLogs(message);
        if (context != null)
            Debug.Log(message, context);
        else
            Debug.Log(message);
    }

    public static void LogWarning(object message) {
        LogWarning(message, null);
    }

    public static void LogWarning(object message, UnityEngine.Object context) {
        updateDisplayLogs(message);
        if (context)
            Debug.LogWarning(message, context);
        else
            Debug.LogWarning(message);
    }

    public static void LogError(object message) {
        LogError(message, null);
    }

    public static void LogError(object message, UnityEngine.Object context) {
        updateDisplayLogs(message);
        if (context)
            Debug.LogError(message, context);
        else
            Debug.LogError(message);
    }

    private static void updateDisplayLogs(object message) {
        // The null check covers the case where no Logger exists, since raising an event with no
        // handlers would throw.
        if (OnLogUpdateEvent != null)
            OnLogUpdateEvent(message);
    }

    private delegate void LogEvent(object message);
}
