/*
 * A fish that plays its first animation at a given placement and marks itself Free when that
 * animation raises its end event.
 */
using UnityEngine;

public class CrashFish : Fish
{
    private Animation2D _animation2D;
    private Transform _transform;

    protected override void Awake()
    {
        base.Awake();

        _animation2D = GetComponent<Animation2D>();
        _transform = transform;

        _animation2D.OnAnimationEnd += OnAnimationEnd;
    }

    void OnAnimationEnd()
    {
        Free = true;
    }

    public override Transform Ready(params object[] arg)
    {
        // The arguments must be position, rotation and scale, in that order. A missing argument or
        // one of a different type throws when it is cast.
        _transform.position = (Vector3)arg[0];
        _transform.rotation = (Quaternion)arg[1];
        _transform.localScale = (Vector3)arg[2];
        _animation2D.Play(0);
        return _transform;
    }
}
