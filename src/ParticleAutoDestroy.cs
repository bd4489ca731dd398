/*
 * Destroys its object once the particle system has run its duration plus the longest start
 * lifetime; for example, 2 s plus 1.5 s gives 3.5 s. Without a ParticleSystem it waits 1 s, and a
 * duration of 0 leaves the object alone.
 */
using UnityEngine;
using BrideRia;

[RequireComponent (typeof(ParticleSystem))]
public class ParticleAutoDestroy : BrideRia.MonoBehaviour
{
	private ParticleSystem ps;

	public override void OnStart ()
	{
		base.OnStart ();

		ps = GetComponent<ParticleSystem> ();
		
		if (ps == null) {
			Invoke ("AutoDestroy", 1);
		} else {
			if (ps.main.duration > 0) {
				Invoke ("AutoDestroy", ps.main.duration + ps.main.startLifetime.constantMax);
				Debug.LogFormat ("--------------- {0}", ps.main.startLifetime.constantMax);
			}
		}
	}

	void AutoDestroy () {
		DestroyGameObject();
	}
}
