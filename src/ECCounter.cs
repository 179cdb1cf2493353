/*
 * Fires EventTrigger either after an accumulated time period or after a count of ticks, depending
 * on which constructor set a nonzero limit. Tick drives both modes, and IncCounter adds to the
 * tick count directly. After firing, the counter clears its progress and pauses itself unless
 * looping, so Restart is needed before it can run again.
 */
using UnityEngine;

public class ECCounter {
	
	public CounterHandle EventTrigger;
	float m_fPeriodTime;
	float m_fElapsedTime;
	int m_iTotalTick;
	int m_iCurTick;
	bool m_bPause;
    bool m_bLoop;

	public ECCounter(float fPeriodTime)
	{
		m_fPeriodTime = fPeriodTime;
	}

	public ECCounter(int iTotalTick)
	{
		m_iTotalTick = iTotalTick;
	}
	
	public void SetPause(bool bPause)
	{
		m_bPause = bPause;
	}

    public void SetLoop(bool bLoop)
    {
        m_bLoop = bLoop;
    }

	public bool Tick(float deltaTime)
	{
		// With neither limit set, as after Reset, the counter is inert and never fires.
		if(m_fPeriodTime == 0f && m_iTotalTick == 0)
			return false;
		
		if(m_bPause) 
			return false;
		
		// Time mode wins whenever a period is set: with a 0.5 s period and 0.2 s frames it fires
		// on the third call at 0.6, and the 0.1 overshoot is dropped by the reset below.
		if(m_fPeriodTime > 0f)
		{
			m_fElapsedTime += deltaTime;
		}
		else if(m_iTotalTick > 0)
		{
			m_iCurTick++;
		}
		
		if( (m_fElapsedTime > 0f && m_fElapsedTime >= m_fPeriodTime) || 
           (m_iTotalTick > 0 && m_iCurTick >= m_iTotalTick))
		{
			if(EventTrigger != null)
			{
				EventTrigger();
			}
			
			m_fElapsedTime = 0f;
			m_iCurTick = 0;
			
			// pause
			m_bPause = !m_bLoop;
			
			return true;
		}
		
		return false;
	}

	public bool IncCounter(int iCount)
	{
		if(m_iTotalTick == 0) 
			return false;
		
		if(m_bPause) 
			return false;

		m_iCurTick += iCount;

		if(m_iCurTick >= m_iTotalTick)
		{
			if(EventTrigger != null)
			{
				EventTrigger();
			}
			
			m_iCurTick = 0;
			
			// pause
			m_bPause = !m_bLoop;
			
			return true;
		}

		return false;
	}
	
	// fPeriod isn't null indicate the trigger is based on time period. 
	// iTickCount isn't 0 indicate the trigger is based on the tick;
	public void Reset()
	{
		m_fPeriodTime = 0f;
		m_fElapsedTime = 0f;
		m_iTotalTick = 0;
		m_iCurTick = 0;
	}
	
	public void Restart()
	{
		m_fElapsedTime = 0f;
		m_iCurTick = 0;
		m_bPause = false;
	}
}
