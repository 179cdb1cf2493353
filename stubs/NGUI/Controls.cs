// Stand-in for NGUI (UI asset): the input controls (toggles, progress bar, slider, scroll bar,
// popup list, text input, key binding, tooltip, text list) with the project's members. Values
// change for real and onChange lists run through EventDelegate.Execute with `current` set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    public static BetterList<UIToggle> list = new BetterList<UIToggle>();
    // The toggle whose onChange list is running.
    public static UIToggle current;

    public int group;
    public UIWidget activeSprite;
    public Animation activeAnimation;
    public bool startsActive;
    public bool instantTween;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    // Project members: an object shown while checked, a switch that ignores clicks, and a switch
    // that ignores a click on an already checked toggle.
    public GameObject toggleTarget;
    public bool disableToggle;
    public bool disableSelfToggle;

    bool mIsActive = true;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone || !mStarted) Set(value);
        }
    }

    public bool isChecked
    {
        get { return value; }
        set { this.value = value; }
    }

    public static UIToggle GetActiveToggle(int group)
    {
        for (int i = 0; i < list.size; ++i)
        {
            UIToggle toggle = list[i];
            if (toggle != null && toggle.group == group && toggle.mIsActive) return toggle;
        }
        return null;
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        bool instant = instantTween;
        instantTween = true;
        Set(startsActive);
        instantTween = instant;
    }

    void OnClick()
    {
        if (!enabled || disableToggle) return;
        if (disableSelfToggle && value) return;
        value = !value;
    }

    public void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
            if (toggleTarget != null) toggleTarget.SetActive(state);
            return;
        }
        if (mIsActive == state) return;

        // Turning one toggle of a group on turns the others off.
        if (group != 0 && state)
        {
            for (int i = 0; i < list.size; ++i)
            {
                UIToggle other = list[i];
                if (other != this && other != null && other.group == group) other.Set(false);
            }
        }

        mIsActive = state;
        if (activeSprite != null)
        {
            if (instantTween || !NGUITools.GetActive(this)) activeSprite.alpha = state ? 1f : 0f;
            else TweenAlpha.Begin(activeSprite.gameObject, 0.15f, state ? 1f : 0f);
        }
        if (toggleTarget != null) toggleTarget.SetActive(state);

        if (current == null)
        {
            UIToggle before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }

        if (activeAnimation != null)
        {
            ActiveAnimation.Play(activeAnimation, null,
                state ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse,
                AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        }
    }
}

// Project toggle: shaped like UIToggle, with a sprite and animation for the unchecked state too,
// and its own list and current.
public class UIToggleEx : UIWidgetContainer
{
    public static BetterList<UIToggleEx> list = new BetterList<UIToggleEx>();
    public static UIToggleEx current;

    public int group;
    public UIWidget activeSprite;
    public Animation activeAnimation;
    public UIWidget inactiveSprite;
    public Animation inactiveAnimation;
    public bool startsActive;
    public bool instantTween;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    public bool isChecked
    {
        get { return value; }
        set { this.value = value; }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        bool instant = instantTween;
        instantTween = true;
        Set(startsActive);
        instantTween = instant;
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    public void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            ShowState(state, true);
            return;
        }
        if (mIsActive == state) return;

        if (group != 0 && state)
        {
            for (int i = 0; i < list.size; ++i)
            {
                UIToggleEx other = list[i];
                if (other != this && other != null && other.group == group) other.Set(false);
            }
        }

        mIsActive = state;
        ShowState(state, instantTween || !NGUITools.GetActive(this));

        if (current == null)
        {
            UIToggleEx before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }

        Animation anim = state ? activeAnimation : inactiveAnimation;
        if (anim != null)
        {
            ActiveAnimation.Play(anim, null, AnimationOrTween.Direction.Forward,
                AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
        }
    }

    void ShowState(bool state, bool instant)
    {
        SetAlpha(activeSprite, state ? 1f : 0f, instant);
        SetAlpha(inactiveSprite, state ? 0f : 1f, instant);
    }

    static void SetAlpha(UIWidget w, float a, bool instant)
    {
        if (w == null) return;
        if (instant) w.alpha = a;
        else TweenAlpha.Begin(w.gameObject, 0.15f, a);
    }
}

public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
    public List<GameObject> deactivate = new List<GameObject>();

    void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle()
    {
        UIToggle toggle = UIToggle.current;
        if (toggle == null) toggle = GetComponent<UIToggle>();
        if (toggle == null || !enabled) return;
        bool val = toggle.value;
        foreach (GameObject go in activate) if (go != null) NGUITools.SetActive(go, val);
        foreach (GameObject go in deactivate) if (go != null) NGUITools.SetActive(go, !val);
    }
}

