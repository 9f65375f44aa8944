using System;
using UnityEngine;

/// <summary>
/// A cooldown of duration seconds, started by ResetTimer.
/// </summary>
public class TimerActivator : MonoBehaviour {

    [SerializeField]
    private float duration = 300;

    private float _endTime;
    private bool _started;

    /// <summary>
    /// Seconds left, 0 when the timer was never started or has run out.
    /// </summary>
    public float GetRemainTime() {
        if (!_started)
            return 0;
        return Mathf.Max(0, _endTime - Time.time);
    }

    public void ResetTimer() {
        _started = true;
        _endTime = Time.time + duration;
    }
}
