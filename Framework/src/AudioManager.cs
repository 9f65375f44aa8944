using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects by clip index on AudioSources of its own object. Clips: 0 shot, 1 engine,
/// 2 crash, 3 hit, 4 empty-fuel crash, 5 fuel alarm, 6 fuel filling, 7 fuel full, 8 click, 9 coins,
/// 10 life. Each play gets a new id; an id whose sound has ended, or -1, touches nothing.
/// </summary>
public class AudioManager : MonoBehaviour {

    public AudioClip[] ClipsArr;

    private readonly List<AudioSource> _sources = new List<AudioSource>();
    private readonly List<int> _sourceIds = new List<int>();
    private int _lastId;

    private static AudioManager _reference;
    public static AudioManager Instance { get { return _reference; } }

    void Awake() {
        _reference = this;
    }

    void Start() {
        CoreManager.Instance.OnGameStateEvent += onGameState;
    }

    void OnDestroy() {
        if (CoreManager.Instance != null)
            CoreManager.Instance.OnGameStateEvent -= onGameState;
    }

    private void onGameState(GameState state) {
        // Every sound stops on pause; the Fighter starts its engine again on Ingame.
        if (state == GameState.OptionMenu) {
            foreach (AudioSource source in _sources)
                source.Stop();
        }
    }

    public int PlaySFX(int index, float volume) {
        int slot = -1;
        for (int i = 0; i < _sources.Count; i++) {
            if (!_sources[i].isPlaying) {
                slot = i;
                break;
            }
        }
        if (slot < 0) {
            _sources.Add(gameObject.AddComponent<AudioSource>());
            _sourceIds.Add(0);
            slot = _sources.Count - 1;
        }
        AudioSource source = _sources[slot];
        source.clip = ClipsArr[index];
        source.volume = volume;
        source.pitch = 1f;
        source.loop = index == 1 || index == 5 || index == 6;
        source.Play();
        _sourceIds[slot] = ++_lastId;
        return _lastId;
    }

    public void StopSFX(int id) {
        AudioSource source = find(id);
        if (source != null)
            source.Stop();
    }

    public bool IsPlayingSFX(int id) {
        return find(id) != null;
    }

    public void SetSFXPitch(int id, float pitch) {
        AudioSource source = find(id);
        if (source != null)
            source.pitch = pitch;
    }

    /// <summary>
    /// The source still playing the sound of this id, or null.
    /// </summary>
    private AudioSource find(int id) {
        if (id <= 0)
            return null;
        for (int i = 0; i < _sources.Count; i++) {
            if (_sourceIds[i] == id)
                return _sources[i].isPlaying ? _sources[i] : null;
        }
        return null;
    }
}
