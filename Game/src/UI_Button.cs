/*
 * Forwards each event for its collider to UI_Manager along with itself, so the manager can read
 * Id, SecondId and RelatedObject.
 */
using UnityEngine;

public class UI_Button : UI_BaseClass
{
    //--------------------------------
    // PUBLIC Parameters
    //--------------------------------
    public GameObject RelatedObject; 
	//================================
    protected override void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent)
    {
		UI_Manager.Instance.ReceiveMouseTouchEvent(this, mouseOrTouchEvent);
	}
	//================================
}
