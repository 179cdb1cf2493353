using UnityEngine;

/// <summary>
/// Simple script that activates/deactivates target objects depending on the state of the specified object.
/// </summary>

[ExecuteInEditMode]
public class UIActivator : MonoBehaviour
{
	/// <summary>
	/// Whether ANY of the specified objects' values are acceptable (by default ALL must be equal).
	/// </summary>

	public bool anyOf = false;

	/// <summary>
	/// List of objects that should be checked in order to activate targets.
	/// </summary>

	public GameObject[] objects;

	/// <summary>
	/// Parallel to objects; an entry is null where that object has no UIActivator.
	/// </summary>
	private UIActivator[] objectActivators;

	/// <summary>
	/// Whether the check is inverted, so the value is checked against 'false'.
	/// </summary>

	public bool whenHidden = false;

	/// <summary>
	/// List of objects that should be activated/deactivated when the condition is met.
	/// </summary>

	public GameObject[] targets;

	bool mLastState = false;
	int mUpdateFrame = -1;
	bool mInited = false;

    public bool State
    {
        get
        {
            return mLastState;
        }
    }

	void Start ()
	{
		InitIfNeed ();
	}

	private void InitIfNeed()
	{
		if( mInited == false || !Application.isPlaying )
		{
			mInited = true;
			objectActivators = new UIActivator[objects.Length];
			for(int i=0;i<objects.Length;i++)
			{
				GameObject go = objects[i];
				if( go != null )
				{
					objectActivators[i] = go.GetComponent<UIActivator>();
				}
			}
		}
	}
	
	void OnEnable()
	{
		// Forces a fresh evaluation on the frame the object is re-enabled.
		mUpdateFrame = -1;
	}

	/// <summary>
	/// Determine the state and perform the activation.
	/// </summary>

	void Update ()
	{
		// Needed here because another activator's GetObjectValue may call this Update before this
		// object's Start.
		InitIfNeed ();
		
		int frame = Time.frameCount;

		// Ignore consequent Update calls this frame
		if (mUpdateFrame != frame)
		{
			// Set before evaluating, so a cycle of activators checking each other stops after one
			// pass.
			mUpdateFrame = frame;

			if (objects != null)
			{
				// All-of starts true and any-of starts false. With no non-null objects, all-of
				// yields true and any-of yields false.
				bool val = !anyOf;

				for (int i = 0; i < objects.Length; ++i)
				{
					GameObject go = objects[i];
					if( go == null )
						continue;

					bool state = GetObjectValue(go, objectActivators[i]);
					// Equivalent to state != whenHidden.
					bool match = (whenHidden && !state) || (!whenHidden && state);

					if (anyOf)
					{
						if (match)
						{
							val = true;
							break;
						}
					}
					else if (!match)
					{
						val = false;
						break;
					}
				}

				mLastState = val;
			}
			else mLastState = gameObject.activeSelf;

			if (targets != null)
			{
				foreach (GameObject go in targets)
				{
					if( go == null )
						continue;

					go.SetActive(mLastState);
				}
			}
		}
	}

	bool GetObjectValue(GameObject obj, UIActivator objActivator)
	{
		if(objActivator != null)
		{
			//mInited in this case obj may be not Start yet
			objActivator.Update();
			return objActivator.mLastState;
		}

		return obj.activeSelf;
	}
}
