/*
 * Runs the game scene as a singleton: Awake and Start cache tags and size the view-area collider
 * and the HUD and control layout from the camera's view, then apply the stored settings.
 * CoreManager state changes show or hide the fire, pause, auto-fire and video buttons. After a
 * fighter crash, a coroutine waits, may show an interstitial ad, and then either spends a life and
 * reloads or opens the game-over menu. The Score and LifeCount setters refresh the HUD, and the
 * settings properties persist their values in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameScene : MonoBehaviour {

	/// <summary>
	/// The four tag strings are filled in Awake from the Tags enum names, and the hit objects
	/// compare colliders against them.
	/// </summary>
	[HideInInspector]
	public string ViewAreaTag;
	[HideInInspector]
	public string WallTag;
	[HideInInspector]
	public string HitObjectTag;
	[HideInInspector]
	public string FuelTag;
	[SerializeField]
  private GameObject mainMenuObj;
  [SerializeField]
  private GameObject stateMainMenuGameObject;
	public ConfirmBox confirmBox;
	public float MaxEnemyMoveDelay;
	public LayerMask HitObjectLayer;
	public Fighter MyFighter;
	public BoxCollider2D ViewAreaCollider;
	public NumberGUI ScoreGUI;
	public NumberGUI LifeCountGUI;
	public Transform ControlSelectedTr, LeftRightControlTr, DpadControlTr, RetroAreaTr, RetroControlBackTr, RetroControlPointTr;
	public GameObject ContinueBtnObj;
  public GameObject FireBtnObj;
  public GameObject PauseBtnObj, GameOverMenuObj, SettingsMenuObj, SettingsBackBtnObj, SettingsContinueBtnObj, FixedSpeedCheckBox, FixedSpeedCross, FlipControlsCheckBox, FlipControlsCross, FixedSpeedGameGUI, VideoBtnObj, VideoBtnTapMeObj, ShopMenuObj, ContinueStringObj, ColibrateContinueStringObj, AutoFireObj, AutoFireTextObj, AutoFireCross;
  public Renderer VideoBtnTextRenderer;
  public float VideoBtnBlinkDuration=1;
  public Pool CrashPool;
  public TextMesh ScoreValueText,HighScoreValueText,MapNumberText,ScoreCoinsValueText;
  public TextMesh Focus_True, Focus_False, Pause_True, Pause_False;
  public Camera TargetCamera;
	public Camera[] CamerasArr;
  public Transform[] ControlModesTrArr;
  public GameObject[] PersianObjArr, EnglishObjArr;
  /// <summary>
  /// SetControlButtonsPosition parks every control the chosen mode does not use at this position.
  /// </summary>
  Vector3 _outPos = new Vector3 (-2000, 0, 0);
  /// <summary>
  /// A non-final crash may show an interstitial only once _crashCount reaches this value, and
  /// showAd moves it two crashes ahead.
  /// </summary>
  int _adCrashCount = 3;
  /// <summary>
  /// This is the earliest Time.time for the next ad, plus the gap in seconds that showAd adds after
  /// each ad.
  /// </summary>
  float _adShowTime = 1, _adDelay = 90;
  public static GameScene Instance
  {
    get { return _reference;}
  }
  void Awake()
  {
    _reference = this;
    _mapNumberObj = MapNumberText.gameObject;
		VideoBtnObj.SetActive (false);
		VideoBtnTapMeObj.SetActive (false);
    _videoBtnFrameSpr = VideoBtnObj.GetComponent<SpriteRenderer> ();
		ViewAreaTag=Tags.ViewArea.ToString();
    WallTag = Tags.Wall.ToString();
    HitObjectTag = Tags.HitObject.ToString();
		FuelTag = Tags.Fuel.ToString ();
    // LastLifeCount reads -2 when nothing has been saved, so on a first run the Continue button is
    // hidden.
    if (LastLifeCount < 0)
    {
      ContinueBtnObj.SetActive(false);
    }
    GameOverMenuObj.SetActive(false);
    if (PortalManager.MyPortal == PortalNames.Bazaar || PortalManager.MyPortal== PortalNames.PlayBazaar)
    {
      foreach (GameObject obj in EnglishObjArr)
      {
        obj.SetActive(false);
      }
    }
    else
    {
      foreach (GameObject obj in PersianObjArr)
      {
        obj.SetActive(false);
      }
    }
  }
  void Start () {

    CoreManager.Instance.OnGameStateEvent += onGameState;
    Vector3 viewSize = TargetCamera.ViewportToWorldPoint(new Vector3(1, 1, 0)) - TargetCamera.ViewportToWorldPoint(new Vector3(0, 0, 0));
    ViewAreaCollider.size = viewSize;
		InputManager.Instance.InputCamerasArr = CamerasArr;
    Transform tr=MapNumberText.transform;
    // X becomes a fixed offset from the view's left edge; with a view 800 wide, 38 - 400 puts the
    // map number at -362.
    tr.localPosition = new Vector3(38 - viewSize.x / 2, tr.localPosition.y, tr.localPosition.z);
		tr=VideoBtnObj.transform;
    tr.localPosition = new Vector3(104 - viewSize.x / 2, tr.localPosition.y, tr.localPosition.z);
    tr = VideoBtnTapMeObj.transform;
    tr.localPosition = new Vector3(108 - viewSize.x / 2, tr.localPosition.y, tr.localPosition.z);
		tr=AutoFireObj.transform;
		tr.localPosition = new Vector3(220- viewSize.x / 2, tr.localPosition.y, tr.localPosition.z);
    PauseBtnObj.SetActive(false);
    _mapNumberObj.SetActive(false);
    AutoFireObj.SetActive (false);
    FireBtnObj.SetActive(false);
    _retroAreaObj = RetroAreaTr.gameObject;
    _retroAreaObj.SetActive(false);
    _fireBtnTr = FireBtnObj.transform;
    FireBtnObj.GetComponent<BoxCollider2D>().size = new Vector2(viewSize.x, FireBtnObj.GetComponent<BoxCollider2D>().size.y);

    // The two control positions sit 160 and 140 in from the right edge, and negating them mirrors
    // them to the left side.
    _leftRightControlPos = new Vector3((viewSize.x / 2) - 160, 0, 0);
    _dpadControlPos = new Vector3((viewSize.x / 2) - 140, 0, 0);
    _posLeftSide = new Vector3(-viewSize.x / 2, -100, 0);
    _posRightSide = new Vector3(viewSize.x / 2, -100, 0);
    _posCenter = new Vector3(0, -100, 0);
    RetroAreaTr.GetComponent<BoxCollider2D>().size = new Vector2(viewSize.x, RetroAreaTr.GetComponent<BoxCollider2D>().size.y);
    // Assigning each stored setting to itself runs its setter, which pushes the saved value to the
    // fighter and UI; the FlipControls setter also lays out the controls.
    FixedSpeed = FixedSpeed;
    FlipControls = FlipControls;
    AutoFireState = AutoFireState;
    SetControlButtonsPosition(ControlMode);
  }
  void OnDestroy()
  {
    CoreManager.Instance.OnGameStateEvent -= onGameState;
  }
  private void onGameState(GameState state)
  {
    switch (state)
    {
			case GameState.Loading:
        LastScore = Score;
        _retroAreaObj.SetActive(true);
        // With TouchKill enabled, hit objects are destroyed by touch, so the fire button stays
        // hidden.
        if (!ShopManager.Instance.IsItemEnabled(ShopItems.TouchKill)) { 
            FireBtnObj.SetActive(true);
        }
			// Auto-fire is switched off on every Loading state; the Ingame case brings its toggle
			// back and hides the hint text four seconds later.
			MyFighter.AutoFireBullet = false;
        _mapNumberObj.SetActive(true);
        HideVideoBtn();
        break;
			case GameState.Ingame:
        PauseBtnObj.SetActive(true);
        if (AdManager.Instance.IsVideoAvailable())
        {
          ShowVideoBtn();
        }
			AutoFireObj.SetActive (true);
			StartCoroutine (iHideAutoFireText ());
        break;
			case GameState.Crashed:
					_retroAreaObj.SetActive(true);
					FireBtnObj.SetActive(false);
					PauseBtnObj.SetActive(false);
					AutoFireObj.SetActive (false);
        	HideVideoBtn();
        break;
			case GameState.OptionMenu:
      			if (AdManager.Instance.IsVideoAvailable())
			        {
			          ShowVideoBtn();
			        }
					_retroAreaObj.SetActive(true);
        if (!ShopManager.Instance.IsItemEnabled(ShopItems.TouchKill))
        {
					FireBtnObj.SetActive(true);
        }
			PauseBtnObj.SetActive(true);
			AutoFireObj.SetActive (true);
        break;
			case GameState.MainMenu:
        HideVideoBtn();
        break;
    }
  }

	IEnumerator iHideAutoFireText(){
		yield return new WaitForSeconds (4f);
		AutoFireTextObj.SetActive (false);
	}

  /// <summary>
  /// This is the entry point for a fighter crash: it switches to Crashed, updates the saved life
  /// count and score, and leaves the reset to waitThenResetLevel.
  /// </summary>
  public void OnFighterCrash()
  {
		CoreManager.Instance.SetState(GameState.Crashed);
    // The saved count is lowered only while it is positive, so 0 or the unsaved -2 stays as it is.
    if (LastLifeCount > 0)
    {
			LastLifeCount = LifeCount-1;
    }
    LastScore = Score;
    StartCoroutine(waitThenResetLevel());
  }
  /// <summary>
  /// This counts the crash, may show an interstitial, and after about two seconds either spends a
  /// life and returns to Loading or ends the game.
  /// </summary>
  IEnumerator waitThenResetLevel()
  {
    _crashCount++;
    bool isWaited = false;
    // An ad needs no RemoveAds purchase, a free version, a loaded interstitial, and Time.time past
    // _adShowTime, which starts at 1 and afterwards lies 90 seconds after the last ad.
    if (!ShopManager.Instance.RemoveAds && !PortalManager.Instance.IsPaidVersion && AdManager.Instance.IsInterstitialAdAvailable()&&Time.time>_adShowTime)
		{
      // On the final crash the ad shows after the two-second wait; on other crashes it shows
      // before the wait, and only once _crashCount has reached _adCrashCount.
      if (LifeCount <= 0)
      {
        yield return new WaitForSeconds(2f);
        isWaited = true;
        print (2);
        showAd();
      }
      else if (_crashCount>=_adCrashCount)
      {
        isWaited = true;
        print (3);
        showAd();
        yield return new WaitForSeconds(2f);
      }
    }
    if (!isWaited)
    {
      yield return new WaitForSeconds(2f);
    }
    if (LifeCount > 0)
    {
      LifeCount--;
			CoreManager.Instance.SetState(GameState.Loading);
    }
    else
    {
      ScoreValueText.text = Score.ToString();
      if (Score > HighScore)
      {
        HighScore = Score;
      }
      HighScoreValueText.text = HighScore.ToString();
      // Integer division counts whole thousands: Score 23500 with ScoreCoins 5 shows 23 * 5 = 115,
      // or 230 with FreeCoinsX2.
      ScoreCoinsValueText.text = ((Score / 1000) * ShopManager.Instance.ScoreCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1)).ToString();
      GameOverMenuObj.SetActive(true);
      UI_Manager.Instance.ShowContinueMessage();
    }
  }

public void showAd()
{
    // For example, an ad on the 3rd crash makes the 5th crash the next candidate, and no ad comes
    // for 90 seconds.
    _adCrashCount = _crashCount + 2;
    _adShowTime = Time.time + _adDelay;
    AdManager.Instance.DisplayInterstitialAd(null);
}
  /// <summary>
  /// This rounds up to the next multiple of 10000 above value: 23500 gives 30000, and 30000 itself
  /// gives 40000.
  /// </summary>
  public void SetNextLifeScore(int value)
  {
    _nextLifeScore = ((value / 10000) + 1) * 10000;
  }
  public void SetNextCoinScore(int value)
  {
    _nextCoinScore = ((value / 1000) + 1) * 1000;
  }

  public int LifeCount
  {
    get { return _lifeCount; }
    set
    {
      _lifeCount = value;
      LifeCountGUI.SetValue(_lifeCount);
    }
  }
  /// <summary>
  /// Both thresholds start at 0, so unless SetNextLifeScore and SetNextCoinScore run first, any
  /// assignment grants a life and coins. Each assignment grants at most one life and one coin
  /// award.
  /// </summary>
  public int Score
  {
    get { return _score; }
    set
    {
      _score = value;
      ScoreGUI.SetValue(_score);
      if (_score >= _nextLifeScore)
      {
        LifeCount++;
        LastLifeCount = LifeCount;
				SetNextLifeScore (_score);
      }
      if (_score >= _nextCoinScore)
      {
        ShopManager.Instance.CoinsCount = ShopManager.Instance.CoinsCount + (ShopManager.Instance.ScoreCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1));
				SetNextCoinScore (_score);
      }
    }
  }

  public int LastLifeCount
  {
    set { PlayerPrefs.SetInt("LastLifeCount", value); }
    get
    {
      return PlayerPrefs.GetInt("LastLifeCount", -2);
    }
  }
  /// <summary>
  /// LastScore and HighScore read -1 when nothing has been stored.
  /// </summary>
  public int LastScore
  {
    set { PlayerPrefs.SetInt("LastScore", value); }
    get
    {
      return PlayerPrefs.GetInt("LastScore", -1);
    }
  }
  public int HighScore
  {
    set { PlayerPrefs.SetInt("HighScore", value); }
    get
    {
      return PlayerPrefs.GetInt("HighScore", -1);
    }
  }
  /// <summary>
  /// This returns the stored control mode, or 3 when none is stored or the stored value has no
  /// entry in ControlModesTrArr.
  /// </summary>
  public int ControlMode
  {
    set { PlayerPrefs.SetInt("ControlMode", value); }
    get
    {
      int t = PlayerPrefs.GetInt("ControlMode", 3);
	    if (t >= ControlModesTrArr.Length) {
        t = 3;
      }
      return t;
    }
  }
  public int LastRatedBundleVersion
  {
    set { PlayerPrefs.SetInt("LastRatedBundleVersion", value); }
    get { return PlayerPrefs.GetInt("LastRatedBundleVersion", 0); }
  }
  /// <summary>
  /// The setter persists the flag and applies it to the fighter, the in-game indicator and the
  /// settings cross; the getter reads only PlayerPrefs.
  /// </summary>
  public bool FixedSpeed
  {
    set
    {
      PlayerPrefs.SetInt("FixedSpeed", value?1:0);
      MyFighter.FixedSpeed = value;
      FixedSpeedGameGUI.SetActive(value);
      FixedSpeedCross.SetActive(value);
    }
    get
    {
      return PlayerPrefs.GetInt("FixedSpeed", 0) == 1;
    }
  }
  public bool FlipControls
  {
    set
    {
      // The value is saved before the layout is rebuilt, because SetControlButtonsPosition reads
      // FlipControls back from PlayerPrefs.
      PlayerPrefs.SetInt("FlipControls", value ? 1 : 0);
	    SetControlButtonsPosition (ControlMode);
    FlipControlsCross.SetActive(value);
    }
    get
    {
      return PlayerPrefs.GetInt("FlipControls", 0) == 1;
    }
  }
  public bool AutoFireState
  {
    set
    {
      PlayerPrefs.SetInt("AutoFireState", value ? 1 : 0);
			AutoFireCross.SetActive (value);
			// Turning the setting off also stops a fighter that is auto-firing; turning it on
			// starts nothing.
			if (value == false) {
				if (MyFighter.AutoFireBullet == true) {
					MyFighter.AutoFireBullet = false;
				}
			}
    }
    get
    {
      return PlayerPrefs.GetInt("AutoFireState", 0) == 1;
    }
  }
  public bool RateOpend
  {
    set { PlayerPrefs.SetInt("RateOpend", value?1:0); }
    get { return PlayerPrefs.GetInt("RateOpend", 0) == 1; }
  }
  
	public void ShowVideoBtn()
  {
    if (!_showingVideoBtn && CoreManager.Instance.CurrentState != GameState.MainMenu)
    {
      _showingVideoBtn = true;
      VideoBtnObj.SetActive(true);
      VideoBtnTapMeObj.SetActive(true);
      VideoBtnTextRenderer.enabled = _videoBtnFrameSpr.enabled = true;
      // The incremented _videoBtnBlinkCount is passed as a token, and videoBtnBlink ignores any
      // callback whose token is no longer current.
      WaitManager.Instance.Wait(VideoBtnBlinkDuration, videoBtnBlink, ++_videoBtnBlinkCount);
    }
  }

  public void HideVideoBtn()
  {
    if (_showingVideoBtn)
    {
      _showingVideoBtn = false;
      VideoBtnTapMeObj.SetActive(false);
      VideoBtnObj.SetActive(false);
    }
  }

  /// <summary>
  /// The button is visible for twice VideoBtnBlinkDuration and hidden for one, and the chain stops
  /// once the button is inactive. The counter is never reset, so the tap-me hint stops reappearing
  /// once the count reaches 6; on later shows it is visible only until the first blink.
  /// </summary>
  void videoBtnBlink(int count)
  {
    if (count == _videoBtnBlinkCount && VideoBtnObj.activeSelf)
    {
      if (_videoBtnFrameSpr.enabled)
      {
        VideoBtnTapMeObj.SetActive(false);
        VideoBtnTextRenderer.enabled = _videoBtnFrameSpr.enabled = false;
        WaitManager.Instance.Wait(VideoBtnBlinkDuration, videoBtnBlink, ++_videoBtnBlinkCount);
      }
      else
      {
        if (_videoBtnBlinkCount < 6)
        {
          VideoBtnTapMeObj.SetActive(true);
        }
        VideoBtnTextRenderer.enabled = _videoBtnFrameSpr.enabled = true;
        WaitManager.Instance.Wait(2 * VideoBtnBlinkDuration, videoBtnBlink, ++_videoBtnBlinkCount);
      }
    }
  }

  public void SetFighterVisual(int animIndex, Color color)
  {
    Instance.MyFighter.AnimationIndex = animIndex;
    Instance.MyFighter.MyBullet.MySpriteRenderer.color = color;
    Instance.ScoreGUI.SetColor(color);
    Instance.LifeCountGUI.SetColor(color);
  }

  /// <summary>
  /// Mode must be 0 to 5 and index ControlModesTrArr. Every control and fighter input flag is reset
  /// first, so each case switches on only what its mode uses.
  /// </summary>
  public void SetControlButtonsPosition(int mode)
  {
    Vector3 p = ControlModesTrArr[mode].position;
    p.z = ControlSelectedTr.position.z;
    ControlSelectedTr.position = p;
        Instance.MyFighter.IsRetroConrol = Instance.MyFighter.IsHorizontalAccEnabled = Instance.MyFighter.IsHorizontalAnalogControl = Instance.MyFighter.IsVerticalAccEnabled = false;
	    LeftRightControlTr.localPosition = DpadControlTr.localPosition = RetroControlBackTr.localPosition = RetroControlPointTr.localPosition = RetroAreaTr.localPosition = _outPos;
        switch (mode)
        {
            case 0:
                // With FlipControls the fire button goes on the left and the movement control on
                // the right; without it they are the other way round.
                _fireBtnTr.localPosition = FlipControls ? (_posLeftSide) : (_posRightSide);
                LeftRightControlTr.localPosition = FlipControls ? (_leftRightControlPos) : (-_leftRightControlPos);
        Instance.MyFighter.IsVerticalAccEnabled = true;
        // Modes 0, 2, 3 and 5 force FixedSpeed off, which saves it, and hide its checkbox; only
        // modes 1 and 4 offer it.
        FixedSpeed = false;
        FixedSpeedCheckBox.SetActive(false);
        FlipControlsCheckBox.SetActive(true);
                break;
            case 1:
                _fireBtnTr.localPosition = FlipControls ? (_posLeftSide) : (_posRightSide); ;
                DpadControlTr.localPosition = FlipControls ? (_dpadControlPos) : (-_dpadControlPos);
        FixedSpeedCheckBox.SetActive(true);
        FlipControlsCheckBox.SetActive(true);
                break;
            case 2:
        // The retro pad scales with the fighter's clamp value: a clamp of 64 gives 20 by 20 here,
        // while mode 5 uses 20 by 3.2.
        RetroControlBackTr.localScale = new Vector3(MyFighter.RetroControlClampValue / 3.2f, MyFighter.RetroControlClampValue / 3.2f, 1);
                _fireBtnTr.localPosition = FlipControls ? (_posLeftSide) : (_posRightSide); ;
				RetroAreaTr.localPosition = FlipControls ? (_posRightSide) : (_posLeftSide);
                Instance.MyFighter.IsRetroConrol = true;
        FixedSpeed = false;
        FixedSpeedCheckBox.SetActive(false);
        FlipControlsCheckBox.SetActive(true);
                break;
            // Modes 3 and 4 centre the fire button and hide the flip checkbox, since neither uses
            // a side.
            case 3:
                _fireBtnTr.localPosition = _posCenter;
                Instance.MyFighter.IsHorizontalAccEnabled = Instance.MyFighter.IsVerticalAccEnabled = true;
        FixedSpeed = false;
        FixedSpeedCheckBox.SetActive(false);
        FlipControlsCheckBox.SetActive(false);
                break;
            case 4:
                _fireBtnTr.localPosition = _posCenter;
        FixedSpeedCheckBox.SetActive(true);
        FlipControlsCheckBox.SetActive(false);
                break;
            case 5:
        RetroControlBackTr.localScale = new Vector3(MyFighter.RetroControlClampValue / 3.2f, MyFighter.RetroControlClampValue / 20, 1);
                _fireBtnTr.localPosition = FlipControls ? (_posLeftSide) : (_posRightSide);
				RetroAreaTr.localPosition = FlipControls ? (_posRightSide) : (_posLeftSide);
                Instance.MyFighter.IsVerticalAccEnabled = true;
                Instance.MyFighter.IsHorizontalAnalogControl = true;
        FixedSpeed = false;
        FixedSpeedCheckBox.SetActive(false);
        FlipControlsCheckBox.SetActive(true);
                break;
        }
    }

    #region Individual Variables
    static GameScene _reference;
    GameObject _mapNumberObj, _retroAreaObj;
    SpriteRenderer _videoBtnFrameSpr;
    Transform _fireBtnTr;
    Vector3 _posLeftSide, _posRightSide, _posCenter, _leftRightControlPos, _dpadControlPos;
    int _score, _lifeCount, _crashCount, _nextLifeScore, _nextCoinScore, _videoBtnBlinkCount;
    bool _showingVideoBtn;
	public bool IsMainMenuActive()
	{
		return mainMenuObj.activeSelf;
	}

	public void SetActiveMainMenu(bool active)
	{
        stateMainMenuGameObject.SetActive(active);
        mainMenuObj.SetActive(active);
    }
    #endregion
}

public enum Tags {
    ViewArea,
    Wall,
    HitObject,
    Fuel,
}
