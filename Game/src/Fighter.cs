/*
 * Flies the player craft each frame while enabled. It turns tilt, analog values or the
 * Up/Down/Left/Right flags into steering values in -1..1, slides the craft sideways inside the
 * camera width, and moves the follower camera upward at a speed set by the vertical value. Fuel
 * drains over time and refills while over a fuel collider. Running out of fuel, or hitting a wall
 * or a hit object, calls crash, which stops the audio and tells GameScene. Start disables Update
 * until onGameState enables it on Ingame; Loading resets position, fuel and sounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fighter : PauseableObject {
	public float MaxHorizontalSpeed;
	public float IdleVerticalSpeed;
	public float StableValue;

	public float VerticalClampValue;
	public float HorizontalClampValue;
	public float RetroControlClampValue;
	public float FuelFullDuration=34;
	public float FuelIncreaseRate;
	public float VerticalValueSpeed;
	public float HorizontalValueSpeed;

	public Transform FollowerCameraTr;
	public Transform SpeedIndicatorTr;
	public Bullet MyBullet;
	public FuelIndicator MyFuelIndicator;
	public SpriteRenderer MySpriteRenderer;
	public Camera TargetCamera;

	[HideInInspector]
	public bool Left;
	[HideInInspector]
	public bool Right;
	[HideInInspector]
	public bool Up;
	[HideInInspector]
	public bool Down;
	[HideInInspector]
	public bool IsVerticalAccEnabled;
	[HideInInspector]
	public bool IsHorizontalAccEnabled;
	[HideInInspector]
	public bool IsRetroConrol;
	[HideInInspector]
	public bool IsHorizontalAnalogControl;
	[HideInInspector]
	public bool FixedSpeed;
	[HideInInspector]
	public bool AutoFireBullet;
	[HideInInspector]
	public Vector2 RetroControlValue;
	[HideInInspector]
	public int AnimationIndex;

	private Vector2 _speed;
	private Vector3 _resetPos;
	private Vector3 _speedIndicatorPos;

	private float _hValue;
	private float _vValue;
	private float _halfIdleVerticalSpeed;
	private float _fuelValue;
	private float _fuelAlarmStartValue;
	private float _horizontalRestrict;
	private float _vMin;
	private float _vMax;
	private float _vPivot;

	private int _fuelAlarmAudioIndex=-1;
	private int _fuelIncreaseAudioIndex=-1;
	private int _fuelFullAudioIndex=-1;
	private int _engineAudioIndex;

	private bool _isCrashed;
	private bool _isOverFuel;

	private Transform _transform;
	private Animation2D _animation2D;

	private Collider2D _overFuelcollider;
	public Collider2D OverFuelcollider {
		get {
			return _overFuelcollider;
		}
	}

    private void Awake() {
		_animation2D = GetComponent<Animation2D> ();
		_transform = transform;
		_resetPos = _transform.localPosition;
       // Used when slowing down, so a vertical value of -1 halves the idle speed and never stops
       // the craft.
       _halfIdleVerticalSpeed = IdleVerticalSpeed / 2;
		// Low-fuel alarm threshold; with FuelFullDuration 34 the alarm starts below 8.5.
		_fuelAlarmStartValue = FuelFullDuration / 4.0f;
    }

    protected override void Start () {
		base.Start ();
		enabled = false;
		// Width of the camera view in world units. Half of what is left after removing the
		// collider width is the largest x offset allowed; for example a view 10 wide with a
		// collider 1 wide gives 4.5.
		Vector3 restrict=TargetCamera.ViewportToWorldPoint(new Vector3(1,1,0))-TargetCamera.ViewportToWorldPoint(new Vector3(0,0,0));
		_horizontalRestrict = (restrict.x - GetComponent<BoxCollider2D> ().size.x) / 2;
   	}

	public override void onGameState(GameState state) {
		base.onGameState (state);
		switch (state) {

		case GameState.Loading:
			_isCrashed=false;
			MyBullet.ResetBullet();
			_transform.localPosition = _resetPos;
			// Frame 1 is the same frame Update shows when steering stays within StableValue.
			_animation2D.SetFrame(AnimationIndex,1);
			_fuelValue=FuelFullDuration;
			MyFuelIndicator.UpdatePosition(_fuelValue);
			// An audio index of -1 means no sound is playing. Update checks for this before it
			// starts a new sound.
			AudioManager.Instance.StopSFX(_fuelAlarmAudioIndex);
			_fuelAlarmAudioIndex=-1;
			_vValue=0;
			_speedIndicatorPos.x=0;
			SpeedIndicatorTr.localPosition=_speedIndicatorPos;
			// Clears any fuel collider left over from the last run and stops its refill sounds.
			SetOverFuel(null);
			break;

		case GameState.Ingame:
			// Takes the current tilt as neutral, so later tilt readings are measured from how the
			// device is held now.
			calibrate();
			// The engine sound's index is kept so Update can change its pitch and crash can stop
			// it.
			_engineAudioIndex=AudioManager.Instance.PlaySFX(1,0.6f);
			enabled = true;
			break;
		
		case GameState.ReachToHalfway:
			calibrate();
			break;

		}
	}

    private void Update () {
		if (CoreManager.IsPhoneDevice) {
			if (IsHorizontalAccEnabled) {
				_hValue = Mathf.Clamp (Input.acceleration.x, -HorizontalClampValue, HorizontalClampValue) / HorizontalClampValue;
			} else if (IsRetroConrol || IsHorizontalAnalogControl) {
				_hValue = Mathf.Clamp (RetroControlValue.x, -RetroControlClampValue, RetroControlClampValue) / RetroControlClampValue;
			} else {
				hValueUpdate ();
			}
			if (IsVerticalAccEnabled) {
				// The tilt is clamped to the pivot plus or minus VerticalClampValue and then
				// re-centred, which gives -1..1. With pivot -0.5, clamp 0.3 and a reading of
				// -0.35, the result is 0.5.
				_vValue = (Mathf.Clamp (Input.acceleration.y, _vMin, _vMax)-_vPivot) / VerticalClampValue;
			} else if (IsRetroConrol) {
				_vValue = Mathf.Clamp (RetroControlValue.y, -RetroControlClampValue, RetroControlClampValue) / RetroControlClampValue;
			} else {
				vValueUpdate ();
			}
		} else if (IsRetroConrol) {
			_hValue = Mathf.Clamp (RetroControlValue.x, -RetroControlClampValue, RetroControlClampValue) / RetroControlClampValue;
			_vValue = Mathf.Clamp (RetroControlValue.y, -RetroControlClampValue, RetroControlClampValue) / RetroControlClampValue;
		} else if(IsHorizontalAnalogControl){
			_hValue = Mathf.Clamp (RetroControlValue.x, -RetroControlClampValue, RetroControlClampValue) / RetroControlClampValue;
			vValueUpdate ();
		}else{
			hValueUpdate ();
			vValueUpdate ();
		}

		//Analyze the speed in vertical.
		if(_vValue<0){
			// With IdleVerticalSpeed 4, a value of -1 gives 2. In the other branch, +1 gives 8, or
			// 12 when SpeedX2 is enabled.
			_speed.y=IdleVerticalSpeed+_vValue*_halfIdleVerticalSpeed;
		}else{
			_speed.y=IdleVerticalSpeed+_vValue*IdleVerticalSpeed*(ShopManager.Instance.IsItemEnabled(ShopItems.SpeedX2)?2:1);
		}
		// Maps a vertical value of -1..1 to an engine pitch of 0.75..1.25.
		AudioManager.Instance.SetSFXPitch (_engineAudioIndex, (_vValue+4)/4);		
		_speed.x =_hValue * MaxHorizontalSpeed;

		//Performance animation
		if(_hValue>StableValue){
			_animation2D.SetFrame(AnimationIndex,0);
		}else if(_hValue<-StableValue){
			_animation2D.SetFrame(AnimationIndex,2);
		}else{
			_animation2D.SetFrame(AnimationIndex,1);
		}

		// The craft moves first and is then pulled back, so it never ends a frame beyond plus or
		// minus _horizontalRestrict.
		_transform.Translate(_speed.x * Time.deltaTime,0,0);

		// Clamp in horizontal
		if(_transform.localPosition.x<-_horizontalRestrict){
			_transform.Translate(-_horizontalRestrict-_transform.localPosition.x,0,0);
		}else if(_transform.localPosition.x>_horizontalRestrict){
			_transform.Translate(_horizontalRestrict-_transform.localPosition.x,0,0);
		}

		// Forward motion is applied to FollowerCameraTr, not to this transform.
		FollowerCameraTr.Translate(0,_speed.y * Time.deltaTime,0);		


		// Fuel indicator showing
		if(_isOverFuel){
			// While below full, the refill sound plays. At full, fuel is capped and the sound
			// switches to the full sound.
			_fuelValue+=Time.deltaTime*FuelIncreaseRate;
			if(_fuelValue<FuelFullDuration){
				if(_fuelIncreaseAudioIndex<0){
					_fuelIncreaseAudioIndex=AudioManager.Instance.PlaySFX(6,1);
				}
				AudioManager.Instance.StopSFX(_fuelFullAudioIndex);
				_fuelFullAudioIndex=-1;
			}else{
				if(_fuelFullAudioIndex<0){
					_fuelFullAudioIndex=AudioManager.Instance.PlaySFX(7,1);
				}
				_fuelValue=FuelFullDuration;
				AudioManager.Instance.StopSFX(_fuelIncreaseAudioIndex);
				_fuelIncreaseAudioIndex=-1;
			}
		}else{
			// Fuel is counted in seconds. FuelX2 halves the drain, so 34 units last 68 seconds.
			_fuelValue-=Time.deltaTime/(ShopManager.Instance.IsItemEnabled(ShopItems.FuelX2)?2:1);	
			if(_fuelValue<0){
				crash(true);
			}else if(_fuelValue<_fuelAlarmStartValue){
				
				// The alarm starts only when no refill sound is playing.
				if(_fuelAlarmAudioIndex<0&&_fuelIncreaseAudioIndex<0&&_fuelFullAudioIndex<0){
					_fuelAlarmAudioIndex=AudioManager.Instance.PlaySFX(5,1);
				}
			}else{
				AudioManager.Instance.StopSFX(_fuelAlarmAudioIndex);
				_fuelAlarmAudioIndex=-1;
			}
		}
		MyFuelIndicator.UpdatePosition(_fuelValue);

		// OnFire fires only when the bullet is disabled, so auto-fire keeps at most one bullet
		// out.
		if(AutoFireBullet){
			OnFire();
		}
	}

	/// <summary>
	/// Ramps toward plus or minus 1 at VerticalValueSpeed per second; at speed 2, going from 0 to 1
	/// takes 0.5 s. With no key and FixedSpeed off, the value decays back to 0. With FixedSpeed on,
	/// it holds.
	/// </summary>
	private void vValueUpdate(){
		if (Up) {
			_vValue += VerticalValueSpeed * Time.deltaTime;
			if (_vValue > 1) {
				_vValue = 1;
			}				
		} else if (Down) {
			_vValue -= VerticalValueSpeed * Time.deltaTime;
			if (_vValue < -1) {
				_vValue = -1;
			}
		} else if (!FixedSpeed) {
			if (_vValue > 0) {
				_vValue -= VerticalValueSpeed * Time.deltaTime;
				if (_vValue < 0) {
					_vValue = 0;
				}
			} else if (_vValue < 0) {
				_vValue += VerticalValueSpeed * Time.deltaTime;
				if (_vValue > 0) {
					_vValue = 0;
				}
			}
		}

		if (FixedSpeed) {
			// Shows the held speed as an indicator offset of up to plus or minus 110 units.
			_speedIndicatorPos.x = _vValue * 110;
			SpeedIndicatorTr.localPosition = _speedIndicatorPos;
		}
	}

	/// <summary>
	/// Reversing direction resets the value to 0 first, so turns react at once. With no key, it
	/// snaps to 0 instead of decaying.
	/// </summary>
	private void hValueUpdate(){
		if (Right) {
			if (_hValue < 0) {
				_hValue = 0;
			}

			_hValue += HorizontalValueSpeed * Time.deltaTime;
			if (_hValue > 1) {
				_hValue = 1;
			}
		} else if (Left) {
			if (_hValue > 0) {
				_hValue = 0;
			}			

			_hValue -= HorizontalValueSpeed * Time.deltaTime;
			if (_hValue < -1) {
				_hValue = -1;
			}
		} else {
			_hValue = 0;
		}
	}

	private void calibrate(){
		_vPivot = Input.acceleration.y;
		_vMin=_vPivot-VerticalClampValue;
		_vMax=_vPivot+VerticalClampValue;
	}

	/// <summary>
	/// A fire press while Loading also starts the game.
	/// </summary>
	public void OnFire(){
		if (CoreManager.Instance.CurrentState == GameState.Loading) {
			CoreManager.Instance.SetState(GameState.Ingame);
		}
		if (!MyBullet.enabled) {
			MyBullet.Fire();
		}
	}

	private void OnTriggerEnter2D(Collider2D c){
		// Ignores any trigger after a crash, so a crash is handled once.
		if(_isCrashed){
			return;
		}
		if(c.CompareTag(GameScene.Instance.WallTag)){
			// The NoGround item makes walls harmless.
			if(!ShopManager.Instance.IsItemEnabled(ShopItems.NoGround)){
				crash();
			}
		}else if(c.CompareTag(GameScene.Instance.HitObjectTag)){
			c.GetComponent<HitObject>().OnFighterHit();
			crash();
		}else if(c.CompareTag(GameScene.Instance.FuelTag)){
			SetOverFuel(c);
		}
	}

	private void OnTriggerExit2D(Collider2D c){
		// Leaving is handled only for the collider currently tracked, because entering a second
		// fuel collider replaces it.
		if(c.CompareTag(GameScene.Instance.FuelTag)&&_overFuelcollider==c){
			SetOverFuel(null);
		}
	}

	/// <summary>
	/// Stops refuelling when the collider hit by the bullet is the one being used for fuel.
	/// </summary>
	public void CheckBulletHitCollider(Collider2D c){
		if(c==_overFuelcollider)
		SetOverFuel(null);
	}


	private void SetOverFuel(Collider2D c){
		if(c){
			_isOverFuel=true;
			_overFuelcollider=c;
			AudioManager.Instance.StopSFX(_fuelAlarmAudioIndex);
			_fuelAlarmAudioIndex=-1;
		}else{
			_isOverFuel=false;
			_overFuelcollider=null;
			AudioManager.Instance.StopSFX(_fuelIncreaseAudioIndex);
			AudioManager.Instance.StopSFX(_fuelFullAudioIndex);
			_fuelIncreaseAudioIndex=_fuelFullAudioIndex=-1;
		}
	}

	private void crash(){
		crash(false);
	}

	/// <summary>
	/// The flag picks sound 4 for an empty tank or sound 2 for a collision. GameScene is told last,
	/// after Update has been disabled and the bullet sprite hidden.
	/// </summary>
	private void crash(bool isEmptyFuelCrash){
		SetOverFuel(null);
		_isCrashed=true;
		MyBullet.MySpriteRenderer.enabled = false;
		_animation2D.SetFrame(AnimationIndex,3);
		AudioManager.Instance.StopSFX (_engineAudioIndex);
		AudioManager.Instance.StopSFX (_fuelAlarmAudioIndex);
		_fuelAlarmAudioIndex=-1;
		AudioManager.Instance.PlaySFX(isEmptyFuelCrash?4:2,1);
		enabled = false;
		GameScene.Instance.OnFighterCrash ();
	}
}
