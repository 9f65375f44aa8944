/*
 * Shows a non-negative integer with a row of digit sprites, one Animation2D per digit spawned in
 * Awake, with the ones digit at the right and higher digits offset left; SetValue shows only the
 * digits the value needs.
 */
using UnityEngine;

public class NumberGUI : MonoBehaviour
{
	public int NumberOfDigits = 1; 
	public float DigitsOffset = 20.0f; 
	public Animation2D DigitPrefab;
	public bool ShowZero = true; 
	//----------------------------
	public void SetValue(int value)
	{
		int lastDigit;
		int index = 0;
		while(value > 0) {
			lastDigit = value % 10;
			if(!_digitsArr[index].Visibility){
				_digitsArr[index].Visibility = true;
			}
			if(lastDigit != _digitsArr[index].CurrentFrameIndex){
				_digitsArr[index].SetFrame(0, lastDigit);
			}
			value /= 10;
			++index;
		}
		// A value of 0 or less leaves index at 0, so with ShowZero a single 0 is shown; 305
		// instead fills indexes 0 to 2 with 5, 0 and 3 and hides the rest.
		if(ShowZero && index == 0){
			_digitsArr[index].Visibility = true;
			_digitsArr[index].SetFrame(0, 0);
			++index;
		}
		for(int i = index; i < _digitsArr.Length; ++i){
			_digitsArr[i].Visibility = false;
		}
	}
	//----------------------------
	public void SetColor(Color color)
	{
		foreach(Animation2D d in _digitsArr){
			d.SetColor(color);
		}
	}
	//----------------------------
	private Animation2D[] _digitsArr;
	private Transform _transform;
	//----------------------------
	void Awake()
	{
		_transform = transform;
		_digitsArr = new Animation2D[NumberOfDigits];
		for(int i = 0; i < _digitsArr.Length; ++i){
			_digitsArr[i] = Instantiate(DigitPrefab);
			_digitsArr[i].transform.parent = _transform;
			_digitsArr[i].transform.localPosition = new Vector3(-i * DigitsOffset, 0.0f, 0.0f);
			_digitsArr[i].Visibility = false;
		}
	}
	//----------------------------
}
