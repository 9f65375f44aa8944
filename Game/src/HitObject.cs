/*
 * A base for objects that can be shot, flown into or touched: it caches its transform and collider
 * and listens to InputManager touch events from Start until destroyed. When the TouchKill item is
 * enabled and the component is enabled, a touch on its own collider switches Loading to Ingame and
 * calls the subclass's OnTouch.
 */
using UnityEngine;

public abstract class HitObject : PauseableObject {
    public int Score;
    protected Transform _transform;
    Collider2D _collider2D;

    protected virtual void Awake()
    {
      _transform = transform;
      _collider2D = GetComponent<Collider2D>();
    }
    protected override void Start()
    {
      base.Start();
				InputManager.Instance.OnMouseOrTouchEvent += OnMouseOrTouchEvent;
        // The object starts disabled and subclasses enable it while it is in view; touch handling
        // works only while it is enabled.
        enabled = false;
    }
    protected override void OnDestroy()
    {
      base.OnDestroy();
		InputManager.Instance.OnMouseOrTouchEvent -= OnMouseOrTouchEvent;
    }

    public virtual bool OnBulletHit()
    {
        GameScene.Instance.Score += Score;
			AudioManager.Instance.PlaySFX(3, 1F);
			return true;
		}

			private void OnMouseOrTouchEvent (Collider2D collider2D, MouseOrTouchEvent mouseOrTouchEvent)
			{
					if (ShopManager.Instance.IsItemEnabled (ShopItems.TouchKill) && enabled == true && collider2D == _collider2D) {
							if (mouseOrTouchEvent.type == MouseOrTouchType.Down || mouseOrTouchEvent.type == MouseOrTouchType.Stay) {
									if(CoreManager.Instance.CurrentState==GameState.Loading)
									{
										CoreManager.Instance.SetState(GameState.Ingame);
									}
									OnTouch(collider2D);
							}
					}
			}

			protected abstract void OnTouch (Collider2D collider2D);

			public abstract void OnFighterHit();
}
