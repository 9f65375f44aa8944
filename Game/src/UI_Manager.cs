/*
 * Turns player input into game actions and menu changes through singleton managers. Keyboard and
 * joystick input is read every frame, UI touches arrive through ReceiveMouseTouchEvent keyed by
 * button id, and focus and pause callbacks feed a shared handler. A rewarded video works in two
 * steps: the caller stores a reward id in _myVideoAdStateId, then AdManager plays the ad and calls
 * back AdManager_OnVideoAdFinishedEvent, which pays out by that id. Rating works the same way
 * across time: openRate records a timestamp, and the next return to the app pays coins if the
 * player stayed away long enough. Start reads GameScene.Instance, so GameScene must exist before
 * this component starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class UI_Manager : MonoBehaviour
{
    /// <summary>
    /// These counters count focus and pause callbacks and are shown in GameScene text fields. Each
    /// is incremented before it is displayed, so the first call shows 1.
    /// </summary>
    int _focusFalseC = 0;
    int _focusTrueC = 0;
    int _pauseFalseC = 0;
    int _pauseTrueC = 0;

    #region singelton

    /// <summary>
    /// Set in Awake, so Instance is null until Awake has run. If more than one UI_Manager wakes,
    /// the last one to wake is kept.
    /// </summary>
    static UI_Manager _reference = null;
    public static UI_Manager Instance { get { return _reference; } }
    void Awake() { _reference = this; }

    #endregion

    /// <summary>
    /// Chooses the reward that AdManager_OnVideoAdFinishedEvent pays: 0 nothing, 1 continue after
    /// game over, 2 and 4 coins, 3 one extra life. It is set just before each PlayVideoAd call so
    /// the callback reads the right value.
    /// </summary>
    int _myVideoAdStateId = 0;

    ///Input
    ///<summary>
    ///The lowest value of axis that UI controller uses it to count it work out
    ///</summary>
    [SerializeField]
    float _joystickStableValue = 0.25f;

    /// <summary>
    /// Latched direction states. Each one flips only when a press starts, or when both the button
    /// and the axis have released. Update therefore writes the matching MyFighter flag only on a
    /// change, not every frame.
    /// </summary>
    bool _leftPressed = false;
    bool _rightPressed = false;
    bool _upPressed = false;
    bool _downPressed = false;

    /// <summary>
    /// Callback handed to PlayVideoAd. Input is turned back on before the shown check, so it is
    /// restored even when the ad was not shown, undoing the disable in iShowAd. Only a shown ad
    /// pays the reward chosen by _myVideoAdStateId.
    /// </summary>
    private void AdManager_OnVideoAdFinishedEvent(bool shown)
    {
        InputManager.Instance.EnableInput = true;
        if (!shown)
            return;

        switch (_myVideoAdStateId)
        {
            case 0://Do nothing
                break;
            case 1://Continue
                // Continue resumes play: the state moves to Loading and the game over menu is
                // hidden.
                CoreManager.Instance.SetState(GameState.Loading);
                GameScene.Instance.GameOverMenuObj.SetActive(false);
                AudioManager.Instance.PlaySFX(10, 1f);
                break;
            case 2://Win coins
                // Video coins are doubled while FreeCoinsX2 is on. For example, VideoCoins 50 adds
                // 100 coins, or 50 without the doubler.
                ShopManager.Instance.CoinsCount += ShopManager.Instance.VideoCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1);
                AudioManager.Instance.PlaySFX(9, 1f);
                break;
            case 3://Win 1 extra life
                // LastLifeCount is updated as well, because ContinueToSettingsMenu restores
                // LifeCount from it and the extra life would otherwise be lost.
                GameScene.Instance.LifeCount++;
                GameScene.Instance.LastLifeCount = GameScene.Instance.LifeCount;
                AudioManager.Instance.PlaySFX(10, 1f);
                break;
            case 4://Win coins
                ShopManager.Instance.CoinsCount += ShopManager.Instance.VideoCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1);
                AudioManager.Instance.PlaySFX(9, 1f);
                break;
        }
    }
    void Start()
    {
        // Keeps the retro control point at the same depth as its background. Touch handling in
        // case 32 then changes only x and y of _retroControlPointPos.
        _retroControlPointPos.z = GameScene.Instance.RetroControlBackTr.position.z;
        GameScene.Instance.ShowVideoBtn();

    }

    // Update is called once per frame
    void Update()
    {
        //Escape
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape pauses while in game or loading. From a menu state it asks to quit only when
            // the main menu itself is showing.
            switch (CoreManager.Instance.CurrentState)
            {
                case GameState.Ingame:
                case GameState.Loading:
                    pauseResume(true);
                    break;
                case GameState.MainMenu:
                case GameState.OptionMenu:
                    if (GameScene.Instance.IsMainMenuActive())
                        AskToQuit();
                    break;
            }
        }

        //Controller
        //Controller
        //Controller
        if (GameScene.Instance.MyFighter.enabled)
        {
            //Left
            if (!_leftPressed)
            {
                // A press starts on the button, or on an axis beyond the negative threshold. With
                // 0.25, an axis of -0.3 presses left and -0.2 does not.
                if (Input.GetButton("Left") || Input.GetAxisRaw("JoystickHorizontal") < -_joystickStableValue)
                {
                    // The chained assignment sets the local latch and the fighter flag to the same
                    // value.
                    _leftPressed = GameScene.Instance.MyFighter.Left = true;
                }
            }
            else
            {
                // Release needs both inputs to let go. The button must be up and the axis back at
                // or above -threshold, so holding either one keeps the direction pressed.
                if (!Input.GetButton("Left"))
                {
                    if (Input.GetAxisRaw("JoystickHorizontal") >= -_joystickStableValue)
                    {
                        _leftPressed = GameScene.Instance.MyFighter.Left = false;
                    }
                }
            }
            //Right
            if (!_rightPressed)
            {
                // Mirror of left with the sign reversed: an axis above +threshold presses right.
                if (Input.GetButton("Right") || Input.GetAxisRaw("JoystickHorizontal") > _joystickStableValue)
                {
                    _rightPressed = GameScene.Instance.MyFighter.Right = true;
                }
            }
            else
            {
                if (!Input.GetButton("Right"))
                {
                    if (Input.GetAxisRaw("JoystickHorizontal") <= _joystickStableValue)
                    {
                        _rightPressed = GameScene.Instance.MyFighter.Right = false;
                    }
                }
            }
            //Up
            if (!_upPressed)
            {
                // Up reads a negative vertical axis and Down a positive one. The sign follows how
                // the JoystickVertical axis is set up.
                if (Input.GetButton("Up") || Input.GetAxisRaw("JoystickVertical") < -_joystickStableValue)
                {
                    _upPressed = GameScene.Instance.MyFighter.Up = true;
                }
            }
            else
            {
                if (!Input.GetButton("Up"))
                {
                    if (Input.GetAxisRaw("JoystickVertical") >= -_joystickStableValue)
                    {
                        _upPressed = GameScene.Instance.MyFighter.Up = false;
                    }
                }
            }
            //Down
            if (!_downPressed)
            {
                if (Input.GetButton("Down") || Input.GetAxisRaw("JoystickVertical") > _joystickStableValue)
                {
                    _downPressed = GameScene.Instance.MyFighter.Down = true;
                }
            }
            else
            {
                if (!Input.GetButton("Down"))
                {
                    if (Input.GetAxisRaw("JoystickVertical") <= _joystickStableValue)
                    {
                        _downPressed = GameScene.Instance.MyFighter.Down = false;
                    }
                }
            }
        }

        //Fire button
        if (GameScene.Instance.FireBtnObj.activeSelf)
        {
            // With auto fire on, each press fires once and toggles AutoFireBullet. Otherwise
            // OnFire runs every frame the button is held.
            if (GameScene.Instance.AutoFireState)
            {
                if (Input.GetButtonDown("Fire"))
                {
                    GameScene.Instance.MyFighter.OnFire();
                    GameScene.Instance.MyFighter.AutoFireBullet = !GameScene.Instance.MyFighter.AutoFireBullet;
                }
            }
            else
            {
                if (Input.GetButton("Fire"))
                {
                    GameScene.Instance.MyFighter.OnFire();
                }
            }
        }
    }

    ///<summary>
    ///Pause and Resume Game
    ///true = on pause , false = on play
    ///</summary>
    void pauseResume(bool pause)
    {
        // Pausing enters OptionMenu and shows the main menu with its Continue button. Resuming
        // enters Ingame and hides the main menu but leaves the Continue button's active state
        // unchanged.
        if (pause == true)//Change to pause
        {
            CoreManager.Instance.SetState(GameState.OptionMenu);
            GameScene.Instance.SetActiveMainMenu(true);
            GameScene.Instance.ContinueBtnObj.SetActive(true);
        }
        else//Change to play
        {
            CoreManager.Instance.SetState(GameState.Ingame);
            GameScene.Instance.SetActiveMainMenu(false);
        }
    }
    public void AskToQuit()
    {
        // Only a YES answer quits. NO is given no callback.
        GameScene.Instance.confirmBox.ShowConfirm("Are you sure?", "YES", (b) =>
        {
            if (b) Application.Quit();
        }, "NO");
    }
    #region AddCoinsCodes
    public void ShowContinueMessage()
    {
        // The offer appears only if a video is available right now. iShowAd checks availability
        // again after its delay.
        if (AdManager.Instance.IsVideoAvailable())
        {
            GameScene.Instance.confirmBox.ShowConfirm("Game Over!\nDo you want to get a fighter by watching a video?", "YES", (b) =>
            {
                if (b) StartCoroutine(iShowAd(1));
            }, "NO");
        }
    }
    /// <summary>
    /// Runs as a coroutine. WaitForSeconds uses scaled time, so the 0.6 s wait stretches if
    /// Time.timeScale is lowered.
    /// </summary>
    IEnumerator iShowAd(int id)
    {
        // Input stays off while the ad runs. It is turned back on either by the finish callback or
        // by the unavailable branch below.
        InputManager.Instance.EnableInput = false;
        yield return new WaitForSeconds(0.6f);
        // Availability is checked again because it can change during the wait.
        if (AdManager.Instance.IsVideoAvailable())
        {
            // The id is stored immediately before playing so the callback pays the reward for this
            // request.
            _myVideoAdStateId = id;
            AdManager.Instance.PlayVideoAd(true, AdManager_OnVideoAdFinishedEvent);
        }
        else
        {
            // The finish callback will not run on this path, so input must be turned back on here.
            InputManager.Instance.EnableInput = true;
            GameScene.Instance.confirmBox.ShowConfirm("Not Available!\nPlease try later.", "OK");
        }
    }
    #endregion

    void OnApplicationFocus(bool focus)
    {
        if (focus)
            GameScene.Instance.Focus_True.text = "focus true : " + (++_focusTrueC);
        else
            GameScene.Instance.Focus_False.text = "focus false : " + (++_focusFalseC);
        // On Android, focus changes drive the shared handler.
        if (Application.platform == RuntimePlatform.Android)
            onApplicationFocusOrPause(focus);
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
            GameScene.Instance.Pause_True.text = "pause true : " + (++_pauseTrueC);
        else
            GameScene.Instance.Pause_False.text = "pause false : " + (++_pauseFalseC);
        // On iOS, pause drives the handler with the flag inverted, so true still means the app is
        // back in front. Other platforms only update the counters.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            onApplicationFocusOrPause(!pause);
    }

    /// <summary>
    /// A true state means the app returned to the foreground and a rate reward may be due. False
    /// means it left, and play in progress is paused.
    /// </summary>
    void onApplicationFocusOrPause(bool state)
    {
        if (state)
        {
            // RateOpend is set by openRate, so this block runs only after the player opened the
            // rate page.
            if (GameScene.Instance.RateOpend)
            {
                // Pays at most once per bundle version. After payment LastRatedBundleVersion
                // equals the current code, so the check fails until BundleVersionCode grows.
                if (GameScene.Instance.LastRatedBundleVersion < PortalManager.Instance.BundleVersionCode)
                {
                    // The reward is paid only when the player returns more than 7 s after
                    // opening the rate page, and only while this bundle version has not been
                    // rewarded yet.
                    if (System.DateTime.Now.Ticks > _rateOpenedTime + 7 * System.TimeSpan.TicksPerSecond)
                    {
                        // Same doubling as video coins. For example, RateCoins 100 with
                        // FreeCoinsX2 adds 200.
                        ShopManager.Instance.CoinsCount += ShopManager.Instance.RateCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1);
                        GameScene.Instance.LastRatedBundleVersion = PortalManager.Instance.BundleVersionCode;
                        ShopManager.Instance.RateBtnObj.SetActive(false);
                        AudioManager.Instance.PlaySFX(9, 1f);
                    }
                }
                // A return within 1 s leaves RateOpend set, so a later, longer absence can still
                // earn the reward. DateTime.Now follows the local clock, so changing the device
                // clock shifts both windows.
                if (System.DateTime.Now.Ticks > _rateOpenedTime + System.TimeSpan.TicksPerSecond)
                {
                    GameScene.Instance.RateOpend = false;
                }
            }
        }
        else
        {
            // Leaving the app during Loading or Ingame drops into the pause menu, so play does not
            // continue in the background.
            if (CoreManager.Instance.CurrentState == GameState.Loading || CoreManager.Instance.CurrentState == GameState.Ingame)
            {
                pauseResume(true);
            }
        }

    }
    /// <summary>
    /// Resets state for a fresh game. Lives start at 4 when the StartWith4 item is enabled and at 3
    /// otherwise. Score and the next life and next coin thresholds start from 0, and the map starts
    /// at 1.
    /// </summary>
    void newGameShareCodes()
    {
        GameScene.Instance.SetActiveMainMenu(false);

        #region Set lives count and next life, next coin
        GameScene.Instance.LifeCount = ShopManager.Instance.IsItemEnabled(ShopItems.StartWith4) ? 4 : 3;
        // LastLifeCount mirrors the starting lives so a later continue restores the same value.
        GameScene.Instance.LastLifeCount = GameScene.Instance.LifeCount;
        GameScene.Instance.SetNextLifeScore(0);
        GameScene.Instance.SetNextCoinScore(0);
        GameScene.Instance.Score = 0;
        #endregion


        // Both the current and the last map ids are reset, so a continue after a new game also
        // starts on map 1.
        MapManager.Instance.LastMapId = MapManager.Instance.CurrentMapId = 1;
        MapManager.Instance.SetMapsForNewGame();

    }
    /// <summary>
    /// Restores lives, score, the next life and coin thresholds, and the map from the Last* values.
    /// It then opens settings with the Continue button shown instead of Back.
    /// </summary>
    public void ContinueToSettingsMenu()
    {
        GameScene.Instance.SetActiveMainMenu(false);

        #region Set lives count and next life, next coin
        GameScene.Instance.LifeCount = GameScene.Instance.LastLifeCount;
        GameScene.Instance.SetNextLifeScore(GameScene.Instance.LastScore);
        GameScene.Instance.SetNextCoinScore(GameScene.Instance.LastScore);
        GameScene.Instance.Score = GameScene.Instance.LastScore;
        #endregion

        MapManager.Instance.CurrentMapId = MapManager.Instance.LastMapId;

        GameScene.Instance.SettingsMenuObj.SetActive(true);
        GameScene.Instance.SettingsBackBtnObj.SetActive(false);
        GameScene.Instance.SettingsContinueBtnObj.SetActive(true);
    }
    void replaceContinueBtnString()
    {
        // Hides one continue label object and shows the other.
        GameScene.Instance.ContinueStringObj.SetActive(false);
        GameScene.Instance.ColibrateContinueStringObj.SetActive(true);
    }

    ///<summary>
    /// open rate page, remember the time and play sfx
    ///</summary>
    void openRate()
    {
        // Sets RateOpend and records the time in ticks (100 ns units). onApplicationFocusOrPause
        // compares against this time when the app returns.
        PortalManager.Instance.OpenRatePage();
        GameScene.Instance.RateOpend = true;
        _rateOpenedTime = System.DateTime.Now.Ticks;
        AudioManager.Instance.PlaySFX(8, 1f);
    }
    /// <summary>
    /// Dispatches on UI_Object.Id and then on the event type. Most buttons act only on Up. Fire,
    /// the direction buttons and the retro control also react to Down and Stay so holding works.
    /// </summary>
    public void ReceiveMouseTouchEvent(UI_BaseClass UI_Object, MouseOrTouchEvent mouseOrTouchEvent)
    {
        switch (UI_Object.Id)
        {
            #region New Game
            case 1:
                // New Game from the pause menu (OptionMenu) goes straight to Loading. From other
                // states it first shows settings with the Continue button, which leads on to the
                // game.
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    newGameShareCodes();
                    if (CoreManager.Instance.CurrentState == GameState.OptionMenu)
                    {
                        CoreManager.Instance.SetState(GameState.Loading);
                    }
                    else
                    {
                        replaceContinueBtnString();
                        GameScene.Instance.SettingsMenuObj.SetActive(true);
                        GameScene.Instance.SettingsBackBtnObj.SetActive(false);
                        GameScene.Instance.SettingsContinueBtnObj.SetActive(true);
                    }
                    AudioManager.Instance.PlaySFX(8, 1f);

                }
                break;
            #endregion
            #region Resume Game Button
            case 2:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    // In the pause menu this button resumes play. Elsewhere it continues the last
                    // game through settings.
                    if (CoreManager.Instance.CurrentState == GameState.OptionMenu)
                    {
                        pauseResume(false);
                    }
                    else
                    {
                        replaceContinueBtnString();
                        // A LastLifeCount of -1 is raised to 0 before ContinueToSettingsMenu
                        // copies it into LifeCount.
                        if (GameScene.Instance.LastLifeCount == -1)
                            GameScene.Instance.LastLifeCount = 0;
                        ContinueToSettingsMenu();
                    }
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Rate Button Click
            case 3:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    openRate();
                }
                break;
            #endregion
            #region Shop menu button
            case 4:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    GameScene.Instance.SetActiveMainMenu(false);
                    GameScene.Instance.ShopMenuObj.SetActive(true);
                    // Records which menu opened the shop, so the Back button in case 26 returns to
                    // it.
                    _shopBackPlace = ShopBackPlace.MainMenu;
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Exit Button
            case 5:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    switch (UI_Object.SecondId)
                    {
                        case 1://for Exit Button in MainMenu
                            AskToQuit();
                            break;
                    }
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Settings Button
            case 7:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    GameScene.Instance.SetActiveMainMenu(false);

                    // Opening settings from the main menu shows Back and hides Continue, the
                    // opposite of the new game and continue paths.
                    GameScene.Instance.SettingsBackBtnObj.SetActive(true);
                    GameScene.Instance.SettingsContinueBtnObj.SetActive(false);

                    GameScene.Instance.SettingsMenuObj.SetActive(true);
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region SelectControlButton Button
            case 8:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    // The button's SecondId becomes the control mode, and the on-screen control
                    // buttons are repositioned to match it.
                    GameScene.Instance.ControlMode = UI_Object.SecondId;
                    GameScene.Instance.SetControlButtonsPosition(GameScene.Instance.ControlMode);
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region ConfirmCheackBox
            case 9:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    // SecondId chooses which setting to toggle: 0 fixed speed, 1 flipped controls.
                    // Other values only play the sound.
                    switch (UI_Object.SecondId)
                    {
                        case 0://FixedSpeed
                            GameScene.Instance.FixedSpeed = !GameScene.Instance.FixedSpeed;
                            break;
                        case 1://Flip
                            GameScene.Instance.FlipControls = !GameScene.Instance.FlipControls;
                            break;
                    }
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Exit Settings Menu Button
            case 10:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    GameScene.Instance.SettingsMenuObj.SetActive(false);
                    // SecondId 0 returns to the game through Loading and 1 returns to the main
                    // menu. Any other value only hides settings.
                    if (UI_Object.SecondId == 0)//return to game
                    {
                        CoreManager.Instance.SetState(GameState.Loading);
                    }
                    else if (UI_Object.SecondId == 1)//return to main menu
                    {
                        GameScene.Instance.SetActiveMainMenu(true);
                    }
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Back To Game Mneu
            case 11:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    pauseResume(true);
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region FireButton
            case 12:
                // Same auto fire rule as the keyboard. The Down event fires once and toggles
                // AutoFireBullet, while Stay fires continuously when auto fire is off.
                if (GameScene.Instance.AutoFireState)
                {
                    if (mouseOrTouchEvent.type == MouseOrTouchType.Down)
                    {
                        GameScene.Instance.MyFighter.OnFire();
                        GameScene.Instance.MyFighter.AutoFireBullet = !GameScene.Instance.MyFighter.AutoFireBullet;
                    }
                }
                else
                {
                    if (mouseOrTouchEvent.type == MouseOrTouchType.Stay)
                    {
                        GameScene.Instance.MyFighter.OnFire();
                    }
                }
                break;
            #endregion
            #region Shop Button
            case 21:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    GameScene.Instance.SettingsMenuObj.SetActive(false);
                    GameScene.Instance.ShopMenuObj.SetActive(true);
                    _shopBackPlace = ShopBackPlace.SettingsMenu;
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Game Over Menu => MainMenu Button
            case 22:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    // Leaving game over for the main menu hides Continue, since there is no paused
                    // game to resume.
                    GameScene.Instance.GameOverMenuObj.SetActive(false);
                    CoreManager.Instance.SetState(GameState.MainMenu);
                    GameScene.Instance.SetActiveMainMenu(true);
                    GameScene.Instance.ContinueBtnObj.SetActive(false);
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Game Over Menu => RestartGame Button
            case 23:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    // Restart resets everything like New Game, then goes straight to Loading
                    // without showing settings.
                    newGameShareCodes();
                    GameScene.Instance.GameOverMenuObj.SetActive(false);
                    CoreManager.Instance.SetState(GameState.Loading);
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Open 'Watch Video or Rate' Box
            // 24
            case 24:
                // Acts on Down rather than Up, and pauses the game before the choice box opens.
                if (mouseOrTouchEvent.type == MouseOrTouchType.Down)
                {
                    pauseResume(true);

                    // Button label for the coin choice. With VideoCoins 50 and the doubler on, it
                    // reads "100 FREE COINS".
                    var beforeText = (ShopManager.Instance.VideoCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1)).ToString() + " FREE COINS";
                    GameScene.Instance.confirmBox.ShowConfirm("What would you like to get by watching a video?",
                    beforeText, (b) =>
                   {
                       // The first button answers true and gives reward id 4 (coins). The "1 EXTRA
                       // JET" button answers false and gives 3 (one life).
                       StartCoroutine(iShowAd(b ? 4 : 3));//4 for some coins and 3 for 1 life
                   }, "1 EXTRA JET");

                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Game Over Menu => Shop Button
            // 25
            case 25:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    GameScene.Instance.GameOverMenuObj.SetActive(false);
                    GameScene.Instance.ShopMenuObj.SetActive(true);
                    _shopBackPlace = ShopBackPlace.GameOverMenu;
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Shop Menu => Back Button
            // 26
            case 26:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    GameScene.Instance.ShopMenuObj.SetActive(false);
                    // Returns to the menu that opened the shop. If no shop button has set the
                    // field yet, its default is MainMenu.
                    switch (_shopBackPlace)
                    {
                        case ShopBackPlace.MainMenu:
                            GameScene.Instance.SetActiveMainMenu(true);
                            break;
                        case ShopBackPlace.SettingsMenu:
                            GameScene.Instance.SettingsMenuObj.SetActive(true);
                            break;
                        case ShopBackPlace.GameOverMenu:
                            GameScene.Instance.GameOverMenuObj.SetActive(true);
                            break;
                    }
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region More games button - Not in use
            // 27
            case 27:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                }
                break;
            #endregion
            #region Shop: CoinPack Button - Click
            // 28
            case 28:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    switch (UI_Object.SecondId)
                    {
                        #region rate
                        case 0:
                            // Shop rate button. It shares the timed reward check in
                            // onApplicationFocusOrPause.
                            openRate();
                            break;
                        #endregion
                        #region watch video
                        case 1:
                            // Unlike iShowAd, this plays at once without disabling input or
                            // waiting. The finish callback still enables input.
                            if (AdManager.Instance.IsVideoAvailable())
                            {
                                _myVideoAdStateId = 2;
                                AdManager.Instance.PlayVideoAd(true, AdManager_OnVideoAdFinishedEvent);
                            }
                            else
                                GameScene.Instance.confirmBox.ShowConfirm("Not Available!\nPlease try later.", "OK");
                            break;
                            #endregion
                    }
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Shop: ShopItemToggle Button - Click - Disable/Enable items in all menus but only set 'Enable' state in UpgradeMenu
            // 29
            case 29:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    // SecondId is cast to a ShopItems value, so button ids must match the enum
                    // values.
                    ShopItems item = (ShopItems)UI_Object.SecondId;
                    // An unpurchased item opens its info panel, and a purchased one toggles
                    // between enabled and disabled.
                    switch (ShopManager.Instance.GetItemState(item))
                    {
                        case ShopItemStates.NotPurchased:
                            ShopManager.Instance.ShowItemInfo(item);
                            break;
                        case ShopItemStates.Purchased_Disabled:
                            ShopManager.Instance.SetItemState(item, ShopItemStates.Purchased_Enabled);
                            break;
                        case ShopItemStates.Purchased_Enabled:
                            ShopManager.Instance.SetItemState(item, ShopItemStates.Purchased_Disabled);
                            break;
                    }
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Shop: Item_UpgradeClick
            // 30
            case 30:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    ShopItems item = (ShopItems)UI_Object.SecondId;
                    // Same as case 29, except this button can only enable a purchased item and
                    // never disables one.
                    switch (ShopManager.Instance.GetItemState(item))
                    {
                        case ShopItemStates.NotPurchased:
                            ShopManager.Instance.ShowItemInfo(item);
                            break;
                        case ShopItemStates.Purchased_Disabled:
                            ShopManager.Instance.SetItemState(item, ShopItemStates.Purchased_Enabled);
                            break;
                        case ShopItemStates.Purchased_Enabled:
                            break;
                    }
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Controll Buttons
            case 31:
                // SecondId picks the direction: 1 right, 2 left, 3 down, 4 up. Down or Stay holds
                // it, and any other event type, such as Up or Cancel, releases it.
                switch (UI_Object.SecondId)
                {
                    case 1:
                        if (mouseOrTouchEvent.type == MouseOrTouchType.Stay
                        || mouseOrTouchEvent.type == MouseOrTouchType.Down)
                        {
                            GameScene.Instance.MyFighter.Right = true;
                        }
                        else
                        {
                            GameScene.Instance.MyFighter.Right = false;
                        }
                        break;
                    case 2:
                        if (mouseOrTouchEvent.type == MouseOrTouchType.Stay
                        || mouseOrTouchEvent.type == MouseOrTouchType.Down)
                        {
                            GameScene.Instance.MyFighter.Left = true;
                        }
                        else
                        {
                            GameScene.Instance.MyFighter.Left = false;
                        }
                        break;
                    case 3:
                        if (mouseOrTouchEvent.type == MouseOrTouchType.Stay
                        || mouseOrTouchEvent.type == MouseOrTouchType.Down)
                        {
                            GameScene.Instance.MyFighter.Down = true;
                        }
                        else
                        {
                            GameScene.Instance.MyFighter.Down = false;
                        }
                        break;
                    case 4:
                        if (mouseOrTouchEvent.type == MouseOrTouchType.Stay
                        || mouseOrTouchEvent.type == MouseOrTouchType.Down)
                        {
                            GameScene.Instance.MyFighter.Up = true;
                        }
                        else
                        {
                            GameScene.Instance.MyFighter.Up = false;
                        }
                        break;
                }
                break;
            #endregion
            #region Retro Control
            case 32:
                // A touch down anchors the virtual stick there. The point and the background both
                // jump to the touch, and the fighter input is zeroed.
                if (mouseOrTouchEvent.type == MouseOrTouchType.Down)
                {
                    _retroCountrolTouchPos = mouseOrTouchEvent.pos;
                    _retroControlPointPos.x = _retroCountrolTouchPos.x;
                    _retroControlPointPos.y = _retroCountrolTouchPos.y;
                    GameScene.Instance.RetroControlPointTr.position = GameScene.Instance.RetroControlBackTr.position = _retroControlPointPos;
                    GameScene.Instance.MyFighter.RetroControlValue.x
                     = GameScene.Instance.MyFighter.RetroControlValue.y
                        = 0;
                }
                else if (mouseOrTouchEvent.type == MouseOrTouchType.Stay)
                {
                    // While held, the point's x is clamped to within RetroControlClampValue of the
                    // anchor. For example, with anchor x 100, clamp 50 and touch x 180, the point
                    // shows at 150.
                    _retroControlPointPos.x
                     = Mathf.Clamp(mouseOrTouchEvent.pos.x,
                                    _retroCountrolTouchPos.x - GameScene.Instance.MyFighter.RetroControlClampValue,
                                    _retroCountrolTouchPos.x + GameScene.Instance.MyFighter.RetroControlClampValue);
                    // The point moves vertically only when IsRetroConrol is set. Otherwise its y
                    // stays at the anchor.
                    if (GameScene.Instance.MyFighter.IsRetroConrol)
                        _retroControlPointPos.y
                        = Mathf.Clamp(mouseOrTouchEvent.pos.y,
                                       _retroCountrolTouchPos.y - GameScene.Instance.MyFighter.RetroControlClampValue,
                                       _retroCountrolTouchPos.y + GameScene.Instance.MyFighter.RetroControlClampValue);
                    GameScene.Instance.RetroControlPointTr.position = _retroControlPointPos;
                    // The fighter receives the raw offset from the anchor, not the clamped point,
                    // so the example above passes 80 on x.
                    GameScene.Instance.MyFighter.RetroControlValue = mouseOrTouchEvent.pos - _retroCountrolTouchPos;
                }
                else if (mouseOrTouchEvent.type == MouseOrTouchType.Up || mouseOrTouchEvent.type == MouseOrTouchType.Cancel)
                {
                    // Release or cancel parks both visuals at _outPos and zeroes the input so the
                    // fighter stops.
                    GameScene.Instance.RetroControlPointTr.position = GameScene.Instance.RetroControlBackTr.position = _outPos;
                    GameScene.Instance.MyFighter.RetroControlValue.x
                     = GameScene.Instance.MyFighter.RetroControlValue.y
                        = 0;
                }
                break;
            #endregion
            #region Info item : Close btn
            // 33
            case 33:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                }
                break;
            #endregion
            #region Info item : Buy Btn
            // 34
            case 34:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    // The price comes from the item whose info panel is open, indexed by
                    // ItemInfoIndex.
                    if (ShopManager.Instance.CoinsCount
                    < ShopManager.Instance.ItemsDateArr[ShopManager.Instance.ItemInfoIndex].Price)
                    {
                        GameScene.Instance.confirmBox.ShowConfirm("You don't have enough coins to buy this item.", "OK");
                        AudioManager.Instance.PlaySFX(8, 1f);
                        // Leaves the switch early, so the purchase and the success sound are
                        // skipped and the panel stays open.
                        break;
                    }
                    // Purchase, then close the info panel. The success sound 9 differs from the
                    // normal click sound 8.
                    ShopManager.Instance.BuyCurItem();
                    ShopManager.Instance.HideItemInfo();
                    AudioManager.Instance.PlaySFX(9, 1f);
                }
                break;
            #endregion
            #region Info item : Buy Btn
            // 35
            case 35:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    ShopManager.Instance.HideItemInfo();
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Auto fire Check box
            // 36
            case 36:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    // Flips the mode read by the fire handling in Update and in case 12.
                    GameScene.Instance.AutoFireState = !GameScene.Instance.AutoFireState;
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
            #endregion
            #region Sound Menu => MainMenu Button
            // 37
            case 37:
                break;
            #endregion
            #region Exit Settings Menu Button
            case 38:
                if (mouseOrTouchEvent.type == MouseOrTouchType.Up)
                {
                    // Same handling as case 10: SecondId 0 returns to the game and 1 returns to
                    // the main menu.
                    GameScene.Instance.SettingsMenuObj.SetActive(false);
                    if (UI_Object.SecondId == 0)//return to game
                    {
                        CoreManager.Instance.SetState(GameState.Loading);
                    }
                    else if (UI_Object.SecondId == 1)//return to main menu
                    {
                        GameScene.Instance.SetActiveMainMenu(true);
                    }
                    AudioManager.Instance.PlaySFX(8, 1f);
                }
                break;
                #endregion
        }
    }
    /// <summary>
    /// Position used to hide the retro control visuals by moving them off screen.
    /// </summary>
    Vector3 _outPos = new Vector3(-2000, 0, 0);
    /// <summary>
    /// Ticks of the last openRate call, 0 until the rate page has been opened.
    /// </summary>
    long _rateOpenedTime = 0;
    /// <summary>
    /// Screen position where the current retro control touch began. Stay offsets are measured from
    /// it.
    /// </summary>
    Vector2 _retroCountrolTouchPos;
    /// <summary>
    /// The point's position is built in place. Its z is fixed in Start, and x and y come from
    /// touches.
    /// </summary>
    Vector3 _retroControlPointPos;
    ShopBackPlace _shopBackPlace;
}

/// <summary>
/// The menus the shop Back button can return to, chosen by where the shop was opened.
/// </summary>
public enum ShopBackPlace {
    MainMenu,
    SettingsMenu,
    GameOverMenu,
}
