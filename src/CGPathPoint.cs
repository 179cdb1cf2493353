/*
 * Adds nothing to WPathPoint; it serves as its own component type.
 */
using UnityEngine;
using WDE;

public class CGPathPoint : WPathPoint {
}