public class UIToggledComponents : MonoBehaviour
{
    public List<MonoBehaviour> activate = new List<MonoBehaviour>();
    public List<MonoBehaviour> deactivate = new List<MonoBehaviour>();

    void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle()
    {
        UIToggle toggle = UIToggle.current;
        if (toggle == null) toggle = GetComponent<UIToggle>();
        if (toggle == null || !enabled) return;
        bool val = toggle.value;
        foreach (MonoBehaviour mb in activate) if (mb != null) mb.enabled = val;
        foreach (MonoBehaviour mb in deactivate) if (mb != null) mb.enabled = !val;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
    }

    // The bar whose onChange list is running.
    public static UIProgressBar current;

    public Transform thumb;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    // Project members: the range of `value`, the running automatic progress, and whether
    // onChange runs for the steps of the automatic progress.
    public float MinValue = 0f;
    public float MaxValue = 1f;
    public bool autoprogress;
    public bool mListenProgressEvent;

    protected UIWidget mBG;
    protected UIWidget mFG;
    protected float mValue = 1f;
    protected FillDirection mFill = FillDirection.LeftToRight;

    Transform mTrans;
    Camera mCam;
    float mAutoFrom;
    float mAutoTo;
    float mAutoDuration;
    float mAutoTime;

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null) mTrans = transform;
            return mTrans;
        }
    }

    public Camera cachedCamera
    {
        get
        {
            if (mCam == null) mCam = NGUITools.FindCameraForLayer(gameObject.layer);
            return mCam;
        }
    }

    public UIWidget foregroundWidget
    {
        get { return mFG; }
        set { if (mFG != value) { mFG = value; ForceUpdate(); } }
    }

    public UIWidget backgroundWidget
    {
        get { return mBG; }
        set { if (mBG != value) mBG = value; }
    }

    public FillDirection fillDirection
    {
        get { return mFill; }
        set { if (mFill != value) { mFill = value; ForceUpdate(); } }
    }

    public float value
    {
        get { return mValue; }
        set { Set(value, true); }
    }

    // The value mapped onto 0..1 over MinValue..MaxValue.
    public float normalizedValue
    {
        get
        {
            float range = MaxValue - MinValue;
            if (range == 0f) return 0f;
            return Mathf.Clamp01((mValue - MinValue) / range);
        }
        set { this.value = MinValue + Mathf.Clamp01(value) * (MaxValue - MinValue); }
    }

    public float alpha
    {
        get
        {
            if (mFG != null) return mFG.alpha;
            if (mBG != null) return mBG.alpha;
            return 1f;
        }
        set
        {
            if (mFG != null) mFG.alpha = value;
            if (mBG != null) mBG.alpha = value;
        }
    }

    protected void Set(float val, bool notify)
    {
        float lo = Mathf.Min(MinValue, MaxValue);
        float hi = Mathf.Max(MinValue, MaxValue);
        val = Mathf.Clamp(val, lo, hi);
        if (numberOfSteps > 1 && hi > lo)
        {
            float n = (val - lo) / (hi - lo);
            n = Mathf.Round(n * (numberOfSteps - 1)) / (numberOfSteps - 1);
            val = lo + n * (hi - lo);
        }
        if (mValue == val) return;
        mValue = val;
        ForceUpdate();
        if (notify && current == null)
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }

    // Project member: moves the value from `from` to `to` over `duration` seconds (or stops doing so).
    public void AutoProgress(bool enable, float from, float to, float duration)
    {
        autoprogress = enable;
        if (!enable) return;
        mAutoFrom = from;
        mAutoTo = to;
        mAutoDuration = duration;
        mAutoTime = 0f;
        Set(from, mListenProgressEvent);
    }

    protected virtual void Update()
    {
        if (!autoprogress) return;
        mAutoTime += RealTime.deltaTime;
        float t = mAutoDuration > 0f ? Mathf.Clamp01(mAutoTime / mAutoDuration) : 1f;
        Set(Mathf.Lerp(mAutoFrom, mAutoTo, t), mListenProgressEvent);
        if (t >= 1f) autoprogress = false;
    }

    protected virtual bool isInverted
    {
        get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; }
    }

    protected bool isHorizontal
    {
        get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; }
    }

    // Shows the value on the foreground widget: the fill amount of a filled sprite, else its
    // drawn region.
    public virtual void ForceUpdate()
    {
        float v = normalizedValue;
        if (mFG != null)
        {
            UIBasicSprite sprite = mFG as UIBasicSprite;
            if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
            {
                sprite.fillAmount = v;
                sprite.invert = isInverted;
            }
            else if (isHorizontal)
            {
                mFG.drawRegion = isInverted ? new Vector4(1f - v, 0f, 1f, 1f) : new Vector4(0f, 0f, v, 1f);
            }
            else
            {
                mFG.drawRegion = isInverted ? new Vector4(0f, 1f - v, 1f, 1f) : new Vector4(0f, 0f, 1f, v);
            }
        }
        if (thumb != null && mFG != null)
        {
            Vector3[] corners = mFG.worldCorners;
            float f = isInverted ? 1f - v : v;
            Vector3 a = isHorizontal ? (corners[0] + corners[1]) * 0.5f : (corners[0] + corners[3]) * 0.5f;
            Vector3 b = isHorizontal ? (corners[2] + corners[3]) * 0.5f : (corners[1] + corners[2]) * 0.5f;
            thumb.position = a * (1f - f) + b * f;
        }
    }
}

