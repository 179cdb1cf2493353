using UnityEngine;

/// <summary>
/// Holds data only; this class reads none of its fields.
/// </summary>
public class MaterialFx : MonoBehaviour
{
	public AnimationClip clip;
	
	public string[] propertyNames;	// 作为 MaterialFx 使用
}
