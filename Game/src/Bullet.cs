/*
 * Moves a bullet upward from a fixed reset position once it is fired. It returns there when it
 * hits something, touches a wall or leaves the view area. Each Update moves the bullet by Speed
 * and casts rays along its left and right edges against the hit-object layer. On a hit, the hit
 * object decides through OnBulletHit whether the bullet is spent. The component stays disabled
 * while the bullet is idle: Fire starts movement, ResetBullet ends it, and a Loading state makes
 * the bullet visible again and resets it.
 */
using UnityEngine;

public class Bullet : PauseableObject
{
	public float Speed;
	public SpriteRenderer MySpriteRenderer;

    private Transform _transform;
    private Vector3 _resetPos;
    private Vector3 _offsetLeft;
    private Vector3 _offsetRight;
    private Vector2 _bulletLength;
    private int _audioId = -1;

	void Awake()
    {
        _transform = transform;
        // Every reset puts the bullet back at this local position, recorded at load time.
        _resetPos = _transform.localPosition;
        _bulletLength = GetComponent<BoxCollider2D>().size;
        // The edge rays start one collider height below the pivot, at each side edge. For example,
        // a 0.2 by 1 collider gives offsets of (-0.1, -1) and (0.1, -1), and each ray is 1 long,
        // so it reaches the pivot.
        _offsetLeft = new Vector3(-_bulletLength.x / 2, -_bulletLength.y, 0);
        _offsetRight = new Vector3(_bulletLength.x / 2, -_bulletLength.y, 0);
    }

	protected override void Start()
	{
		base.Start ();
		enabled = false;
	}

	public override void onGameState(GameState state)
	{
		base.onGameState (state); 
		switch (state) {
			case GameState.Loading:
				MySpriteRenderer.enabled = true;
				ResetBullet ();
				break;
		}
	}

    void Update()
    {
    	_transform.Translate(0, Speed * Time.deltaTime, 0);

        // The right edge is cast only when the left ray misses.
        RaycastHit2D hit = Physics2D.Raycast(_transform.position + _offsetLeft, CoreManager.Vector2Up, _bulletLength.y, GameScene.Instance.HitObjectLayer);
        if(!hit)
        {
            hit = Physics2D.Raycast(_transform.position + _offsetRight, CoreManager.Vector2Up, _bulletLength.y, GameScene.Instance.HitObjectLayer);
        }
        if(hit)
        {
            HitObject hitObject = hit.transform.GetComponent<HitObject>();
            bool enableResetBullet = true;
            // A disabled hit object does not take the hit, but the bullet is still reset.
            if(hitObject.enabled)
            {
                // Unless the NoFuelCrash item is enabled, the fighter also checks this collider.
                // The value returned by OnBulletHit then decides whether the bullet is reset.
                if (!ShopManager.Instance.IsItemEnabled(ShopItems.NoFuelCrash))
                {
                    GameScene.Instance.MyFighter.CheckBulletHitCollider(hitObject.GetComponent<Collider2D>());
                }
                enableResetBullet = hitObject.OnBulletHit();
            }

    		if(enableResetBullet)
    		{
            	ResetBullet();
    		}
        }
    }

    public void Fire()
    {
        // If the previous shot's sound is still playing, it is stopped before the new one starts,
        // so shot sounds do not stack.
        if(_audioId >= 0 && AudioManager.Instance.IsPlayingSFX(_audioId))
        {
            AudioManager.Instance.StopSFX(_audioId);
        }
        _audioId = AudioManager.Instance.PlaySFX(0, 1f);
    	enabled = true;
    }

    public void ResetBullet()
    {
    	enabled = false;
    	_transform.localPosition = _resetPos;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        // With the NoGround item enabled, walls no longer stop the bullet.
        if(!ShopManager.Instance.IsItemEnabled(ShopItems.NoGround) && c.CompareTag(GameScene.Instance.WallTag))
        {
            ResetBullet();
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if(c.CompareTag(GameScene.Instance.ViewAreaTag))
        {
            ResetBullet();
        }
    }
}
