/*
 * Shows floating text labels as NGUI UILabel children of this GameObject and animates them each
 * frame until their lifetime runs out. Each Add call gets an Entry from Create, which reuses a
 * hidden one from the pool or builds a new label, and appends it to the active list. Update then
 * sets each entry's alpha and scale from its curves, moves it by velocity and gravity once its
 * hold time is over, and stacks the labels that may not overlap. Expired entries fire their
 * callback and go back to the pool. Fonts come either from the static name map filled by
 * CreateNGUIFont, or from a per-label UIFont built from an atlas sprite plus BMFont text data that
 * ImportFontData parses.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDText2 : MonoBehaviour
{
	/// <summary>
	/// Unity clamps a curve before its first key, so this curve keeps labels fully opaque for 0.4 s
	/// of age, fades them between 0.4 s and 0.8 s, and holds them at zero after that.
	/// </summary>
	static AnimationCurve s_DefaultAlphaCurve = new AnimationCurve(new Keyframe(0.4f, 1.0f), new Keyframe(0.8f, 0.0f));
	/// <summary>
	/// A single key makes the scale 1 at every age.
	/// </summary>
	static AnimationCurve s_DefaultScaleCurve = new AnimationCurve(new Keyframe(0.0f, 1.0f));

	public enum CurveType
	{
		Alpha,
		Scale
	}

	/// <summary>
	/// Custom curves are shared by every instance and keyed by id. The string-font Add treats id 0
	/// as "use the default", so a curve registered under 0 is never picked up there.
	/// </summary>
	static Dictionary<int, AnimationCurve> s_CustomAlphaCurve = new Dictionary<int, AnimationCurve>();
	static Dictionary<int, AnimationCurve> s_CustomScaleCurve = new Dictionary<int, AnimationCurve>();

	/// <summary>
	/// Keyframes are given as time to value pairs. Registering the same id twice for one curve type
	/// throws from Dictionary.Add. The id must be registered before an Add call refers to it.
	/// </summary>
	public static void RegisterCustomCurve(CurveType type, int id, Dictionary<float, float> keyframes)
	{
		AnimationCurve curve = new AnimationCurve();

		foreach (KeyValuePair<float, float> pair in keyframes)
		{
			float time  = pair.Key;
			float value = pair.Value;
			curve.AddKey(new Keyframe(time, value));
		}

		if (type == CurveType.Alpha) {
			s_CustomAlphaCurve.Add(id, curve);
		}
		else if (type == CurveType.Scale) {
			s_CustomScaleCurve.Add(id, curve);
		}
	}

	/// <summary>
	/// One pooled label with its animation state. liftTime is the total lifetime in seconds counted
	/// from bornTime, and staticTime is the opening stretch during which the label stays at its
	/// base position.
	/// </summary>
	protected class Entry {
        public int fontSize = 20;
        public float bornTime;
        public Vector3 offset;
        public UILabel label;
        public string fontName;
        public float liftTime;
        public float staticTime;
        public Vector3 moveSpeed;
        public float fGravity;
        public bool canOverlapped = true;
        public OnEntryDisappear cb = null;
        public AnimationCurve alphaCurve = s_DefaultAlphaCurve;
        public AnimationCurve scaleCurve = s_DefaultScaleCurve;
    }

    /// <summary>
    /// Used only to name newly built labels, and it grows only on that path, so a label's name is
    /// its creation index.
    /// </summary>
    private int counter = 0;

    /// <summary>
    /// Active entries in creation order with the newest last. mUnused holds hidden entries whose
    /// labels are kept for reuse.
    /// </summary>
    private List<Entry> mList = new List<Entry>();
    private List<Entry> mUnused = new List<Entry>();

    /// <summary>
    /// Static, so fonts loaded once are visible to every instance.
    /// </summary>
    static Dictionary<string, UIFont> mFontsMap = new Dictionary<string, UIFont>();

	/// <summary>
	/// Created on first use so that all instantiated font prefabs share one parent object.
	/// </summary>
	static GameObject FontsRoot = null;

	/// <summary>
	/// Loading is asynchronous, so fontName resolves only after the callback has run. A label added
	/// earlier with that name keeps whatever font it already has.
	/// </summary>
	public static void CreateNGUIFont(string fontName, string prefabPath)
    {
		System.Action<Object> cbCleanupEffect = (Object asset) =>
        {
            if (asset != null)
            {
				GameObject go = (Instantiate(asset) as GameObject);
				if( FontsRoot == null ) {
					FontsRoot = new GameObject("FontsRoot");
				}
				go.transform.parent = FontsRoot.transform;

				var uiFont = go.GetComponent<UIFont>();
				if (uiFont == null)
				{
					Debug.LogWarning("The font prefab " + prefabPath + " has no UIFont Component");
				}
				else
				{
					// If the same name is loaded twice, the first font stays registered. The
					// second prefab is still instantiated but never added to the map.
					if (mFontsMap.ContainsKey(fontName))
					{
						Debug.LogWarning("NGUI font " + fontName + " has already been loaded");
					}
					else
					{
						mFontsMap.Add(fontName, uiFont);
					}
				}
            }
            else
            {
                Debug.LogWarning("Failed to load Font " + fontName);
            }           
        };

		AssetUtility.ResourceManager.AsyncLoadResourceAndCleanUp(prefabPath, false, false, cbCleanupEffect, 0);
    }

    /// <summary>
    /// Both branches fill the same fields. The reuse branch also re-raises the label's depth and
    /// reactivates it. A null curve falls back to the static default.
    /// </summary>
    private Entry Create(string fontName, int fontSize, float lifeTime, Vector3 velocity, float fGravity, bool canOverlapped, AnimationCurve alphaCurve, AnimationCurve scaleCurve)
    {
        Entry ent = null;

        if (mUnused.Count > 0)
        {
            // The pool is taken from its end, so the most recently hidden label is reused first.
            ent = mUnused[mUnused.Count - 1];
            mUnused.RemoveAt(mUnused.Count - 1);

            ent.bornTime = Time.realtimeSinceStartup;
            // Gives the reused label the next free depth so it draws above widgets created after
            // it was first built.
            ent.label.depth = NGUITools.CalculateNextDepth(gameObject);
			NGUITools.SetActive(ent.label.gameObject, true);


            // A name missing from the map leaves the label's current font untouched.
            if (ent.fontName != fontName)
            {
                UIFont ft = null;
                mFontsMap.TryGetValue(fontName, out ft);
                if (ft != null)
                {
                    ent.label.ambigiousFont = ft;
                }
            }
            ent.fontSize = fontSize;
            ent.label.fontSize = fontSize;
            ent.liftTime = lifeTime;
            ent.moveSpeed = velocity;
            ent.fGravity = fGravity;
            ent.canOverlapped = canOverlapped;
            if (alphaCurve != null)
            {
                ent.alphaCurve = alphaCurve;
            }
            else
            {
                ent.alphaCurve = s_DefaultAlphaCurve;
            }
            if (scaleCurve != null)
            {
                ent.scaleCurve = scaleCurve;
            }
            else
            {
                ent.scaleCurve = s_DefaultScaleCurve;
            }
            mList.Add(ent);
        }
        else
        {
            ent = new Entry();
            ent.bornTime = Time.realtimeSinceStartup;
            ent.label = NGUITools.AddWidget<UILabel>(gameObject);
			ent.label.name = counter.ToString();
            UIFont ft = null;
            mFontsMap.TryGetValue(fontName, out ft);
            if (ft != null)
            {
                ent.label.ambigiousFont = ft;
            }
            ent.label.fontSize = fontSize;
            ent.label.overflowMethod = UILabel.Overflow.ResizeFreely;
            ent.liftTime = lifeTime;
            ent.moveSpeed = velocity;
            ent.fGravity = fGravity;
            ent.canOverlapped = canOverlapped;
            if (alphaCurve != null)
            {
                ent.alphaCurve = alphaCurve;
            }
            else
            {
                ent.alphaCurve = s_DefaultAlphaCurve;
            }
            if (scaleCurve != null)
            {
                ent.scaleCurve = scaleCurve;
            }
            else
            {
                ent.scaleCurve = s_DefaultScaleCurve;
            }
            // New labels start at the same minimum scale that Update clamps to, and Update sets
            // the real scale on its next pass.
            ent.label.cachedTransform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            mList.Add(ent);
            counter++;
        }

        return ent;
    }

    /// <summary>
    /// Each label carries its own UIFont component built from the atlas sprite and BMFont data.
    /// data.bytes is read whenever an import runs, so data must be non-null at those points.
    /// </summary>
    private Entry Create(UIAtlas atlas, string spritrName, TextAsset data, int fontSize, float lifeTime, Vector3 velocity, float fGravity, bool canOverlapped, AnimationCurve alphaCurve, AnimationCurve scaleCurve)
    {
        Entry ent = null;

        if (mUnused.Count > 0)
        {
            ent = mUnused[mUnused.Count - 1];
            mUnused.RemoveAt(mUnused.Count - 1);

            ent.bornTime = Time.realtimeSinceStartup;
            ent.label.depth = NGUITools.CalculateNextDepth(gameObject);
            NGUITools.SetActive(ent.label.gameObject, true);

            UIFont ft = ent.label.gameObject.GetComponent<UIFont>();
            if (ft == null) ft = ent.label.gameObject.AddComponent<UIFont>();

            // Reparsing the font data is skipped when the reused label already shows the same
            // atlas sprite.
            if (ft.atlas != atlas || ft.spriteName != spritrName)
            {
                ft.atlas = atlas;
                ft.spriteName = spritrName;
                ImportFontData(ft.bmFont, data.bytes);
            }

            ent.label.ambigiousFont = ft;

            ent.fontSize = fontSize;
            ent.label.fontSize = fontSize;
            ent.liftTime = lifeTime;
            ent.moveSpeed = velocity;
            ent.fGravity = fGravity;
            ent.canOverlapped = canOverlapped;
            if (alphaCurve != null)
            {
                ent.alphaCurve = alphaCurve;
            }
            else
            {
                ent.alphaCurve = s_DefaultAlphaCurve;
            }
            if (scaleCurve != null)
            {
                ent.scaleCurve = scaleCurve;
            }
            else
            {
                ent.scaleCurve = s_DefaultScaleCurve;
            }
            mList.Add(ent);
        }
        else
        {
            ent = new Entry();
            ent.bornTime = Time.realtimeSinceStartup;
            ent.label = NGUITools.AddWidget<UILabel>(gameObject);
            ent.label.name = counter.ToString();

            UIFont ft = ent.label.gameObject.AddComponent<UIFont>();
            ft.atlas = atlas;
            ft.spriteName = spritrName;
            ImportFontData(ft.bmFont, data.bytes);
            ft.MarkAsChanged();
            ent.label.ambigiousFont = ft;
            ent.label.fontSize = fontSize;
            ent.label.overflowMethod = UILabel.Overflow.ResizeFreely;
            ent.liftTime = lifeTime;
            ent.moveSpeed = velocity;
            ent.fGravity = fGravity;
            ent.canOverlapped = canOverlapped;
            if (alphaCurve != null)
            {
                ent.alphaCurve = alphaCurve;
            }
            else
            {
                ent.alphaCurve = s_DefaultAlphaCurve;
            }
            if (scaleCurve != null)
            {
                ent.scaleCurve = scaleCurve;
            }
            else
            {
                ent.scaleCurve = s_DefaultScaleCurve;
            }
            ent.label.cachedTransform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            mList.Add(ent);
            counter++;
        }

        return ent;
    }

    /// <summary>
    /// Called from Update's backward loop, so removing the current entry does not skip any other
    /// entry.
    /// </summary>
    private void Delete(Entry ent)
    {
        mList.Remove(ent);
        mUnused.Add(ent);
		NGUITools.SetActive(ent.label.gameObject, false);
    }

    public void Clear()
    {
        // Labels are moved to the pool inside the foreach, but the list is cleared only
        // afterwards, because a List cannot change while it is being enumerated. The bool check
        // skips labels that Unity has already destroyed.
        foreach (Entry _e in mList)
        {
            mUnused.Add(_e);
			if( _e.label ) {
				NGUITools.SetActive(_e.label.gameObject, false);
			}
        }

        mList.Clear();
    }

    public void Add(string text,
        UIAtlas atlas, string spritrName, TextAsset data,
        int fontSize,
        float lifeTime, Vector3 velocity, float fGravity, bool canOverlapped,
        AnimationCurve alphaCurve, AnimationCurve scaleCurve,
        OnEntryDisappear cb)
     {
        // A disabled component ignores new text outright rather than queuing it.
        if (!enabled) return;
        Entry ent = Create(atlas, spritrName, data, fontSize, lifeTime, velocity, fGravity, canOverlapped, alphaCurve, scaleCurve);
        ent.cb = cb;
        ent.label.color = new Color(1f, 1f, 1f);
        // The label starts invisible, and Update sets its real alpha from the curve.
        ent.label.alpha = 0f;
        ent.label.text = text;
    }

    public void Add(string text, 
        string fontName, int fontSize, 
        float lifeTime, Vector3 velocity, float fGravity, bool canOverlapped, float fStaticTime,
		int alphaCurveID, int scaleCurveID
        )
    {
        if (!enabled) return;

		// A nonzero id that was never registered throws KeyNotFoundException from the dictionary
		// indexer.
		AnimationCurve scaleCurve = (scaleCurveID == 0) ? null : s_CustomScaleCurve[scaleCurveID];
		AnimationCurve alphaCurve = (alphaCurveID == 0) ? null : s_CustomAlphaCurve[alphaCurveID];


		Entry ent = Create(fontName, fontSize, lifeTime, velocity, fGravity, canOverlapped, alphaCurve, scaleCurve);
        ent.cb = null;
        ent.label.color = new Color(1f, 1f, 1f);
        ent.label.alpha = 0f;
        ent.label.text = text;
        ent.staticTime = fStaticTime;
        // With a hold time, the label begins at the origin, which is also where Update keeps it
        // during the hold.
        if (ent.staticTime > 0f)
        {
            ent.label.cachedTransform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public bool isVisible
    {
        get { return mList.Count != 0; }
    }

    /// <summary>
    /// Disable all labels when this component gets disabled.
    /// </summary>
    void OnDisable()
    {
        // The loop runs backward so that RemoveAt on entries with destroyed labels does not shift
        // unvisited ones. Surviving labels are only disabled, and Update re-enables live ones on
        // the next frame.
        for (int i = mList.Count; i > 0; )
        {
            Entry ent = mList[--i];

            if (ent.label != null)
            {
                ent.label.enabled = false;
            }
            else
            {
                mList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Scratch vectors reused every frame. Their x and z, or z for _ent_off, are never set, so they
    /// stay at 0.
    /// </summary>
    Vector3 _ent_off = new Vector3(0, 0, 0);
    Vector3 _local_scal = new Vector3(0, 0, 0);
    Vector3 _local_pos = new Vector3(0, 0, 0);
    void Update()
    {
        float time = RealTime.time;

        // The first pass animates entries and removes expired ones, iterating backward so Delete
        // can remove the current index safely.
        for (int i = mList.Count; i > 0; )
        {
            Entry ent = mList[--i];

            float lifetime = ent.liftTime;
            float age = time - ent.bornTime;
            // Motion counts only the time after the hold. For example, with moveSpeed.y 100,
            // fGravity 200, staticTime 0.5 and age 1.5, the motion time is 1, so y = 100·1 −
            // 0.5·200·1² = 0.
            if (age > ent.staticTime)
            {
                float _age = age - ent.staticTime;
                float x = ent.moveSpeed.x * _age;
                float y = ent.moveSpeed.y * _age;
                if (ent.fGravity != 0f)
                {
                    y = y - 0.5f * ent.fGravity * _age * _age;
                }
                _ent_off.x = x;
                _ent_off.y = y;
                ent.offset = _ent_off;
            }
            else
            {
                _ent_off.x = 0;
                _ent_off.y = 0;
                ent.offset = _ent_off;
            }
            // Alpha and scale use the full age, hold time included, so the curves start at birth
            // and not when motion begins.
            ent.label.alpha = ent.alphaCurve.Evaluate(age);
            float s = ent.scaleCurve.Evaluate(age);
            // The scale is kept at 0.001 or above, so a curve reaching zero never collapses the
            // transform to zero scale.
            if (s < 0.001f)
            {
                s = 0.001f;
            }
            _local_scal.x = s; _local_scal.y = s; _local_scal.z = s;
            ent.label.cachedTransform.localScale = _local_scal;

            // The callback receives the position from the previous frame, because positions are
            // set only in the second pass.
            if (age > lifetime)
            {
                if (ent.cb != null)
                {
                    ent.cb(ent.label.cachedTransform.localPosition);
                }
                Delete(ent);
            }
            else
            {
                ent.label.enabled = true;
            }
        }

        // The second pass walks from the newest entry. Each non-overlapping label is raised by the
        // running offset, which then grows by round(fontSize·1.5). With fontSize 20, the newest
        // sits at its own offset and each older one is 30 higher. Overlapping labels neither shift
        // nor push the others.
        float offsetY = 0f;

        for (int i = mList.Count; i > 0; )
        {
            Entry ent = mList[--i];


            if (ent.canOverlapped)
            {
                ent.label.cachedTransform.localPosition = ent.offset;
            }
            else
            {
                _local_pos.y = offsetY;
                ent.label.cachedTransform.localPosition = ent.offset + _local_pos;
                offsetY = offsetY + Mathf.Round(ent.label.fontSize * 1.5f);
            }
        }
    }


    /// <summary>
    /// Returns the text after the first '=', so "id=65" gives "65", and returns empty if there is
    /// no '='.
    /// </summary>
    static string GetString(string s)
    {
        int space = s.IndexOf('=');
        return (space == -1) ? string.Empty : s.Substring(space + 1);
    }

    /// <summary>
    /// A failed parse, including the empty string, gives 0.
    /// </summary>
    static int GetInt(string s)
    {
        int val = 0;
        string text = GetString(s);
        int.TryParse(text, out val);
        return val;
    }

    /// <summary>
    /// Reads the AngelCode BMFont text format line by line into the font, which is cleared first so
    /// that null bytes leave an empty font.
    /// </summary>
    public static void ImportFontData(BMFont font, byte[] bytes)
    {
        font.Clear();

        if (bytes != null)
        {
            char[] separator = new char[] { ' ' };

            ByteReader reader = new ByteReader(bytes);

            while (reader.canRead)
            {
                string line = reader.ReadLine();
                // Reading stops at the first empty line, and any lines after it are ignored.
                if (string.IsNullOrEmpty(line)) break;

                string[] split = line.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
                int len = split.Length;

                if (split[0] == "char")
                {
                    // Fields are read by position: id, x, y, width, height, xoffset, yoffset,
                    // xadvance, then page at 9 and channel at 10. A missing channel defaults to
                    // 15.
                    int channel = (len > 10) ? GetInt(split[10]) : 15;

                    if (len > 9 && GetInt(split[9]) > 0)
                    {
                        Debug.LogError("Your font was exported with more than one texture. Only one texture is supported by NGUI.\n" +
                            "You need to re-export your font, enlarging the texture's dimensions until everything fits into just one texture.");
                        break;
                    }
                    else if (len > 8)
                    {
                        int index = GetInt(split[1]);
                        BMGlyph glyph = font.GetGlyph(index, true);

                        if (glyph != null)
                        {
                            glyph.x = GetInt(split[2]);
                            glyph.y = GetInt(split[3]);
                            glyph.width = GetInt(split[4]);
                            glyph.height = GetInt(split[5]);
                            glyph.offsetX = GetInt(split[6]);
                            glyph.offsetY = GetInt(split[7]);
                            glyph.advance = GetInt(split[8]);
                            glyph.channel = channel;
                        }
                        else
                        {
                            Debug.Log("Char: " + split[1] + " (" + index + ") is NULL");
                        }
                    }
                    else
                    {
                        Debug.LogError("Unexpected number of entries for the 'char' field ( " + split.Length + "):\n" + line);
                        break;
                    }
                }
                else if (split[0] == "kerning")
                {
                    if (len > 3)
                    {
                        int first = GetInt(split[1]);
                        int second = GetInt(split[2]);
                        int offset = GetInt(split[3]);

                        // The kerning amount is stored on the second glyph of the pair, keyed by
                        // the first.
                        BMGlyph glyph = font.GetGlyph(second, true);
                        if (glyph != null) glyph.SetKerning(first, offset);
                    }
                    else
                    {
                        Debug.LogError("Unexpected number of entries for the 'kerning' field ( " + split.Length + "):\n" + line);
                        break;
                    }
                }
                else if (split[0] == "common")
                {
                    if (len > 5)
                    {
                        // Fields are read in order: line height into charSize, base, texture width
                        // and height, then the page count, which must be 1.
                        font.charSize = GetInt(split[1]);
                        font.baseOffset = GetInt(split[2]);
                        font.texWidth = GetInt(split[3]);
                        font.texHeight = GetInt(split[4]);

                        int pages = GetInt(split[5]);
                        if (pages != 1)
                        {
                            Debug.LogError("Font must be created with only 1 texture, not " + pages);
                            break;
                        }
                    }
                    else
                    {
                        Debug.LogError("Unexpected number of entries for the 'common' field ( " + split.Length + "):\n" + line);
                        break;
                    }
                }
                else if (split[0] == "page")
                {
                    if (len > 2)
                    {
                        // The file value has its quotes and its .png or .tga extension removed, so
                        // file="name.png" becomes name.
                        font.spriteName = GetString(split[2]).Replace("\"", string.Empty);
                        font.spriteName = font.spriteName.Replace(".png", string.Empty);
                        font.spriteName = font.spriteName.Replace(".tga", string.Empty);
                    }
                }
            }
        }
    }
}
