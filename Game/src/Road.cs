/*
 * A hit object whose fighter-hit and touch handlers do nothing.
 */
using UnityEngine;

public class Road : HitObject {
    public override void OnFighterHit()
    {
    }

	protected override void OnTouch (Collider2D collider2D)
	{
	}
}
