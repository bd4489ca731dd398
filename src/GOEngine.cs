/*
 * Drives one ship engine's animator states for install, upgrades, taps and running. It reports
 * install and start events back to its owning GOShip using the id that GOShip assigns in its
 * OnStart. The fire object starts hidden.
 */
using UnityEngine;
using BrideRia;
using DG.Tweening;

public class GOEngine : BrideRia.MonoBehaviour {

    public GOShip ship;
    public GameObject fires;
    public int id;

    public override void OnAwake()
    {
        base.OnAwake();
        if (fires)
        {
            fires.SetActive(false);
        }
    }

    public void AniInstall()
    {
        // Layer -1 with normalized time 0 restarts the state from its beginning, even if it is
        // already playing.
        this.animator.Play("BeforeInstall", -1, 0);
    }

    public void AniSmallUpgrade()
    {
        this.animator.Play("SmallUpgrade", -1, 0);
    }

    public void AniBigUpgrade()
    {
        this.animator.Play("BigUpgrade", -1, 0);
    }

    public void AniTap()
    {
        // GOShip writes the "speed" parameter (1 normal, 2 high), so a tap animates only at normal
        // speed.
        if (animator.GetInteger("speed") == 1)/// 速度为 1 的话播放动画
            animator.Play("Tap", -1, 0);
    }

    public void AnimationRunning()
    {
        this.animator.Play("Running", -1, 0);
    }

    public void AnimationHighSpeed()
    {
        this.animator.Play("HighSpeed", -1);
    }

    public void OnInstallComplete()
    {
        Debug.LogFormat("{0} OnInstallComplete", Time.time);
        // The call needs ship and id, which GOShip sets before any engine lookup.
        ship.AniEngineInstallComplete(id);
    }

    public void OnEngineStart()
    {
        ship.AniEngineStart(id);
    }

    // Debug 调试

    public void OnDebugInstallAnimationFinished()
    {
        Debug.LogFormat("{0} OnDebugInstallAnimationFinished", Time.time);
    }
}
