/*
 * Plays sprite frame sequences on the object's SpriteRenderer. Awake turns each animation's FPS
 * into a duration per frame. Play shows the first frame and schedules the next, and Update
 * advances one frame whenever Time.time passes the scheduled time. The component's enabled flag is
 * the play state: Pause, Stop and the end of a non-looping animation disable it, which stops
 * Update. OnAnimationEnd tells listeners when a non-looping animation has finished.
 */
using UnityEngine;

[System.Serializable]
public class Anim
{
	public bool Loop;
	public float FPS;
    public Sprite[] FramesArr;
    /// <summary>
    /// Computed in Awake from FPS, so any value set in the inspector is overwritten.
    /// </summary>
    [HideInInspector]
    public float FrameDuration;
}

public class Animation2D : MonoBehaviour
{
    public bool PlayOnStart = false;
    public Anim[] AnimsArr;

    public delegate void AnimationEnd();
    public event AnimationEnd OnAnimationEnd;

    private int _currentAnimIndex = 0;
    private int _currentFrameIndex = 0;
    private float _nextFrameTime;
    private SpriteRenderer _spr;

    public bool Visibility
    {
    	get { return _spr.enabled; }
    	set { _spr.enabled = value; }
    }

    public int CurrentAnimIndex
    {
    	get { return _currentAnimIndex; }
    }

    public int CurrentFrameIndex
    {
    	get { return _currentFrameIndex; }
    }

    void Awake()
    {
    	_spr = GetComponent<SpriteRenderer>();
    	
    	for(int i = 0; i < AnimsArr.Length; i++)
    	{
    		// For example, FPS 12 gives 1/12, about 0.083 seconds per frame. An FPS of 0 gives an
    		// infinite duration, so the frames never advance.
    		AnimsArr[i].FrameDuration = 1.0f / AnimsArr[i].FPS;
    	}

        if(AnimsArr.Length == 0)
        {
            Debug.LogWarning("Please add animation and frames", this);
        }
    }  

    void Start()
    {
    	if(!PlayOnStart)
    	{
    		// Starts idle unless PlayOnStart is set; Play enables the component later.
    		enabled = false;
    	}
    }

    void Update()
    {
        if(Time.time > _nextFrameTime)
        {
            _currentFrameIndex++;
            // Past the last frame, a looping animation goes back to frame 0. A non-looping one
            // raises OnAnimationEnd and stops with its final frame still shown.
            if(_currentFrameIndex >= AnimsArr[_currentAnimIndex].FramesArr.Length)
            {
                if (AnimsArr[_currentAnimIndex].Loop)
                {
                    _currentFrameIndex = 0;
                }
                else
                {
                    if (OnAnimationEnd != null)
                    {
                        OnAnimationEnd();
                    }
                    enabled = false;
                    return;
                }
            }
            _spr.sprite = AnimsArr[_currentAnimIndex].FramesArr[_currentFrameIndex];
            // Adding to the previous deadline, rather than to Time.time, keeps the spacing steady
            // when an Update arrives late.
            _nextFrameTime += AnimsArr[_currentAnimIndex].FrameDuration;
        }
    }

    /// <summary>
    /// Shows frame 0 at once and schedules the next frame one full duration from now. For example,
    /// at Time.time 10 and 12 FPS, the second frame appears after 10.083.
    /// </summary>
    public void Play(int animIndex = 0)
    {
        _currentAnimIndex = animIndex;
    	_currentFrameIndex = 0;
    	_spr.sprite = AnimsArr[_currentAnimIndex].FramesArr[_currentFrameIndex];
    	_nextFrameTime = Time.time + AnimsArr[_currentAnimIndex].FrameDuration;
    	enabled = true;
    }

    public void Pause()
    {
    	enabled = false;
    }

    public void Resume()
    {
    	enabled = true;
    }

    public void Stop()
    {
    	_currentFrameIndex = 0;
    	_spr.sprite = AnimsArr[_currentAnimIndex].FramesArr[_currentFrameIndex];
    	enabled = false;
    }

    /// <summary>
    /// Changes the shown frame without touching the timing or the enabled flag.
    /// </summary>
    public void SetFrame(int animIndex, int frameIndex)
    {
        _currentAnimIndex = animIndex;
        _currentFrameIndex = frameIndex;
        _spr.sprite = AnimsArr[animIndex].FramesArr[frameIndex];
    }

    public void SetColor(Color color)
    {
    	_spr.color = color;
    }
}
