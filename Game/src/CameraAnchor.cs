/*
 * Places the object at one of nine anchor points of the camera view at Start. The view's world
 * size is the distance between viewport corners (0,0) and (1,1). The chosen anchor sets local x
 * and y to plus or minus half that size, or to zero. Positions are set in local space, so they
 * match the view edges when the parent sits at the camera centre.
 */
using UnityEngine;

public class CameraAnchor : MonoBehaviour
{
	public Camera TargetCamera;
	public Anchors MyAnchor;

	void Start () {
		Transform _transform = transform;
		// For example, an orthographic camera of size 5 at 16:9 gives a view of about 17.78 by 10,
		// so UpperLeft becomes (-8.89, 5).
		Vector3 viewSize = TargetCamera.ViewportToWorldPoint(new Vector3(1, 1, 0)) - TargetCamera.ViewportToWorldPoint(new Vector3(0, 0, 0));
		switch(MyAnchor)
		{
			case Anchors.UpperLeft:
				// The z value is read from the world position and kept as the local z.
				_transform.localPosition = new Vector3(-viewSize.x / 2, viewSize.y / 2, _transform.position.z);
				break;
			case Anchors.UpperCenter:
				_transform.localPosition = new Vector3(0, viewSize.y / 2, _transform.position.z);
				break;
			case Anchors.UpperRight:
				_transform.localPosition = new Vector3(viewSize.x / 2, viewSize.y / 2, _transform.position.z);
				break;
			case Anchors.MiddleLeft:
				_transform.localPosition = new Vector3(-viewSize.x / 2, 0, _transform.position.z);
				break;
			case Anchors.MiddleCenter:
				_transform.localPosition = new Vector3(0, 0, _transform.position.z);
				break;
			case Anchors.MiddleRight:
				_transform.localPosition = new Vector3(viewSize.x / 2, 0, _transform.position.z);
				break;
			case Anchors.LowerLeft:
				_transform.localPosition = new Vector3(-viewSize.x / 2, -viewSize.y / 2, _transform.position.z);
				break;
			case Anchors.LowerCenter:
				_transform.localPosition = new Vector3(0, -viewSize.y / 2, _transform.position.z);
				break;
			case Anchors.LowerRight:
				_transform.localPosition = new Vector3(viewSize.x / 2, -viewSize.y / 2, _transform.position.z);
				break;
		}
	}
}

public enum Anchors {
    UpperLeft,
    UpperCenter,
    UpperRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    LowerLeft,
    LowerCenter,
    LowerRight,
}
