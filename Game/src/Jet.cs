/*
 * A jet that moves along its local x axis at a speed that crosses the view width in PassDuration
 * seconds, and Update runs only while it is enabled. Entering the view area enables it unless the
 * state is Crashed or Loading. Leaving the view jumps it back by the view width plus its collider
 * width, then disables it one frame later if it has not re-entered. Each Loading state puts it
 * back at its Awake position, active and disabled.
 */
using UnityEngine;
using System.Collections;

public class Jet : HitObject {
  public float PassDuration;
  private float _speed,_xTranslateValue;
  private bool _isInView;
  GameObject _gameObject;
  Vector3 _resetPos;
  protected override void Awake()
  {
    base.Awake();
    _gameObject = gameObject;
    _resetPos = _transform.localPosition;
  }
  protected override void Start()
  {
    base.Start();
    Vector3 viewSize =  Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0)) - Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
    _xTranslateValue = -(viewSize.x + GetComponent<BoxCollider2D>().size.x);
    // For example, a view 800 wide with PassDuration 4 gives a speed of 200 units per second.
    _speed = viewSize.x / PassDuration;
  }
  public override void onGameState(GameState state)
  {
    base.onGameState(state);
    switch (state)
		{
		// This resumes a jet whose view entry came during Loading, when OnTriggerEnter2D only
		// recorded _isInView.
		case GameState.Ingame	:
        if (_isInView)
        {
          enabled = true;
        }
            break; 
		case GameState.Loading :
            _transform.localPosition = _resetPos;
            enabled = false;
            _gameObject.SetActive(true);
            break;
        }
  }

  void Update()
  {
    _transform.Translate(_speed * Time.deltaTime, 0, 0);
        
  }


    void OnTriggerEnter2D(Collider2D c)
    {
        if (!c)
            return;
        if (c.CompareTag(GameScene.Instance.ViewAreaTag))
        {
          _isInView = true;
					if (CoreManager.Instance.CurrentState == GameState.Crashed || CoreManager.Instance.CurrentState == GameState.Loading)
					{
							return;
					}
          enabled = true;
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (c.CompareTag(GameScene.Instance.ViewAreaTag) && _isInView)
        {
          _isInView = false;
					if (CoreManager.Instance.CurrentState != GameState.Loading)
            {
                _transform.Translate(_xTranslateValue, 0, 0);
              StartCoroutine(iCheckVisibility());
            }
        }
    }

private IEnumerator iCheckVisibility()
    {
        // The one-frame wait lets a trigger enter caused by the jump set _isInView first.
        yield return null ;
    if (!_isInView)
      enabled = false;
  }

    public override bool OnBulletHit()
    {
        base.OnBulletHit();
        crash();
        return !ShopManager.Instance.IsItemEnabled(ShopItems.MultiCrash);
    }
    public override void OnFighterHit()
    {
            GameScene.Instance.Score += Score;
            crash();
    }

	private void crash()
	{
      _isInView = false ;
      GameScene.Instance.CrashPool.Ready(_transform.position,_transform.rotation,CoreManager.Vector3One);
      _gameObject.SetActive(false);
	}

	protected override void OnTouch (Collider2D collider2D)
	{
		base.OnBulletHit();
		crash();
	}
}
