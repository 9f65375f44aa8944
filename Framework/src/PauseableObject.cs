using System;
using UnityEngine;

/// <summary>
/// Disabled while the game is paused (OptionMenu). The state after the pause ends it: Ingame gives
/// back the enabled value from before the pause, any other state leaves enabled to the subclass.
/// </summary>
public class PauseableObject : MonoBehaviour {

    private bool _paused;
    private bool _enabledBeforePause;

    protected virtual void Start() {
        CoreManager.Instance.OnGameStateEvent += onGameState;
    }

    protected virtual void OnDestroy() {
        if (CoreManager.Instance != null)
            CoreManager.Instance.OnGameStateEvent -= onGameState;
    }

    public virtual void onGameState(GameState state) {
        if (state == GameState.OptionMenu) {
            if (!_paused) {
                _paused = true;
                _enabledBeforePause = enabled;
                enabled = false;
            }
        } else if (_paused) {
            _paused = false;
            if (state == GameState.Ingame)
                enabled = _enabledBeforePause;
        }
    }
}
