/*
 * Shows splash logos for a fixed time with a fade in and out. InitSplashCoroutine is an iterator
 * that the caller steps frame by frame: it records a game event for each logo and loads logo2 from
 * Resources. While a logo texture is set and startTimeLogo is not -1, OnGUI draws it over the full
 * screen. Update removes this component, not its GameObject, once ten seconds of frame time have
 * passed, whatever the iterator's state.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {
	private Texture2D texLogo1;
	private Texture2D texLogo2;
    float totalTimeLogo = 3f;
    float transTimeLogo = 0.5f;
    float startTimeLogo = -1f;
    /// <summary>
    /// Seconds of Update left before the component destroys itself.
    /// </summary>
    float life = 10;


    // Use this for initialization
	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
        life -= Time.deltaTime;
        if (life < 0f)
        {
            Destroy(this);
        }
	}

    public IEnumerable InitSplashCoroutine()
    {
        ZENROVAN.Instance.printGameEventLog (((int)ZENROVAN.EventID.SplashLogo1).ToString("d"), string.Empty, true);
        texLogo1 = null;

        yield return null;

        if (texLogo1)
        {
            startTimeLogo = Time.time;
            while(Time.time - startTimeLogo < totalTimeLogo)
            {
                yield return null;
            }
            texLogo1 = null;
            startTimeLogo = -1f;
        }

        ZENROVAN.Instance.printGameEventLog (((int)ZENROVAN.EventID.SplashLogo2).ToString("d"), string.Empty, true);
		texLogo2 = Resources.Load("logo2") as Texture2D;
		// A failed load only logs an error; the display wait below is then skipped.
		if(!texLogo2)
		{
			Debug.LogError("logo2.png");
		}
		yield return null;
		
		if(texLogo2)
		{
			// Setting startTimeLogo starts the fade in OnGUI, and the loop yields each frame for
			// the 3 second display. Resetting it to -1 stops the drawing.
			startTimeLogo = Time.time;
			while(Time.time - startTimeLogo < totalTimeLogo)
			{
				yield return null;
			}
			texLogo2 = null;
			startTimeLogo = -1f;
		}
        
        yield break;
    }

    public void OnGUI()
    {
        // Drawing happens only on Repaint events, because OnGUI runs several times per frame.
        if(texLogo1 && startTimeLogo > -1f && Event.current.type.Equals(EventType.Repaint))
        {
        	float t = Time.time;
            float edge = 0.0f;
            // Screens narrower than 1.34 units wide per unit of height, such as 1024 by 768, crop
            // 12.5% from each side, so the source rect spans 0.125 to 0.875 of the texture width.
            if( (float)Screen.width / (float)Screen.height < 1.34f)
              edge = 0.125f;
            // Alpha rises over the first 0.5 s (0.25 s in gives 0.5), falls over the last 0.5 s
            // (2.8 s in gives 0.4), and stays at 0.5 in between.
            if(t - startTimeLogo < transTimeLogo)
            {
            	// fadein
            	Graphics.DrawTexture( new Rect(0,0, (float)Screen.width, (float)Screen.height),texLogo1, new Rect(edge, 0, 1.0f - edge * 2.0f, 1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, (t - startTimeLogo) / transTimeLogo), null);
            }
            else if(totalTimeLogo - (t - startTimeLogo) < transTimeLogo)
            {
            	// fadeout
				Graphics.DrawTexture( new Rect(0,0, (float)Screen.width, (float)Screen.height),texLogo1, new Rect(edge, 0, 1.0f - edge * 2.0f, 1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, (totalTimeLogo - (t - startTimeLogo)) / transTimeLogo), null);
            }
            else
            {
            	Graphics.DrawTexture( new Rect(0,0, (float)Screen.width, (float)Screen.height),texLogo1, new Rect(edge, 0, 1.0f - edge * 2.0f, 1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, 0.5f), null);
            }
        }
        // The same timing and cropping apply to logo2, which shares startTimeLogo.
        if (texLogo2 && startTimeLogo > -1f && Event.current.type.Equals(EventType.Repaint))
        {
            float t = Time.time;
            float edge = 0.0f;
            if ((float)Screen.width / (float)Screen.height < 1.34f)
                edge = 0.125f;
            if (t - startTimeLogo < transTimeLogo)
            {
                // fadein
                Graphics.DrawTexture(new Rect(0, 0, (float)Screen.width, (float)Screen.height), texLogo2, new Rect(edge, 0, 1.0f - edge * 2.0f, 1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, (t - startTimeLogo) / transTimeLogo), null);
            }
            else if (totalTimeLogo - (t - startTimeLogo) < transTimeLogo)
            {
                // fadeout
                Graphics.DrawTexture(new Rect(0, 0, (float)Screen.width, (float)Screen.height), texLogo2, new Rect(edge, 0, 1.0f - edge * 2.0f, 1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, (totalTimeLogo - (t - startTimeLogo)) / transTimeLogo), null);
            }
            else
            {
                Graphics.DrawTexture(new Rect(0, 0, (float)Screen.width, (float)Screen.height), texLogo2, new Rect(edge, 0, 1.0f - edge * 2.0f, 1), 0, 0, 0, 0, new Color(0.5f, 0.5f, 0.5f, 0.5f), null);
            }
        }
    }
}
