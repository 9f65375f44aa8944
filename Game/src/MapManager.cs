/*
 * Loads map scenes additively and keeps three map roots as a chain: previous, current and next.
 * Each loaded map scene hands its root over through LoadedMapTr, and the iLoadMap coroutine takes
 * it and places it at a fixed height. When CoreManager raises the Loading state, the camera is
 * reset and missing maps are loaded. The start pieces and the two background transforms are then
 * set by map parity. LoadAsyncMaps advances the chain by one map, shifts everything down, wraps
 * the map number and saves it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MapManager : MonoBehaviour
{
    //--------------------------------
    // PUBLIC PARAMETERS
    //--------------------------------
    public int MaxNumberOfMaps;
    public GameObject MapStartLight;
    public GameObject MapStartDark;
    public Transform LightMapBack01;
    public Transform LightMapBack02;
    public Transform GameCameraTr;
    //--------------------------------
    private Transform _loadedMapTr;
    /// <summary>
    /// LoadAsyncMaps rotates this chain: next becomes current, current becomes previous, and
    /// previous is destroyed on the next advance or on Loading.
    /// </summary>
    private Transform _prevMapTr;
    private Transform _currentMapTr;
    private Transform _nextMapTr;
    //--------------------------------

    private Vector3 _lightMapBack01EvenPos;
    private Vector3 _lightMapBack02EvenPos;
    private Vector3 _lightMapBack01OddPos;
    private Vector3 _lightMapBack02OddPos;
    private Vector3 _gameCameraResetPos;
    private int _currentMapId;

    //--------------------------------
    // REFRENCE
    //--------------------------------
    //--------------------------------
    public Transform LoadedMapTr { set { _loadedMapTr = value; } }
    //--------------------------------
    private static MapManager _reference = null;
    public static MapManager Instance
    {
        get
        {
            return _reference;
        }
    }
    //--------------------------------
    // UNITY NATIVE METHODS
    //--------------------------------
    void Awake()
    {
        _reference = this;
        _gameCameraResetPos = GameCameraTr.position;

        // Even positions are the odd ones moved by the same -3283.2 step LoadAsyncMaps applies:
        // 85.2 - 3283.2 = -3198 and 6651.6 - 3283.2 = 3368.4. The z value keeps the scene setting.
        _lightMapBack01EvenPos = new Vector3(0.0f, -3198, LightMapBack01.position.z);
        _lightMapBack02EvenPos = new Vector3(0.0f, 3368.4f, LightMapBack02.position.z);

        _lightMapBack01OddPos = new Vector3(0.0f, 85.2f, LightMapBack01.position.z);
        _lightMapBack02OddPos = new Vector3(0.0f, 6651.6f, LightMapBack02.position.z);
    }
    //----------------------------
    // Use this for initialization
    void Start()
    {
        CoreManager.Instance.OnGameStateEvent += onGameState;
    }
    //----------------------------
    void OnDestroy()
    {
        CoreManager.Instance.OnGameStateEvent -= onGameState;
    }
    //----------------------------
    private void onGameState(GameState tState)
    {
        switch (tState)
        {
            case GameState.Loading:
                GameCameraTr.position = _gameCameraResetPos;
                // The next map is missing on the first Loading and after SetMapsForNewGame;
                // otherwise the chain from the last advance is reused.
                if (_nextMapTr == null)
                {
                    // With no current map, iLoadMap first loads map CurrentMapId, then
                    // CurrentMapId + 1; for CurrentMapId 3 that loads map3, then map4.
                    StartCoroutine(iLoadMap(CurrentMapId + 1));
                }

                // Parity comes from the low bit: 4 & 1 is 0, so map 4 takes the even layout, while
                // 3 & 1 is 1, the odd one.
                if ((CurrentMapId & 1) == 0)
                {
                    MapStartLight.SetActive(false);
                    MapStartDark.SetActive(true);
                    LightMapBack01.position = _lightMapBack01EvenPos;
                    LightMapBack02.position = _lightMapBack02EvenPos;
                }
                else
                {
                    MapStartLight.SetActive(true);
                    MapStartDark.SetActive(false);
                    LightMapBack01.position = _lightMapBack01OddPos;
                    LightMapBack02.position = _lightMapBack02OddPos;
                }
                if (_prevMapTr)
                {
                    Destroy(_prevMapTr.gameObject);
                }
                break;
        }
    }
    //--------------------------------
    // PUBLIC METHODS
    //--------------------------------
    public int CurrentMapId
    {
        get { return _currentMapId; }
        set
        {
            _currentMapId = value;
            GameScene.Instance.MapNumberText.text = "MAP " + value.ToString();
        }
    }
    /// <summary>
    /// Clears current and next so the next Loading reloads both through iLoadMap; the previous map
    /// is left for Loading to destroy.
    /// </summary>
    public void SetMapsForNewGame()
    {
        if (_currentMapTr)
        {
            Destroy(_currentMapTr.gameObject);
        }
        if (_nextMapTr)
        {
            Destroy(_nextMapTr.gameObject);
        }
        _currentMapTr = _nextMapTr = null;
    }
    //----------------------------
    public void LoadAsyncMaps()
    {
        MapStartLight.SetActive(false);
        MapStartDark.SetActive(false);
        if (_prevMapTr)
        {
            Destroy(_prevMapTr.gameObject);
        }
        // Next stays null until iLoadMap fills it, and both remaining maps are moved below, so
        // current and previous must exist here.
        _prevMapTr = _currentMapTr;
        _currentMapTr = _nextMapTr;
        _nextMapTr = null;
        // The increment writes the property once, then the wrap writes it again: with
        // MaxNumberOfMaps 5, map 5 becomes 6, which is over 5, so 1.
        CurrentMapId = (++CurrentMapId > MaxNumberOfMaps) ? 1 : CurrentMapId;
        LastMapId = CurrentMapId;
        // Camera and maps move together, keeping their layout; the new current map drops from y
        // 3368.4, where iLoadMap parks next maps, to 85.2, a fresh current map's height.
        GameCameraTr.Translate(0.0f, -3283.2f, 0.0f);
        _prevMapTr.Translate(0.0f, -3283.2f, 0.0f);
        _currentMapTr.Translate(0.0f, -3283.2f, 0.0f);

        if ((CurrentMapId & 1) == 0)
        {
            LightMapBack01.position = _lightMapBack01EvenPos;
            LightMapBack02.position = _lightMapBack02EvenPos;
        }
        else
        {
            LightMapBack01.position = _lightMapBack01OddPos;
            LightMapBack02.position = _lightMapBack02OddPos;
        }
        if (CurrentMapId < MaxNumberOfMaps)
        {
            StartCoroutine(iLoadMap(CurrentMapId + 1));
        }
        else
        {
            StartCoroutine(iLoadMap(1));
        }
    }
    //----------------------------
    private IEnumerator iLoadMap(int nextMapId)
    {
        if (_currentMapTr == null)
        {
            yield return SceneManager.LoadSceneAsync("map" + (nextMapId - 1).ToString() , LoadSceneMode.Additive);
            // The scene registers its root in its own Start, which may not have run when loading
            // completes, so one end-of-frame wait is given first.
            if (!_loadedMapTr)
            {
                yield return new WaitForEndOfFrame();
            }
            _currentMapTr = _loadedMapTr;
            _loadedMapTr = null;
            _currentMapTr.position = new Vector3(0.0f, 85.2f, 0.0f);
        }
        if (nextMapId > MaxNumberOfMaps)
        {
            nextMapId = 1;
        }
        yield return SceneManager.LoadSceneAsync("map" + nextMapId.ToString(), LoadSceneMode.Additive);
        if (!_loadedMapTr)
        {
            yield return new WaitForEndOfFrame();
        }
        _nextMapTr = _loadedMapTr;
        _loadedMapTr = null;
        // The next map is parked above the current one, at the height that LoadAsyncMaps shifts
        // down to 85.2.
        _nextMapTr.position = new Vector3(0.0f, 3368.4f, 0.0f);
    }
    //--------------------------------
    public int LastMapId
    {
        get
        {
            // Returns -1 when no map has been saved yet.
            return PlayerPrefs.GetInt("LastMapId", -1);
        }
        set
        {
            PlayerPrefs.SetInt("LastMapId", value);
        }
    }
    //----------------------------
}
