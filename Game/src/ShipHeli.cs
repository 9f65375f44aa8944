/*
 * Enemy that moves sideways only while inside the view area: entering a view trigger enables it
 * and, after a random delay, starts it moving, and leaving disables it. Wall triggers flip its
 * facing. Bullet, fighter or touch hits make it crash, spawning an effect from GameScene's pool
 * and deactivating it. On Loading it returns to its spawn position and facing.
 */
using UnityEngine;

public class ShipHeli : HitObject
{
	//--------------------------------
	// PUBLIC PARAMETERS
	//--------------------------------
	public float     Speed;
	public Vector3   CrashScale;
	//================================
	public override void onGameState(GameState tState)
	{
		base.onGameState(tState);
		if(tState == GameState.Ingame){
			if(Speed <= 0.0f || !_isInViewArea){
				return;
			}
			// Each scheduled start carries a fresh count, and startMove ignores any that is not
			// the latest, so a delay left over from an earlier call cannot start the ship.
			WaitManager.Instance.Wait(Random.Range(0.0f, GameScene.Instance.MaxEnemyMoveDelay), startMove, ++_startMoveCount);
			return;
		}
		if(tState == GameState.Loading){
			_transform.localPosition = _resetPos;
			setDir(_isRightOnStart);
			_isMoving = false;
			// A ship that was off-screen or crashed stays disabled until a view trigger enter,
			// since crash clears _isInViewArea.
			enabled = _isInViewArea;
			_gameObject.SetActive(true);
			return;
		}
	}
	//----------------------------
	private void startMove(int tCount)
	{
		if(_startMoveCount == tCount && enabled){
			_isMoving = true;
		}
	}
	//----------------------------
	protected virtual void Update()
	{
		if(_isMoving){
			// Speed moves along local x, so the 180-degree y rotation used for facing left also
			// reverses the motion.
			_transform.Translate(Speed * Time.deltaTime, 0.0f, 0.0f);
		}
	}
	//----------------------------
	void OnTriggerEnter2D(Collider2D c)
	{
		if(c == null){
			return;
		}
		if(c.CompareTag(GameScene.Instance.ViewAreaTag)){
			if(_animation2D != null){
				_animation2D.Play();
			}
			enabled = _isInViewArea = true;
			if(CoreManager.Instance.CurrentState != GameState.Loading && Speed > 0.0f){
				WaitManager.Instance.Wait(Random.Range(0.0f, GameScene.Instance.MaxEnemyMoveDelay), startMove, ++_startMoveCount);
			}
			return;
		}
		if(c.CompareTag(GameScene.Instance.WallTag)){
			setDir(!_isRight);
		}
	}
	//----------------------------
	void OnTriggerExit2D(Collider2D c)
	{
		if(c.CompareTag(GameScene.Instance.ViewAreaTag)){
			if(_animation2D != null){
				_animation2D.Stop();
			}
			// Disabling stops Update, so the ship halts once it leaves the view.
			enabled = _isInViewArea = false;
			return;
		}
	}
	//----------------------------
	void setDir(bool right)
	{
		if(_isRight == right){
			return;
		}
		_isRight = right;
		_transform.localRotation = right ? _rightDirRotation : _leftDirRotation;
	}
	//================================
	public override bool OnBulletHit()
	{
		base.OnBulletHit();
		crash();
		// Returns false while the MultiCrash item is enabled, true otherwise.
		return !ShopManager.Instance.IsItemEnabled(ShopItems.MultiCrash);
	}
	//----------------------------
	public override void OnFighterHit()
	{
		GameScene.Instance.Score += Score;
		crash();
	}
	//----------------------------
	void crash()
	{
		if(_animation2D != null){
			_animation2D.Stop();
		}
		_isInViewArea = false;
		GameScene.Instance.CrashPool.Ready(_transform.position, _transform.rotation, CrashScale);
		_gameObject.SetActive(false);
	}
	//----------------------------
	protected override void OnTouch(Collider2D collider2D)
	{
		base.OnBulletHit();
		crash();
	}
	//================================
	protected override void Awake()
	{
		base.Awake();
		_gameObject = gameObject;
		_resetPos = transform.localPosition;
		_animation2D = GetComponent<Animation2D>();
		// The ship starts facing right only when its y rotation is exactly 0.
		_isRightOnStart = _isRight = _transform.localRotation.eulerAngles.y == 0.0f;
		_leftDirRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
		_rightDirRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
	}
	//================================
	private int        _startMoveCount;
	private bool       _isRight;
	private bool       _isRightOnStart;
	private bool       _isMoving;
	private bool       _isInViewArea;
	private Vector3    _resetPos;
	private Quaternion _leftDirRotation;
	private Quaternion _rightDirRotation;
	private Animation2D _animation2D;
	protected GameObject _gameObject;
	//================================
}
