/*
 * Drives a radial-fill cooldown overlay on the attached UISprite, refreshed every frame. Refresh
 * forces the sprite into a Radial360 fill. It then takes progress from one of two sources: a timer
 * entry looked up by CDIndex when isCD is set, or the gap between EndTimeStamp and the server
 * clock, measured against TotalTime. While a countdown runs, GraySprite is tinted grey. Once none
 * runs it is tinted white, and in reverse mode the whole object deactivates itself. Start and
 * OnEnable both cache the time manager and sprite, so the overlay works again after reactivation.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class CoolDownComponet : MonoBehaviour
{
    public bool isCD = false;

    /// <summary>
    /// Selects the timer entry fetched from the time manager; it is used only when isCD is true.
    /// </summary>
    public int CDIndex { private get; set; }

    public int EndTimeStamp { private get; set; } // 显示结束时的时间戳

    public int TotalTime { private get; set; } // 显示全过程时间

    public UISprite GraySprite { private get; set; } // 灰色Sprite

    private const float gray = 0.43137255f;

    private static readonly Color grayColor = new Color(0.43137255f, 0.43137255f, 0.43137255f);

    private static readonly Color maskColor = new Color(1f, 1f, 1f);

    private ECTimeManager _TimeMgr;

    private UISprite _sprite;

    private bool _isForward = true;

    public bool IsForward
    {
        get { return _isForward; }
        set { _isForward = value; }
    }

    private void Start()
    {
        _TimeMgr = ECGameInst.Instance.TimeMgr;
        _sprite = gameObject.GetComponent<UISprite>() as UISprite;
        Refresh();
    }

    private void OnEnable()
    {
        _TimeMgr = ECGameInst.Instance.TimeMgr;
        _sprite = gameObject.GetComponent<UISprite>() as UISprite;
        Refresh();
    }

    private void Update()
    {
        Refresh();
    }

    private void Refresh()
    {
        if(_TimeMgr == null || _sprite  == null)
        {
            return;
        }
        if(_sprite.type != UIBasicSprite.Type.Filled)
        {
            _sprite.type = UIBasicSprite.Type.Filled;
        }
        if(_sprite.fillDirection != UIBasicSprite.FillDirection.Radial360)
        {
            _sprite.fillDirection = UIBasicSprite.FillDirection.Radial360;
        }

        bool bEqual = true;
        if(isCD)
        {
            CoolDownItem item = _TimeMgr.GetCoolDownData(CDIndex);
            if(item != null && item.CurTime > 0.0f)
            {
                // Forward fills up as the timer runs down and reverse empties. With CurTime 3 of
                // MaxTime 10, forward gives 0.7 and reverse gives 0.3.
                if(_isForward)
                {
                    _sprite.fillAmount = 1.0f - item.CurTime / item.MaxTime;
                }
                else
                {
                    _sprite.fillAmount = 1.0f - (item.MaxTime - item.CurTime) / item.MaxTime;
                }
                bEqual = false;
            }
        }
        else
        {
            int CurServerTime = _TimeMgr.GetServerGMTTime();
            // All three checks must pass. A zero TotalTime or EndTimeStamp, or an end time already
            // reached, counts as idle.
            if(TotalTime > 0 && EndTimeStamp > 0 &&  CurServerTime < EndTimeStamp)
            {
                if(_isForward)
                {
                    _sprite.fillAmount = Mathf.Clamp01(1.0f - (float)(EndTimeStamp-CurServerTime) / (float)TotalTime);
                }
                else
                {
                    // With TotalTime 60, EndTimeStamp 1000 and server time 985, forward gives 1 -
                    // 15/60 = 0.75 and reverse gives 1 - 45/60 = 0.25.
                    _sprite.fillAmount = Mathf.Clamp01(1.0f - (float)(TotalTime - EndTimeStamp + CurServerTime) / (float)TotalTime);
                }
                bEqual = false;
            }
        }

        if(!bEqual)
        {
            if(GraySprite != null)
            {
                GraySprite.color = grayColor;
            }
        }
        else
        {
            if(GraySprite != null)
            {
                GraySprite.color = maskColor;
            }

            if(!_isForward)
            {
                // Deactivating stops Update, so no further Refresh runs until OnEnable fires
                // again.
                gameObject.SetActive(false);
            }
        }
    }
}
