/*
 * Adds nothing to WPath; it serves as its own component type.
 */
using UnityEngine;
using WDE;

public class CGPath:WPath {
}
