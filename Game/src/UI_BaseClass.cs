/*
 * Base for touch-driven UI elements: it receives every InputManager event, keeps those that hit
 * its own Collider2D while Enable is true, and passes them to OnMouseOrTouchSimpleEvent.
 */
using UnityEngine;
using System.Collections;

public abstract class UI_BaseClass : MonoBehaviour
{
	public int Id;
	public int SecondId;
	public bool Enable = true;
	//--------------------------------
	private Collider2D _collider2D;
	private bool _cancel;
	//--------------------------------
	private MouseOrTouchEvent _cancelEvent = new MouseOrTouchEvent();
	//================================
	protected virtual void Start()
	{
		_collider2D = GetComponent<Collider2D>();
		InputManager.Instance.OnMouseOrTouchEvent += OnMouseOrTouchEvent;
	}
	//----------------------------
	void OnDestroy()
	{
		InputManager.Instance.OnMouseOrTouchEvent -= OnMouseOrTouchEvent;
	}
	//----------------------------
	private void OnMouseOrTouchEvent(Collider2D collider2D, MouseOrTouchEvent mouseOrTouchEvent)
	{
		if(Enable && collider2D == _collider2D){
			OnMouseOrTouchSimpleEvent(mouseOrTouchEvent);
			// Each event flips _cancel and the coroutine flips it back a frame later; if no newer
			// event flipped it first and the last one was Down or Stay, a Cancel copy is sent, so
			// a press that stops reaching this collider still ends.
			_cancel = !_cancel;
			_cancelEvent.type = mouseOrTouchEvent.type;
			_cancelEvent.pos = mouseOrTouchEvent.pos;
			_cancelEvent.mouseOrTouchIndex = mouseOrTouchEvent.mouseOrTouchIndex;
			// StartCoroutine can't run on an inactive object.
			if(gameObject.activeInHierarchy){
				StartCoroutine(checkCancel());
			}
		}
	}
	//----------------------------
	IEnumerator checkCancel()
	{
		yield return null;
		if(_cancel){
			if(_cancelEvent.type == MouseOrTouchType.Down || _cancelEvent.type == MouseOrTouchType.Stay){
				_cancelEvent.type = MouseOrTouchType.Cancel;
				OnMouseOrTouchSimpleEvent(_cancelEvent);
			}
		}
		_cancel = !_cancel;
	}
	//----------------------------
	protected abstract void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent);
	//----------------------------
}
