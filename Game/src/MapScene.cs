using UnityEngine;

public class MapScene : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		MapManager.Instance.LoadedMapTr = transform;
	}
}
