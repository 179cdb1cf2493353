/*
 * Forwards widget events on the same GameObject to msgHandler. Awake subscribes to whichever
 * input, toggle, extended toggle, progress bar, popup list, spring panel, tweener and play-tween
 * components are present. Each handler then passes the sending widget to the matching
 * GUIMsgHandler method.
 */
using UnityEngine;

public class GUIKeyInputDeliver : MonoBehaviour
{
    /// <summary>
    /// Checked on every event, so it can be assigned after Awake; while it is null, events are
    /// dropped.
    /// </summary>
    public GUIMsgHandler msgHandler;
	
	private UIInput mInput;
	
	/// <summary>
	/// Subscriptions are made once here, so components added after Awake are not wired.
	/// </summary>
	protected void Awake()
	{
		
		mInput = GetComponent<UIInput>();
		if(mInput != null)
		{
			EventDelegate.Add(mInput.onSubmit,OnSubmit);			
			EventDelegate.Add(mInput.onChange,OnChange);
		}
		
		UIToggle uiToggle = GetComponent<UIToggle>();	
		if(uiToggle != null)
		{
			EventDelegate.Add(uiToggle.onChange,OnToggle);
		}
			
		
		UIToggleEx uiToggleEx = GetComponent<UIToggleEx>();	
		if(uiToggleEx != null)
		{
			EventDelegate.Add(uiToggleEx.onChange,OnToggleEx);
		}
		
        UIProgressBar uiProgressBar = GetComponent<UIProgressBar>();
		if (uiProgressBar != null)
        {
            EventDelegate.Add(uiProgressBar.onChange, OnProgressBar);
        }

        UIPopupList uiPopupList = GetComponent<UIPopupList>();
        if (uiPopupList != null)
        {
            EventDelegate.Add(uiPopupList.onChange, OnPopupList);
        }

        SpringPanel uiSpringPanel = GetComponent<SpringPanel>();
        if (uiSpringPanel != null)
        {
            // Assignment replaces any existing onFinishedEx callback instead of adding to it.
            uiSpringPanel.onFinishedEx = OnSpringPanel;
        }
      
        UITweener tween = GetComponent<UITweener>();
        if (tween != null)
        {
            // Every UITweener on the object is subscribed, not only the first one found.
            UITweener[] tweenList = GetComponents<UITweener>();
            foreach (UITweener one in tweenList)
            {
                EventDelegate.Add(one.onFinished, OnTweenerFinish);
            }
        }

        UIPlayTween playTween = GetComponent<UIPlayTween>();
        if (playTween != null)
        {
            EventDelegate.Add(playTween.onFinished, OnPlayTweenFinish);
        }

	}
	
	private void OnSubmit()
	{
		if (msgHandler != null){
			// Passes the cached mInput; the other handlers use the static current field to
			// identify the widget that raised the event.
			msgHandler.OnSubmitHandle(mInput);	
		}
	}
	
	private void OnChange()
	{
		if (msgHandler != null)
		{
			msgHandler.OnTextChangeHandle(mInput);
		}	
	}
	
	private void OnToggle()
	{
		if (msgHandler != null){			
			msgHandler.OnToggleHandle(UIToggle.current);
		}
	}
	
	private void OnToggleEx()
	{
		if (msgHandler != null){			
			msgHandler.OnToggleExHandle(UIToggleEx.current);
		}
	}

    private void OnProgressBar()
    {
        if (msgHandler != null)
        {            
            msgHandler.OnProgressBarHandle(UIProgressBar.current);            
        }
    }

    private void OnPopupList()
    {
        if (msgHandler != null)
        {
            msgHandler.OnPopupListHandle(UIPopupList.current);
        }
    }

    private void OnSpringPanel(int type,Vector3 pos)
    {
        if (msgHandler != null)
        {
            msgHandler.OnSpringPanelHandle(SpringPanel.current, type, pos);
        }
    }

    private void OnTweenerFinish()
    {
        if (msgHandler != null)
        {
            msgHandler.OnTweenerFinishHandle(UITweener.current);
        }
    }

    private void OnPlayTweenFinish()
    {
        if (msgHandler != null)
        {
            msgHandler.OnPlayTweenFinishHandle(UIPlayTween.current);
        }
    }
}
