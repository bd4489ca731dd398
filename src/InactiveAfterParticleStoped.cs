/*
 * Deactivates its GameObject as soon as the attached ParticleSystem reports it has stopped,
 * checked every frame in Update.
 */
using BrideRia;
using UnityEngine;

/// <summary>
/// 粒子消失后，使其隐藏
/// </summary>

[RequireComponent(typeof(ParticleSystem))]
public class InactiveAfterParticleStoped : BrideRia.MonoBehaviour {
	
	private ParticleSystem _ps;
	
	override public void OnStart() {
		base.OnStart();
		
		_ps = GetComponent<ParticleSystem>();
	}
	
	public void Update() {
		if (_ps.isStopped) {
			gameObject.SetActive(false);
		}
	}
}
