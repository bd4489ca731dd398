/*
 * Destroys its own GameObject once its particle system stops. When none is assigned, it uses the
 * particle system on the same object.
 */
using UnityEngine;
using BrideRia;

public class ParticleTap : BrideRia.MonoBehaviour
{
	public ParticleSystem ps;

	public override void OnStart()
	{
		base.OnStart();
		if (this.ps == null)
		{
			this.ps = base.GetComponent<ParticleSystem>();
		}
	}

	public void Update()
	{
		if (this.ps != null && this.ps.isStopped)
		{
			base.DestroyGameObject();
		}
	}
}
