/*
 * A fuel obstacle that records whether it overlaps the view-area trigger, and on each Loading
 * state reactivates itself with that enabled state. Bullets destroy it unless the NoFuelCrash item
 * is enabled, and fighter contact does nothing.
 */
using UnityEngine;

public class Fuel : HitObject {
    GameObject _gameObject;
  bool _isInViewArea;
	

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
        // With NoFuelCrash enabled a bullet neither scores nor destroys the fuel, and false is
        // returned.
        if (!ShopManager.Instance.IsItemEnabled(ShopItems.NoFuelCrash))
        {
            base.OnBulletHit();
            GameScene.Instance.CrashPool.Ready(_transform.position, Quaternion.identity, CoreManager.Vector3One);
            // This is cleared so that the next Loading state, which reactivates the fuel, brings
            // it back disabled.
            _isInViewArea = false;
            _gameObject.SetActive(false);
            return !ShopManager.Instance.IsItemEnabled(ShopItems.MultiCrash);
        }
        return false;
    }
    public override void OnFighterHit()
    {
    }

    protected override void OnTouch(Collider2D collider2D)
    {
			// A touch kill ignores NoFuelCrash and scores through the base hit handler.
			base.OnBulletHit();
			GameScene.Instance.MyFighter.CheckBulletHitCollider(collider2D);
            GameScene.Instance.CrashPool.Ready(_transform.position, Quaternion.identity, CoreManager.Vector3One);
            _isInViewArea = false;
            _gameObject.SetActive(false);
    }
}
