/*
 * A UIWidget whose model object is its own game object and whose layer is reported as not
 * changeable.
 */
using UnityEngine;

/// <summary>
/// 分离层
/// </summary>

public class UISepLayer : UIWidget
{
	public override GameObject modelGameObject
	{
		get 
		{
			return gameObject;
		}
	}

	public override bool IsLayerChanglable
	{
		get
		{
			return false;
		}
	}
}
