/*
 * Holds a time multiplier that starts at 1, as a plain object.
 */
using UnityEngine;

public class DebugSystem
{
	public float timeMultiplier = 1f;
}
