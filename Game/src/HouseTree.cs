/*
 * An obstacle that can be destroyed only when the HouseTreeCrash item is enabled; without it,
 * bullets, fighter contact and touches leave it in place. It follows the view-area trigger, and on
 * every Loading state it reactivates with its recorded in-view enabled state.
 */
using UnityEngine;

public class HouseTree : HitObject {
    bool _isInViewArea;
    protected GameObject _gameObject;
  protected override void Awake()
  {
      base.Awake();
      _gameObject=gameObject;
	}
  public override void onGameState(GameState state)
  {
    base.onGameState(state);
    switch (state)
		{
			case GameState.Loading:
            enabled = _isInViewArea;
            _gameObject.SetActive(true);
            break;
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag(GameScene.Instance.ViewAreaTag))
        {
            _isInViewArea=enabled = true;
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (c.CompareTag(GameScene.Instance.ViewAreaTag))
        {
            _isInViewArea=enabled = false;
        }
    }

    public override bool OnBulletHit()
    {
        if (ShopManager.Instance.IsItemEnabled(ShopItems.HouseTreeCrash))
        {
            base.OnBulletHit();
            crash();
            return !ShopManager.Instance.IsItemEnabled(ShopItems.MultiCrash);
        }
        // Without the item, a bullet still returns true, the same as the base handler, but nothing
        // is scored or destroyed.
        return true;
    }
    public override void OnFighterHit()
    {
        if (ShopManager.Instance.IsItemEnabled(ShopItems.HouseTreeCrash))
        {
            GameScene.Instance.Score += Score;
            crash();
        }
    }

    private void crash()
    {
        _isInViewArea = false;
        // Unlike Bridge and Fuel, this crash effect takes the object's rotation.
        GameScene.Instance.CrashPool.Ready(_transform.position, _transform.rotation, CoreManager.Vector3One);
        _gameObject.SetActive(false);
    }

    protected override void OnTouch(Collider2D collider2D)
    {
        if (ShopManager.Instance.IsItemEnabled(ShopItems.HouseTreeCrash))
        {
            base.OnBulletHit();
            crash();
        }
    }
}
