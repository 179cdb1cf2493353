using UnityEngine;


public class UISelfDeactive : MonoBehaviour 
{
	
	private float	_BornTime		= 0;

	public float	_LifeTime		= 1;

	// Use this for initialization
	void OnEnable () 
	{
		// The timer restarts on every enable, so a reused object gets a full _LifeTime again.
		_BornTime					= Time.time;
	}

	void OnDisable()
	{
		gameObject.SetActive (false);
	}
		
	
	// Update is called once per frame
	void Update () 
	{
		// 是否在时间之后隐藏
		if(Time.time - _BornTime >= _LifeTime)
		{
			gameObject.SetActive(false);
		}
	}
}
