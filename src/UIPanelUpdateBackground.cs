/*
 * Drives an update/loading screen that pages through downloaded pictures and reacts to the
 * patcher's progress. Awake looks up child widgets, hooks button clicks and picks plain or
 * animated mode from UniSDKUtil.CheckFirstTrack. SetLoadingPictures makes one group per URL, then
 * loads each picture from the local LoadingPictures folder, or downloads it there as PNG first;
 * textures are matched back to groups by URL. TurnLeft and TurnRight move the shared m_curPicIdx
 * and swap two texture slots under ping/pang animations; they are triggered by the arrow buttons,
 * swipes in Update, or a 5-second repeat.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class UIPanelUpdateBackground : MonoBehaviour
{
    /// <summary>
    /// One entry per picture URL, in the order given to SetLoadingPictures. Indices below
    /// m_petAndWorldSegPos start the pet view, those from there to m_worldAndBgSetPos the world
    /// view, and the rest feed the plain-mode background.
    /// </summary>
    private List<UIUpdateBackgroundPicGroup> m_loadingPictures;
    private List<string> m_picUrls;
    private int m_curPicIdx = 0;
    private string m_aimationName = "";
	/// <summary>
	/// Chooses which of the two texture slots and animation variants the next page turn uses; every
	/// paging method reads it.
	/// </summary>
	private bool m_pingPang = false;
    /// <summary>
    /// Pointer position at press time, compared with the release position to get the swipe
    /// distance.
    /// </summary>
    private Vector3 m_downPos = new Vector3();
    /// <summary>
    /// True while the photo panel is in auto-paging mode; Update only reads swipes while it is set.
    /// </summary>
    private bool m_animationAvailable = false;
    private GameObject m_subPanel;
    private UIProgressBar m_ProgressBar;
    public UITexture m_leftTexture;
    public UITexture m_rightTexture;
	private int m_petAndWorldSegPos = 0;
	private int m_worldAndBgSetPos = 0;
	public UITexture m_background;
	private GameObject m_petBtn;
	private GameObject m_worldBtn;
	private GameObject m_leftBtn;
	private GameObject m_rightBtn;
	private GameObject m_KrInfoBorder;
	private GameObject m_KrDownload;
	private GameObject m_KrIntroductionEntrance;
	private GameObject m_backBtn;
	private GameObject m_LeftLabelGo;
	private GameObject m_rightLabelGo;
    public List<UILabel> m_leftLabels;
    public List<UILabel> m_rightLabels;

	private GameObject m_Logo;
	private GameObject m_cloud1;
	private GameObject m_cloud2;
	private AudioSource m_bgm = null;
	
	private bool m_bPlainUI = false;
	private bool m_bIsLogoAnim = false;
	/// <summary>
	/// Set by each successful picture load in animated mode, so Update shows the download entrance
	/// once the patcher reports progress.
	/// </summary>
	private bool m_bReadyShowEntrance = false;
	private bool m_bPlayedEntranceAnim = false;
	private List<UIUpdateBackgroundPicGroup> m_backgroundImgs;


	private void Awake()
	{
		m_loadingPictures = new List<UIUpdateBackgroundPicGroup> ();
        m_leftLabels = new List<UILabel>();
        m_rightLabels = new List<UILabel>();

        // transform.Find returns null for a missing path, so this line fails at once if the
        // hierarchy changes.
        m_subPanel = transform.Find("Widget/SubPanel_Photo").gameObject;

        ECUnityHelper.RequireChild(this.gameObject, out m_ProgressBar, 
        new string[] { "LoadingWait", "Widget_Bottom", "ProgressLoading" });

		m_bIsLogoAnim = false;
		m_backgroundImgs = new List<UIUpdateBackgroundPicGroup>();

		UISprite leftSprite;
		ECUnityHelper.RequireChild (this.gameObject, out leftSprite, 
		                          	new string[]{"Widget", "SubPanel_Photo", "Left", "Kr_Img_Anchor"});
		UISprite rightSprite;
		ECUnityHelper.RequireChild (this.gameObject, out rightSprite, 
		                            new string[]{"Widget", "SubPanel_Photo", "Right", "Kr_Img_Anchor"});
        ECUnityHelper.RequireChild (this.gameObject, out m_KrDownload, "KR_Download");

        ECUnityHelper.RequireChild (this.gameObject, out m_KrInfoBorder, 
		                            new string[] {"Widget", "SubPanel_Photo", "KR_Panel"});

		ECUnityHelper.RequireChild (this.gameObject, out m_rightLabelGo,
		                            new string[] {"Widget", "SubPanel_Photo", "Right", "Labels"});

		ECUnityHelper.RequireChild (this.gameObject, out m_LeftLabelGo,
		                            new string[] {"Widget", "SubPanel_Photo", "Left", "Labels"});

		ECUnityHelper.RequireChild (this.gameObject, out m_petBtn, 
		                            new string[]{"KR_Download", "Group_Img", "Img_Pet"});
		ECUnityHelper.RequireChild (this.gameObject, out m_worldBtn, 
		                            new string[]{"KR_Download", "Group_Img", "Img_View"});

		ECUnityHelper.RequireChild (this.gameObject, out m_leftBtn, 
		                            new string[] {"Widget", "SubPanel_Photo", "KR_Panel", "Btn_ArrowLeft"});
		ECUnityHelper.RequireChild (this.gameObject, out m_rightBtn, 
		                            new string[] {"Widget", "SubPanel_Photo", "KR_Panel", "Btn_ArrowRight"});
		ECUnityHelper.RequireChild (this.gameObject, out m_backBtn, 
		                            new string[] {"Widget", "SubPanel_Photo", "KR_Panel", "Btn_Back"});
		ECUnityHelper.RequireChild (this.gameObject, out m_KrIntroductionEntrance, 
		                            new string[] {"KR_Download", "Group_Img"});

		ECUnityHelper.RequireChild (this.gameObject, out m_background, 
		                            new string[] {"Widget", "Bg_Sprite"} );
		ECUnityHelper.RequireChild (this.gameObject, out m_Logo,
		                            new string[] {"Widget", "Img_Logo"} );

		ECUnityHelper.RequireChild (this.gameObject, out m_cloud1, "img_cloud1");

		ECUnityHelper.RequireChild (this.gameObject, out m_cloud2, "img_cloud2");

		GameObject leftPointObj;
		ECUnityHelper.RequireChild (this.gameObject, out leftPointObj,
		                            new string[] {"Widget", "SubPanel_Photo", "Left", "Img_Point"} );

		GameObject rightPointObj;
		ECUnityHelper.RequireChild (this.gameObject, out rightPointObj,
		                            new string[] {"Widget", "SubPanel_Photo", "Right", "Img_Point"} );

        m_KrDownload.SetActive(false);
    	m_KrInfoBorder.SetActive(true);
		
		m_rightLabelGo.SetActive (false);
		m_LeftLabelGo.SetActive (false);

		leftPointObj.SetActive (false);
		rightPointObj.SetActive (false);

		m_petBtn.AddComponent<UIEventListener>();
		m_worldBtn.AddComponent<UIEventListener>();
	    m_backBtn.AddComponent<UIEventListener>();
	    m_leftBtn.AddComponent<UIEventListener>();
	    m_rightBtn.AddComponent<UIEventListener>();
	    UIEventListener.Get(m_petBtn).onClick += OnPetImgClick;
	    UIEventListener.Get(m_worldBtn).onClick += OnWorldImgClick;
	    UIEventListener.Get(m_backBtn).onClick += OnBackClick;
	    UIEventListener.Get(m_leftBtn).onClick += OnLeftClick;
	    UIEventListener.Get(m_rightBtn).onClick += OnRightClick;
		
		m_bgm = gameObject.GetComponent<AudioSource>();

		// Plain mode is the negation of the CheckFirstTrack result; it hides both clouds, silences
		// the background music and shows a random background instead of the download entrance.
		m_bPlainUI = !UniSDKUtil.CheckFirstTrack("resource_d_c", false);
		m_cloud1.SetActive (m_bPlainUI == false);
		m_cloud2.SetActive (m_bPlainUI == false);
		if(m_bgm != null && m_bPlainUI) 
			m_bgm.enabled = false;
	
    	ECUnityHelper.RequireChild (this.gameObject, out m_leftTexture, new string[]{"Widget", "SubPanel_Photo", "Left", "Img"});
		ECUnityHelper.RequireChild (this.gameObject, out m_rightTexture, new string[]{"Widget", "SubPanel_Photo", "Right", "Img"});

        List<string> leftLabels = new List<string>();
        GameObject leftLabelsGameObject = null;
        GameObject rightLabelsGameObject = null;
        ECUnityHelper.RequireChild(this.gameObject, out leftLabelsGameObject, new string[]{"Widget", "SubPanel_Photo", "Left", "Labels"});
        ECUnityHelper.RequireChild(this.gameObject, out rightLabelsGameObject, new string[]{"Widget", "SubPanel_Photo", "Right", "Labels"});
        
        // Labels are looked up by name Label0, Label1 and so on, up to the child count, so a gap
        // in numbering is logged and shifts nothing else: the list just gets shorter.
        for (int i = 0; i < leftLabelsGameObject.transform.childCount; ++i)
        {
            GameObject childGameObject = ECUnityHelper.FindChild(leftLabelsGameObject, string.Format("{0}{1}", "Label", i));
            if (childGameObject != null)
            {
                UILabel l = childGameObject.GetComponent<UILabel>();
                if (l != null)
                {
                    this.m_leftLabels.Add(l);
                    leftLabels.Add(l.text);
                }
                else
                {
                    Debug.LogWarning("l == null");
                }
            }
            else
            {
                Debug.LogWarning("child == null");
            }
        }

        for (int i = 0; i < rightLabelsGameObject.transform.childCount; ++i)
        {
            GameObject childGameObject = ECUnityHelper.FindChild(rightLabelsGameObject, string.Format("{0}{1}", "Label", i));
            if (childGameObject != null)
            {
                UILabel l = childGameObject.GetComponent<UILabel>();
                if (l != null)
                {
                    this.m_rightLabels.Add(l);
                }
                else
                {
                    Debug.LogWarning("l == null");
                }
            }
            else
            {
                Debug.LogWarning("child == null");
            }
        }

        // Each photo texture takes the size of its anchor sprite, so art of any size fills the
        // same frame.
        m_leftTexture.width = leftSprite.width;
		m_leftTexture.height = leftSprite.height;
		m_rightTexture.width = rightSprite.width;
		m_rightTexture.height = rightSprite.height;
		m_curPicIdx = 0;
		// Starting in the ping phase means the first TurnRight toggles to pang before choosing its
		// animation.
		m_pingPang = true;
		m_animationAvailable = false;
		m_subPanel.SetActive(false);

	}
	
	/// <summary>
	/// Stops the 5-second auto-paging started by StartAutoAnimation; swipes are also ignored
	/// afterwards because the flag is cleared.
	/// </summary>
	public void CancelAnimation()
	{
        CancelInvoke("TurnRight");
		m_animationAvailable = false;
	}
	
	private void StartAutoAnimation()
	{
		// Auto-paging waits until every group has a texture, because TurnRight indexes groups
		// without null checks on their textures.
		bool bAllLoaded = true;
		for(int i = 0; i < m_loadingPictures.Count; i++)
		{
			if(m_loadingPictures[i].m_texture == null)
			{
				bAllLoaded = false;
				break;
			}
		}
		
		if(bAllLoaded && !m_animationAvailable)
		{
			m_leftTexture.mainTexture = m_loadingPictures[m_curPicIdx].m_texture;
			
			// fill right
			m_rightTexture.mainTexture = null;
			m_animationAvailable = true;
			
			// The right slot's label index is the previous picture, wrapping: with m_curPicIdx 0
			// and 7 groups it becomes 6.
			int rightIndex = m_curPicIdx - 1;
			if(rightIndex < 0) rightIndex = m_loadingPictures.Count - 1;
			
			SetLabels(m_curPicIdx, rightIndex);
			
			m_subPanel.SetActive(true);
			
			// TurnRight first runs 5 seconds from now, then every 5 seconds until
			// CancelInvoke("TurnRight").
			InvokeRepeating("TurnRight", 5f, 5f);
		}
		
	}
	
	/// <summary>
	/// Writes group texts into the label widgets index by index; a group with fewer texts than
	/// labels leaves the extra labels unchanged and logs a warning.
	/// </summary>
	private void SetLabels(int leftIdx, int rightIdx)
	{
        bool l = true;
		if(l) return;
		if (leftIdx < m_loadingPictures.Count && rightIdx < m_loadingPictures.Count)
        {
            List<string> leftTexts = m_loadingPictures[leftIdx].m_texts;
            List<string> rightTexts = m_loadingPictures[rightIdx].m_texts;
            for (int i = 0; i < m_leftLabels.Count; ++i)
            {
                if (i < leftTexts.Count)
                {
                    m_leftLabels[i].text = leftTexts[i];
                }
                else
                {
                    Debug.LogWarning("i: " + i + "  leftTexts.Count: " + leftTexts.Count);
                }
            }
            for (int i = 0; i < m_rightLabels.Count; ++i)
            {
                if (i < rightTexts.Count)
                {
                    m_rightLabels[i].text = rightTexts[i];
                }
                else
                {
                    Debug.LogWarning("i: " + i + "  rightTexts.Count: " + rightTexts.Count);
                }
            }
        }
        else
        {
            Debug.LogWarning("leftIdx: " + leftIdx + "  rightIdx: " + rightIdx + " m_picTextss.Count: " + m_loadingPictures.Count + 
                " m_leftLabels.Count: " + m_leftLabels.Count + " m_rightLabels.Count: " + m_rightLabels.Count);
        }
	}
	
	/// <summary>
	/// Moves forward one picture, wrapping within [0, m_worldAndBgSetPos), so background-only
	/// pictures past that mark never appear here. Example with m_pingPang true and
	/// m_worldAndBgSetPos 6 at index 5: plays "turnleftping", index becomes 0, left slot shows 5,
	/// right shows 0, then the phase flips to pang.
	/// </summary>
	private void TurnLeft()
	{
		// Stopping first lets the new clip start from its beginning even if the previous turn is
		// still mid-play.
		animation.Stop();
		
		m_aimationName = !m_pingPang ? "turnleftpang" : "turnleftping";
		
		AnimationState state = animation[m_aimationName];
		
		int lastIdx = m_curPicIdx;
		m_curPicIdx += 1;
		if(m_curPicIdx >= m_worldAndBgSetPos)
			m_curPicIdx = 0;
		
		if(state != null)
		{
			animation.Play(m_aimationName);
		}
		
		int leftIdx = !m_pingPang ? m_curPicIdx : lastIdx;
		int rightIdx = !m_pingPang ? lastIdx : m_curPicIdx;
		
		m_leftTexture.mainTexture = m_loadingPictures[leftIdx].m_texture;
		m_rightTexture.mainTexture = m_loadingPictures[rightIdx].m_texture;
		
		SetLabels(leftIdx, rightIdx);
		
		// TurnLeft flips the phase after the swap, unlike TurnRight, which flips before; this
		// keeps both directions agreeing on which slot holds the incoming picture.
		m_pingPang = !m_pingPang;
      
	}
	
	
	/// <summary>
	/// Moves back one picture, wrapping to m_worldAndBgSetPos - 1. Example: m_pingPang true at
	/// index 0 with m_worldAndBgSetPos 6 flips to false, plays "turnrightpang", index becomes 5,
	/// left slot keeps 0 and right shows 5.
	/// </summary>
	private void TurnRight()
	{
		if(m_pingPang)
			m_pingPang = false;
		else
			m_pingPang = true;
		
		animation.Stop();
		
		m_aimationName = !m_pingPang ? "turnrightpang" : "turnrightping";
		
		AnimationState state = animation[m_aimationName];
		
		int oldIdx = m_curPicIdx;
		m_curPicIdx -= 1;
		if(m_curPicIdx < 0)
			m_curPicIdx = m_worldAndBgSetPos - 1;
		
		if(state != null)
		{
			animation.Play(m_aimationName);
		}
		
		int leftIdx = !m_pingPang ? oldIdx : m_curPicIdx;
     	int rightIdx = !m_pingPang ? m_curPicIdx : oldIdx;
		
		m_leftTexture.mainTexture = m_loadingPictures[leftIdx].m_texture;
		m_rightTexture.mainTexture = m_loadingPictures[rightIdx].m_texture;
		
		SetLabels(leftIdx, rightIdx);
	}
	
	/// <summary>
	/// Starts the bar moving toward 0.95 over 5 seconds so it never looks finished before
	/// FinishAutoProgress.
	/// </summary>
	public void StartAutoProgress()
	{
		if(m_ProgressBar != null)
			m_ProgressBar.AutoProgress(true, 0, 0.95f, 5f);
	}
	
	public void FinishAutoProgress(float fTime)
	{
		// Resumes from the bar's current value so the final stretch to 1 continues smoothly
		// instead of jumping back.
		if(m_ProgressBar != null)
			m_ProgressBar.AutoProgress(true, m_ProgressBar.value, 1f, fTime);
	}
	
	private void OnDestroy()
	{
		m_leftTexture = null;
		m_rightTexture = null;
		
		if(m_loadingPictures != null)
			m_loadingPictures.Clear();
		m_loadingPictures = null;
		
		if(m_picUrls != null)
			m_picUrls.Clear();
		m_picUrls = null;

        // Stops the repeating TurnRight, which would otherwise run against the lists cleared just
        // above.
        CancelInvoke("TurnRight");
	}
	
    private void Update()
    {
        // Escape first closes the photo panel and restores the entrance; only with the panel
        // closed does it show the quit prompt.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_subPanel.activeInHierarchy)
            {
                m_subPanel.SetActive(false);
				m_KrIntroductionEntrance.SetActive(true);
            }
            else
            {
                UpdateMessageBox.Show(GameUpdateManager.Instance.GetString("update quit"), UpdateMessageBox.MessageBoxType.OK);
            }
        }

		// The logo flag drops once "hidelogo" passes 80% of its length, so callers polling
		// IsPlayingLogoAnim can continue before the clip ends.
		if (m_bIsLogoAnim && animation.IsPlaying("hidelogo") && animation["hidelogo"].normalizedTime >= 0.8)
		{
				m_bIsLogoAnim = false;
		}

		// Shows the download entrance only after a picture has loaded and the patcher has both a
		// non-zero total size and some progress; clearing the flag means one show per load event.
		if (m_patcher != null && m_patcher.getUpdateTotalSize () > 0 && m_patcher.getTotalProgress () > 0 && m_bReadyShowEntrance) {
			ToggleKRDownload(true);
			m_bReadyShowEntrance = false;
		}
		
		if (m_animationAvailable)
		{
			// if mouse button is down, record down position
			if (Input2.GetMouseButtonDown(0))
			{
				m_downPos = Input2.mousePosition;
			}
			// if mouse button is up, do the animation
			else if (Input2.GetMouseButtonUp(0))
			{
				Vector3 upPos = Input2.mousePosition;
				ProcessMouseMove(upPos.x - m_downPos.x);
			}
			else
			{
                if (Input2.touchCount == 1)
                {
                    Touch2 touch = Input2.GetTouch(0);
                    if (touch.phase == TouchPhase.Began)
                    {
                        m_downPos = Input2.mousePosition;
                        // Returning here skips the rest of Update for this frame, which is
                        // harmless since the swipe check is the last step.
                        return;
                    }
                }
                if (Input2.touchCount == 1)
                {
                    Touch2 touch = Input2.GetTouch(0);
                    if (touch.phase == TouchPhase.Ended)
                    {
                        Vector3 upPos = Input2.mousePosition;
                        ProcessMouseMove(upPos.x - m_downPos.x);
                    }
                }
			}
		}
		
	}
	
	/// <summary>
	/// A swipe is honoured only when the last turn animation has finished or nothing is playing, so
	/// rapid swipes cannot stack turns. More than 10 pixels right goes back (TurnRight), more than
	/// 10 left goes forward; any accepted swipe ends auto-paging for good.
	/// </summary>
	private void ProcessMouseMove(float deltaX)
	{
		AnimationState state = animation[m_aimationName];
		if(state != null)
		{
            if (state.normalizedTime >= 1.0f || !animation.isPlaying)
            {
                if (deltaX > 10f)
                {
                    TurnRight();
                }
                else if (deltaX < -10f)
                {
                    TurnLeft();
                }

                CancelInvoke("TurnRight");
            }
		}
        
	}
	
	//this function should only be called once per time
	public void SetLoadingPictures(List<string> picUrls, List<List<string>> picTexts, int segPos1, int segPos2)
	{
		// URLs are also the keys used to match loaded textures back to groups, so duplicate URLs
		// leave later duplicates without a texture.
		m_picUrls = picUrls;

        for (int i = 0, imax = picUrls.Count; i < imax; ++i)
        {
            UIUpdateBackgroundPicGroup group = new UIUpdateBackgroundPicGroup();
            group.m_url = picUrls[i];
            m_loadingPictures.Add(group);
        }
		
		m_petAndWorldSegPos = segPos1;
		m_worldAndBgSetPos = segPos2;
		
		// Pictures are cached under AssetsPath/patcher/LoadingPictures, keyed only by each URL's
		// file name; two URLs ending in the same name share one cached file.
		string filepath = EntryPoint.Instance.AssetsPath + "/patcher/" + "LoadingPictures";
		if (!Directory.Exists(filepath))
		{
			Directory.CreateDirectory(filepath);
		}

		bool bAllHere = true;
		if(picUrls != null && picUrls.Count > 0)
		{
			for(int i = 0; i < picUrls.Count; i++)
			{
				string url = picUrls[i];
				string fileName = System.IO.Path.GetFileName(url);
				string localFilepath = filepath + "/" + fileName;
                if (!File.Exists(localFilepath))
				{
					bAllHere = false;
					break;
				}
			}
		}

        // Each picture loads in its own coroutine, so completion order is arbitrary; code reading
        // textures checks each group for null.
        if (picUrls != null && picUrls.Count > 0)
        {
            for (int i = 0; i < picUrls.Count; i++)
            {
                string url = picUrls[i];
                string fileName = System.IO.Path.GetFileName(url);
                string localFilepath = filepath + "/" + fileName;

				if(!File.Exists(localFilepath))
                {
                    StartCoroutine(DownloadPicture(url, localFilepath));
                }
                else
                {
                    StartCoroutine(LoadLocalPicture(url, localFilepath));
                }
            }
        }	
	}
	
	/// <summary>
	/// Every texture reaches a group through this coroutine, including freshly downloaded ones. An
	/// exception from the WWW constructor is logged and ends the coroutine without touching any
	/// group.
	/// </summary>
	IEnumerator LoadLocalPicture(string url, string localFilePath)
	{
        WWW www = null;
        try
        {
            www = new WWW("file:///" + localFilePath);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
        }

        if (www == null)
        {
            yield break;
        }

        yield return www;
	    if (string.IsNullOrEmpty(www.error))
	    {
	        for (int i = 0; i < m_loadingPictures.Count; ++i)
	        {
	            // Only the first group with an equal URL receives the texture, because the loop
	            // breaks on the first match.
	            if(string.Equals(m_loadingPictures[i].m_url, url))
	            {
	                m_loadingPictures[i].m_texture = www.texture;
	                break;
	            }
	        }
			// Each successful load retries SetPlainUI, so the background appears as soon as the
			// last needed texture arrives, whatever the load order.
			if(m_bPlainUI)
				SetPlainUI ();
			else
				m_bReadyShowEntrance = true;
	    }
	    else
	    {
	        Debug.LogWarning("www.error: " + www.error);
	    }
		www.Dispose();
        www = null;
	}
	
	/// <summary>
	/// Downloads the picture, re-encodes it as PNG into the cache path, then hands over to
	/// LoadLocalPicture. Assigning the texture there keeps one path for matching groups and
	/// updating the UI. A failed request is only logged, so that group's texture stays null.
	/// </summary>
	IEnumerator DownloadPicture(string url, string localFilePath)
	{
        
        WWW www = null;
        try
        {
            www = new WWW(url);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
        }
        if (www == null)
        {
            yield break;
        }

        yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			Texture2D pic = www.texture;
			byte[] pngData = pic.EncodeToPNG();
			File.WriteAllBytes(localFilePath, pngData);
            StartCoroutine(LoadLocalPicture(url, localFilePath));

		}
		else
		{
			Debug.LogWarning("www.error: " + www.error);
		}
		www.Dispose(); 
        www = null;
	}
	
	PatcherSpace.Patcher m_patcher;
	public void SetPatcherRef(PatcherSpace.Patcher p)
	{
		m_patcher = p;
	}
	
	/// <summary>
	/// No-op in plain mode. Hides the photo panel and sets both entrance objects to bShow;
	/// "showkrmenu" plays only on the first call.
	/// </summary>
	private void ToggleKRDownload(bool bShow)
	{
		if (m_bPlainUI)
			return;

		m_subPanel.SetActive(false);
		m_KrIntroductionEntrance.SetActive(true);
		m_KrDownload.SetActive(bShow);
		m_KrIntroductionEntrance.SetActive(bShow);

		if(m_bPlayedEntranceAnim == false)
		{
			animation.Play("showkrmenu");
			m_bPlayedEntranceAnim = true;
		}

	}
	
	/// <summary>
	/// Runs after each load but acts only once every group from index 1 onwards has a texture. It
	/// then picks a random group from m_worldAndBgSetPos to the last index; Next's upper bound is
	/// exclusive, so with m_worldAndBgSetPos 4 and 7 groups the index is 4, 5 or 6.
	/// </summary>
	private void SetPlainUI()
	{	
		if (m_bPlainUI == false)
			return;
		
		for (int i = 1; i < m_loadingPictures.Count; i++)
		{
			if (m_loadingPictures[i].m_texture == null)
				return;
		}

		System.Random rng = new System.Random();
		int index = rng.Next(m_worldAndBgSetPos, m_loadingPictures.Count); 
			m_background.mainTexture = m_loadingPictures[index].m_texture;
	}
	
	/// <summary>
	/// Opens the photo panel at picture 0, putting it in the slot the current phase will turn away
	/// from and clearing the other slot. Any running turn animation is stopped so it cannot
	/// overwrite the textures.
	/// </summary>
	private void OnPetImgClick(GameObject go)
	{
		m_subPanel.SetActive(true);
		AnimationState state = animation[m_aimationName];
		if(state != null)
		{
			animation.Stop(m_aimationName);
		}
		m_curPicIdx = 0;
		if(m_pingPang)
		{
			m_leftTexture.mainTexture = m_loadingPictures[m_curPicIdx].m_texture;
			m_rightTexture.mainTexture = null;
		}
		else
		{
			m_leftTexture.mainTexture = null;
			m_rightTexture.mainTexture = m_loadingPictures[m_curPicIdx].m_texture;
		}
		m_KrIntroductionEntrance.SetActive(false);
	}
	
	private void OnWorldImgClick(GameObject go)
	{
		m_subPanel.SetActive(true);
		AnimationState state = animation[m_aimationName];
		if(state != null)
		{
			animation.Stop(m_aimationName);
		}
		// The world view starts at the first index after the pet segment.
		m_curPicIdx = m_petAndWorldSegPos;
		if(m_pingPang)
		{
			m_leftTexture.mainTexture = m_loadingPictures[m_curPicIdx].m_texture;
			m_rightTexture.mainTexture = null;
		}
		else
		{
			m_leftTexture.mainTexture = null;
			m_rightTexture.mainTexture = m_loadingPictures[m_curPicIdx].m_texture;
		}
		m_KrIntroductionEntrance.SetActive(false);
	}
	
	private void OnBackClick(GameObject go)
	{
		m_subPanel.SetActive(false);
		m_KrIntroductionEntrance.SetActive(true);
	}
	
	/// <summary>
	/// The left arrow steps backward through the indices, as a rightward swipe does.
	/// </summary>
	private void OnLeftClick(GameObject go)
	{
		TurnRight();
	}
	
	private void OnRightClick(GameObject go)
	{
		TurnLeft();
	}	

	/// <summary>
	/// Sets the flag read by IsPlayingLogoAnim; Update clears it once the clip is 80% done.
	/// </summary>
	public void ShowLogo()
	{
		m_Logo.SetActive (true);
		animation.Play ("hidelogo");
		m_bIsLogoAnim = true;
	}

	public bool IsPlayingLogoAnim()
	{
		return m_bIsLogoAnim;
	}


}
