using UnityEngine;
using UnityEngine.UI;

public class FuelIndicator : MonoBehaviour {
	float _a;
	float _b;
	Vector3 _localPos;
		
	Transform _transform;
	void Start () {
		_transform = transform;
		_localPos=_transform.localPosition;
		_a=GameScene.Instance.MyFighter.FuelFullDuration/2;
		_b = _localPos.x / _a;
	}
	
	public void UpdatePosition(float value){
		_localPos.x = (value-_a) * _b;
		_transform.localPosition = _localPos;
	}
}
