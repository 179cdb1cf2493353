using UnityEngine;

public class UISelfDestory : MonoBehaviour 
{
	private float			_BornTime			= 0;
	
	public	float			_LifeTime			= 1;
	
	// Use this for initialization
	void OnEnable()
	{
		_BornTime			= Time.time;
	}
	
	void OnDisable()
	{
		GameObject.Destroy (gameObject);
	}
	
	
	// Update is called once per frame
	void Update()
	{
		// 是否在时间之后销毁
		if(_LifeTime > 0  && Time.time - _BornTime >= _LifeTime)
		{
			GameObject.Destroy (gameObject);
		}
	}
}
