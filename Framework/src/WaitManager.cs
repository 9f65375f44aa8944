using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls a delegate with its count once the given seconds of game time have passed.
/// </summary>
public class WaitManager : MonoBehaviour {

    public delegate void waitDelegate(int count);

    private readonly List<TimeLimit> _waits = new List<TimeLimit>();
    private readonly List<TimeLimit> _due = new List<TimeLimit>();

    private static WaitManager _reference;
    public static WaitManager Instance { get { return _reference; } }

    void Awake() {
        _reference = this;
    }

    public void Wait(float seconds, waitDelegate d, int count) {
        TimeLimit limit = new TimeLimit();
        limit.finishTime = Time.time + seconds;
        limit.finished = d;
        limit.count = count;
        _waits.Add(limit);
    }

    void Update() {
        // Due waits are taken out before any is called; waits added by the callbacks are checked
        // from the next frame on.
        float now = Time.time;
        _due.Clear();
        for (int i = 0; i < _waits.Count; ) {
            if (_waits[i].finishTime <= now) {
                _due.Add(_waits[i]);
                _waits.RemoveAt(i);
            } else {
                i++;
            }
        }
        foreach (TimeLimit limit in _due) {
            limit.finished(limit.count);
        }
        _due.Clear();
    }
}
