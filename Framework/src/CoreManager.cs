using System;
using UnityEngine;

/// <summary>
/// Holds the game's current state and tells every listener when it changes.
/// </summary>
public class CoreManager : MonoBehaviour {

    public delegate void GameStateEvent(GameState state);
    public event GameStateEvent OnGameStateEvent;

    public static readonly Vector2 Vector2Up = new Vector2(0, 1);
    public static readonly Vector3 Vector3One = new Vector3(1, 1, 1);

    private GameState _currentState = GameState.MainMenu;
    public GameState CurrentState { get { return _currentState; } }

    private static CoreManager _reference;
    public static CoreManager Instance { get { return _reference; } }

    public static bool IsPhoneDevice {
        get {
            return Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }

    void Awake() {
        _reference = this;
    }

    /// <summary>
    /// The state is set before the listeners run, so they read it through CurrentState too.
    /// </summary>
    public void SetState(GameState state) {
        _currentState = state;
        if (OnGameStateEvent != null)
            OnGameStateEvent(state);
    }
}
