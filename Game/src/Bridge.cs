/*
 * A bridge obstacle that switches itself on while it overlaps the view-area trigger and off when
 * it leaves. A bullet, fighter or touch hit runs crash, which spawns two crash effects, asks
 * MapManager to load maps asynchronously, saves the current Score as LastScore and deactivates the
 * bridge.
 */
using UnityEngine;

public class Bridge : HitObject {
    private Vector3 _leftCrashPos, _rightCrashPos;
    protected override void Awake()
    {
        base.Awake();
        // Both crash positions are fixed offsets from the position at Awake, so moving the bridge
        // later leaves the effects at the old place.
        _leftCrashPos = _transform.position + new Vector3(-51.2f, -3283.2f, 0);
        _rightCrashPos = _transform.position + new Vector3(51.2f, -3283.2f, 0);
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (!c)
            return;
        if (c.CompareTag(GameScene.Instance.ViewAreaTag))
        {
            enabled = true;
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (c.CompareTag(GameScene.Instance.ViewAreaTag))
        {
            enabled = false;
        }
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
        GameScene.Instance.CrashPool.Ready(_leftCrashPos, Quaternion.identity, CoreManager.Vector3One);
        GameScene.Instance.CrashPool.Ready(_rightCrashPos, Quaternion.identity, CoreManager.Vector3One);
        MapManager.Instance.LoadAsyncMaps();
        GameScene.Instance.LastScore = GameScene.Instance.Score;
        gameObject.SetActive(false);
    }

	protected override void OnTouch (Collider2D collider2D)
	{
		// This calls HitObject's handler directly, so a touch adds Score and plays the sound but
		// skips the MultiCrash result.
		base.OnBulletHit();
		crash();
	}
}
