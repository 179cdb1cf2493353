using UnityEngine;
using AssetUtility;

/// <summary>
/// MonoBehaviour with no behaviour.
/// </summary>
public class ResLoadMonitor : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}

public class FFTest
{
}
