using System;

/// <summary>
/// CoreManager uses this enum
/// </summary>
public enum GameState {
    MainMenu,
    Loading,
    Ingame,
    Crashed,
    OptionMenu,
    ReachToHalfway
}

/// <summary>
/// InputManager and UI_BaseClass use this enum
/// </summary>
public enum MouseOrTouchType {
    Down,
    Up,
    Stay,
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
