/*
 * Callback signature taking the Vector3 position of a disappearing entry.
 */
using UnityEngine;

public delegate void OnEntryDisappear(Vector3 pos);
