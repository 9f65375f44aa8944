/*
 * Shows a modal message box with a positive button and an optional negative button, and blocks
 * game input until one is pressed. ShowConfirm fills in the texts and stores the callback. OnClick
 * passes the choice to the callback before hiding the box and turning input back on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ConfirmBox : MonoBehaviour {

	[SerializeField]
	private GameObject negetiveButtonObject;
	[SerializeField]
	private Text mainText;
	[SerializeField]
	private Text positiveButtonText;
	[SerializeField]
	private Text negetiveButtonText;
	private Action<bool> onClick;

	public void ShowConfirm(string mainTextString, string positiveButtonTextString, Action<bool> onClick = null, string negetiveButtonTextString = null) {
		mainText.text = mainTextString;
		positiveButtonText.text = positiveButtonTextString;
		this.onClick = onClick;
		// The negative button appears only when its text is non-empty.
		negetiveButtonObject.SetActive (!string.IsNullOrEmpty(negetiveButtonTextString));
		negetiveButtonText.text = negetiveButtonTextString;
		gameObject.SetActive (true);
		InputManager.Instance.EnableInput = false;
	}

	public void OnClick(bool positive) {
		if (onClick != null) {
			onClick (positive);
		}
		gameObject.SetActive (false);
		InputManager.Instance.EnableInput = true;
	}
}