public class UISlider : UIProgressBar
{
    [System.Obsolete("Use 'value' instead")]
    public float sliderValue
    {
        get { return value; }
        set { this.value = value; }
    }

    [System.Obsolete("Use 'fillDirection' instead")]
    public bool inverted
    {
        get { return isInverted; }
        set { }
    }
}

public class UIScrollBar : UISlider
{
    protected float mSize = 1f;

    [System.Obsolete("Use 'value' instead")]
    public float scrollValue
    {
        get { return value; }
        set { this.value = value; }
    }

    /// <summary>
    /// This stub only stores the size and runs onChange; the inherited ForceUpdate draws the
    /// foreground from value alone, whereas the NGUI scroll bar also sizes its foreground by
    /// barSize.
    /// </summary>
    public float barSize
    {
        get { return mSize; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mSize != val)
            {
                mSize = val;
                ForceUpdate();
                if (current == null)
                {
                    current = this;
                    EventDelegate.Execute(onChange);
                    current = null;
                }
            }
        }
    }
}

public class UIPopupList : UIWidgetContainer
{
    public enum Position
    {
        Auto,
        Above,
        Below,
    }

    // The list whose onChange list is running.
    public static UIPopupList current;

    public UIAtlas atlas;
    public UIFont bitmapFont;
    public Font trueTypeFont;
    public int fontSize = 16;
    public FontStyle fontStyle = FontStyle.Normal;
    public string backgroundSprite;
    public string highlightSprite;
    public Position position = Position.Auto;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Left;
    public List<string> items = new List<string>();
    public Vector2 padding = new Vector2(4f, 4f);
    public Color textColor = Color.white;
    public Color backgroundColor = Color.white;
    public Color highlightColor = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public bool isAnimated = true;
    public bool isLocalized;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mSelectedItem;
    Object mAmbigFont;

    public Object ambigiousFont
    {
        get
        {
            if (trueTypeFont != null) return trueTypeFont;
            if (bitmapFont != null) return bitmapFont;
            return mAmbigFont;
        }
        set
        {
            mAmbigFont = value;
            if (value is Font) { trueTypeFont = (Font)value; bitmapFont = null; }
            else if (value is UIFont) { bitmapFont = (UIFont)value; trueTypeFont = null; }
        }
    }

    // The drop-down is never opened in this stand-in (nothing is drawn).
    public bool isOpen
    {
        get { return false; }
    }

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (mSelectedItem == null) return;
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    [System.Obsolete("Use 'value' instead")]
    public string selection
    {
        get { return value; }
        set { this.value = value; }
    }

    // Project member: the index of the selected item in `items` (-1 when none).
    public int selectIndex
    {
        get { return (items != null && mSelectedItem != null) ? items.IndexOf(mSelectedItem) : -1; }
        set
        {
            if (items != null && value >= 0 && value < items.Count) this.value = items[value];
        }
    }

