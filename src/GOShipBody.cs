/*
 * Drives the ship body's fire through an Animator fetched from bodyFire in OnAwake, so bodyFire
 * must carry one. GOShip calls AniStatic, AniNormal, AniTap and AniHighSpeed to play the matching
 * states. Tap and High restart from time 0, and a tap also emits three fire particles.
 */
using UnityEngine;
using BrideRia;

public class GOShipBody : BrideRia.MonoBehaviour {

    public GameObject bodyRocket;
    public GameObject bodyFire;
    public ParticleSystem fireParticle;

    private Animator _fireAnimator;

    // Use this for initialization
    public override void OnAwake() {
        base.OnAwake();
        _fireAnimator = bodyFire.GetComponent<Animator>();
    }

    public void AniStatic()
    {
        _fireAnimator.Play("Static");
    }

    public void AniNormal()
    {
        _fireAnimator.Play("Normal");
    }
    
    public void AniTap()
    {
        // The burst is emitted at once, independent of the particle system's own emission rate.
        fireParticle.Emit(3);
        _fireAnimator.Play("Tap", -1, 0);
    }

    public void AniHighSpeed()
    {
        _fireAnimator.Play("High", -1, 0);
    }
}
