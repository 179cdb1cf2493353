/*
 * Holds one public duration value, defaulting to 1.0, editable in the Inspector.
 */
using UnityEngine;

public class FxDuration: MonoBehaviour
{
    public float duration= 1.0f;
}
