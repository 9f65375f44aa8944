using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each frame, turns every touch (or the mouse, when there are no touches) into an event for every
/// collider under it, seen through each camera of InputCamerasArr.
/// </summary>
public class InputManager : MonoBehaviour {

    public delegate void MouseOrTouchEventHandler(Collider2D collider2D, MouseOrTouchEvent mouseOrTouchEvent);
    public event MouseOrTouchEventHandler OnMouseOrTouchEvent;

    public Camera[] InputCamerasArr;
    public bool EnableInput = true;

    private static InputManager _reference;
    public static InputManager Instance { get { return _reference; } }

    private readonly List<Collider2D> _hitColliders = new List<Collider2D>();
    private readonly List<MouseOrTouchEvent> _hitEvents = new List<MouseOrTouchEvent>();

    void Awake() {
        _reference = this;
    }

    void Update() {
        if (!EnableInput)
            return;
        _hitColliders.Clear();
        _hitEvents.Clear();
        int touchCount = Input.touchCount;
        if (touchCount > 0) {
            for (int i = 0; i < touchCount; i++) {
                Touch touch = Input.GetTouch(i);
                collect(touch.position, typeOf(touch.phase), touch.fingerId);
            }
        } else {
            Vector3 mousePos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
                collect(mousePos, MouseOrTouchType.Down, 0);
            else if (Input.GetMouseButtonUp(0))
                collect(mousePos, MouseOrTouchType.Up, 0);
            else if (Input.GetMouseButton(0))
                collect(mousePos, MouseOrTouchType.Stay, 0);
        }
        // Raised only after every point is queried, since handlers move and hide things.
        for (int i = 0; i < _hitColliders.Count; i++) {
            if (!EnableInput)
                break;
            if (OnMouseOrTouchEvent != null && _hitColliders[i] != null)
                OnMouseOrTouchEvent(_hitColliders[i], _hitEvents[i]);
        }
        _hitColliders.Clear();
        _hitEvents.Clear();
    }

    private static MouseOrTouchType typeOf(TouchPhase phase) {
        switch (phase) {
            case TouchPhase.Began:
                return MouseOrTouchType.Down;
            case TouchPhase.Ended:
                return MouseOrTouchType.Up;
            case TouchPhase.Canceled:
                return MouseOrTouchType.Cancel;
            default:
                return MouseOrTouchType.Stay;
        }
    }

    private void collect(Vector3 screenPos, MouseOrTouchType type, int index) {
        foreach (Camera cam in InputCamerasArr) {
            Vector2 worldPos = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0));
            foreach (Collider2D c in Physics2D.OverlapPointAll(worldPos)) {
                MouseOrTouchEvent e = new MouseOrTouchEvent();
                e.type = type;
                e.pos = worldPos;
                e.mouseOrTouchIndex = index;
                _hitColliders.Add(c);
                _hitEvents.Add(e);
            }
        }
    }
}

public class MouseOrTouchEvent {
    public MouseOrTouchType type;
    public Vector2 pos;
    public int mouseOrTouchIndex;
}
