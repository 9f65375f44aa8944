/*
 * Slides the fuel gauge along local x in proportion to fuel. Its scene position marks full, half
 * fuel sits at zero, and empty mirrors full.
 */
using UnityEngine;
using UnityEngine.UI;

public class FuelIndicator : MonoBehaviour {
	float _halfFuel;
	float _xPerFuel;
	Vector3 _localPos;
		
	Transform _transform;
	void Start () {
		_transform = transform;
		_localPos=_transform.localPosition;
		_halfFuel=GameScene.Instance.MyFighter.FuelFullDuration/2;
		_xPerFuel = _localPos.x / _halfFuel;
	}
	
	public void UpdatePosition(float value){
		_localPos.x = (value-_halfFuel) * _xPerFuel;
		_transform.localPosition = _localPos;
	}
}
