/*
 * Destroys its own GameObject destroyAfter seconds (default 2) after Start.
 */
using UnityEngine;
using BrideRia;

public class AutoDestroy : BrideRia.MonoBehaviour {

	public float destroyAfter = 2;

	public override void OnStart(){
		Destroy(gameObject, destroyAfter);
	}
}
