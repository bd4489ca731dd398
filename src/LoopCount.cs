/*
 * Holds a count set in the inspector on a state machine behaviour, defaulting to one.
 */
using UnityEngine;

public class LoopCount : StateMachineBehaviour
{
	public int count = 1;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
