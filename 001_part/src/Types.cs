using System;

/// <summary>
/// CoreManager uses this enum
/// </summary>
public enum GameState {
    ReadyGame,
    CloseGame,
    PauseGame,
    ResumeGame,
    StartGame
}

/// <summary>
/// TouchReceiver and TouchManager uses this enum
/// </summary>
public enum MouseOrTouchType {
    TouchOrMouseDown,
    DetouchOrMouseUp,
    TouchingOrHold,
    Cancel
}

/// <summary>
/// Used in WaitManager class
/// </summary>
public struct TimeLimit {
    /// <summary>
    /// Time to finish your job.
    /// </summary>
    public float finishTime;
    /// <summary>
    /// Delegate for calling when the time is up.
    /// </summary>
    public WaitManager.waitDelegate finished;
    /// <summary>
    /// wait for at least N times.
    /// </summary>
    public int count;
    /// <summary>
    /// Arguments
    /// </summary>
    public object[] arg;
}
