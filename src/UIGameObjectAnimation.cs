/*
 * Flip-book animation that shows one object of frames at a time, switching every 1/|framerate|
 * seconds. A negative framerate steps backward, and indices wrap around.
 */
using UnityEngine;

public class UIGameObjectAnimation : MonoBehaviour 
{
	public float			framerate	= 1f;
	public bool				ignoreTimeScale = true;
	public GameObject[]     frames;
	
	int mIndex = 0;
	float mUpdate = 0f;
	
	void Start ()
	{
		// Only a positive framerate sets a first delay; a negative one leaves mUpdate at 0, so the
		// first Update switches at once.
		if (framerate > 0f) mUpdate = (ignoreTimeScale ? RealTime.time : Time.time) + 1f / framerate;
	}
	
	void Update ()
	{
		if (framerate != 0f && frames != null && frames.Length > 0)
		{
			float time = ignoreTimeScale ? RealTime.time : Time.time;
			
			if (mUpdate < time)
			{
				mUpdate = time;
				mIndex = NGUIMath.RepeatIndex(framerate > 0f ? mIndex + 1 : mIndex - 1, frames.Length);
				mUpdate = time + Mathf.Abs(1f / framerate);
				
				for(int i = 0 ;i< frames.Length ; i ++)
				{
					GameObject go = frames[i];
					
					if(go != null)
						go.SetActive(mIndex == i);
				}
				
			}
		}
	}
}
