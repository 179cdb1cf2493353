/*
 * Holds an animation clip, property names, per-name colour flags and a mode, without logic.
 */
using UnityEngine;

public class MaterialFxV2 : MonoBehaviour
{
	public enum Mode
	{
		Normal = 0,
		StopOther,
		StopNone,
	}
	public Mode mode = Mode.Normal;
	
	public AnimationClip clip;
	
	public string[] propertyNames;	// 作为 MaterialFx 使用
	
	public bool[] isColor;
}
