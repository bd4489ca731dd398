/*
 * A singleton for the launch sequence: it plays launch states by their enum name and forwards two
 * animation callbacks. The background start-out callback posts a notification, which GOBackground
 * answers with its launch animation. The completion callback tells the game ship the launch is
 * done and completes the launch tutorial step.
 */
using UnityEngine;
using BrideRia;

public class GOShipLaunch : MonoSingleton<GOShipLaunch>
{
    public const string Notify_ShipLaunchBGStartOut = "Notify_ShipLaunchBGStartOut";

    public override void OnStart()
    {
        base.OnStart();
    }

    public void AniLaunch(AniShipLaunchState state)
    {
        this.animator.Play(System.Enum.GetName(typeof(AniShipLaunchState), state));
    }

    public void OnEventAniBGStartOut()
    {
        NotificationCenter.PostEvent(Notify_ShipLaunchBGStartOut,this);
    }

    public void OnAniAfterLaunchComplete()
    {
        // 通知逻辑 完成发射流程

        Escape.Game.ship.LaunchComplete();
        // The tutorial step is completed only after the ship logic has been told the launch is
        // complete.
        Escape.Game.tutCreater.CompleteTutStep(TutStep.TUT_LAUNCH);
    }
}