    void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem) && items != null && items.Count > 0) value = items[0];
    }
}

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password,
    }

    public enum Validation
    {
        None,
        Integer,
        Float,
        Alphanumeric,
        Username,
        Name,
    }

    public enum KeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
        NumbersAndPunctuation = 2,
        URL = 3,
        NumberPad = 4,
        PhonePad = 5,
        NamePhonePad = 6,
        EmailAddress = 7,
    }

    // The input whose onSubmit/onChange list is running, and the selected input.
    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public KeyboardType keyboardType = KeyboardType.Default;
    public bool hideInput;
    public Validation validation = Validation.None;
    public int characterLimit;
    /// <summary>
    /// Nothing in this stub reads or writes this key. The NGUI input loads its value from
    /// PlayerPrefs under this key at start and saves the text there when it is committed.
    /// </summary>
    public string savedAs;
    public Color activeTextColor = Color.white;
    public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
    public Color selectionColor = new Color(1f, 223f / 255f, 141f / 255f, 0.5f);
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected string mValue = string.Empty;
    protected string mDefaultText = string.Empty;
    protected int mSelectionStart;
    protected int mSelectionEnd;
    protected UITexture mCaret;

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value ?? string.Empty;
            UpdateLabel();
        }
    }

    public bool inputShouldBeHidden
    {
        get { return hideInput && label != null; }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            string text = value ?? string.Empty;
            if (characterLimit > 0 && text.Length > characterLimit) text = text.Substring(0, characterLimit);
            if (mValue == text) return;
            mValue = text;
            mSelectionStart = mSelectionEnd = text.Length;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        // This stub only records the input in the static selection. Unlike NGUI, it does not make
        // the object the UICamera selection, so no caret or on-screen keyboard appears.
        set
        {
            if (!value) { if (selection == this) selection = null; }
            else selection = this;
        }
    }

    [System.Obsolete("Use 'isSelected' instead")]
    public bool selected
    {
        get { return isSelected; }
        set { isSelected = value; }
    }

    public int cursorPosition
    {
        get { return isSelected ? mSelectionEnd : mValue.Length; }
        set { if (isSelected) mSelectionEnd = Mathf.Clamp(value, 0, mValue.Length); }
    }

    public int selectionStart
    {
        get { return isSelected ? mSelectionStart : mValue.Length; }
        set { if (isSelected) mSelectionStart = Mathf.Clamp(value, 0, mValue.Length); }
    }

    public int selectionEnd
    {
        get { return isSelected ? mSelectionEnd : mValue.Length; }
        set { if (isSelected) mSelectionEnd = Mathf.Clamp(value, 0, mValue.Length); }
    }

    // Project member: the caret texture (none exists, as nothing is drawn).
    public UITexture caret
    {
        get { return mCaret; }
    }

    void Start()
    {
        if (label != null && string.IsNullOrEmpty(mValue) && string.IsNullOrEmpty(mDefaultText))
            mDefaultText = label.text;
    }

    public void Submit()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = null;
    }

    protected void ExecuteOnChange()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }

    protected void UpdateLabel()
    {
        if (label == null) return;
        if (string.IsNullOrEmpty(mValue) && !isSelected) label.text = mDefaultText;
        else if (inputType == InputType.Password) label.text = new string('*', mValue.Length);
        else label.text = mValue;
    }
}

public class UIKeyBinding : MonoBehaviour
{
    public enum Action
    {
        PressAndClick,
        Select,
        All,
    }

    public enum Modifier
    {
        Any,
        Shift,
        Control,
        Alt,
        None,
    }

    public KeyCode keyCode = KeyCode.None;
    public Modifier modifier = Modifier.Any;
    public Action action = Action.PressAndClick;

    bool mPress;

    bool ModifierHeld()
    {
        bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        bool ctrl = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        bool alt = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
        switch (modifier)
        {
            case Modifier.Shift: return shift;
            case Modifier.Control: return ctrl;
            case Modifier.Alt: return alt;
            case Modifier.None: return !shift && !ctrl && !alt;
        }
        return true;
    }

    void Update()
    {
        if (keyCode == KeyCode.None) return;
        // The Select action is never acted on in this stub, and All behaves like PressAndClick.
        // The NGUI key binding also makes the object the selected one for Select and All.
        if (action != Action.Select && Input.GetKeyDown(keyCode) && ModifierHeld())
        {
            mPress = true;
            gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        if (mPress && Input.GetKeyUp(keyCode))
        {
            mPress = false;
            gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UITooltip : MonoBehaviour
{
    static UITooltip mInstance;

    public Camera uiCamera;
    public UILabel text;
    public UISprite background;
    public float appearSpeed = 10f;
    public bool scalingTransitions = true;

    bool mShown;

    public static bool isVisible
    {
        get { return mInstance != null && mInstance.mShown; }
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        if (mInstance == this) mInstance = null;
    }

    // Shows the text (or hides the tooltip for empty text).
    public static void ShowText(string tooltipText)
    {
        if (mInstance == null) return;
        // This stub sets the alpha of the text and background at once and leaves appearSpeed,
        // scalingTransitions and uiCamera unused. NGUI fades and scales the tooltip in over time
        // and places it at the pointer.
        mInstance.mShown = !string.IsNullOrEmpty(tooltipText);
        if (mInstance.text != null)
        {
            mInstance.text.text = tooltipText ?? string.Empty;
            mInstance.text.alpha = mInstance.mShown ? 1f : 0f;
        }
        if (mInstance.background != null) mInstance.background.alpha = mInstance.mShown ? 1f : 0f;
    }
}

public class UITextList : MonoBehaviour
{
    public enum Style
    {
        Text,
        Chat,
    }

    public UILabel textLabel;
    public UIProgressBar scrollBar;
    public Style style = Style.Text;
    public int paragraphHistory = 100;

    float mScroll;

    public bool isValid
    {
        get { return textLabel != null; }
    }

    public float scrollValue
    {
        get { return mScroll; }
        set { mScroll = Mathf.Clamp01(value); if (scrollBar != null) scrollBar.value = mScroll; }
    }
}
