/*
 * A black hole that, when tapped, stops its falling movement, slides to (0, 3.3) and begins the
 * SK_BLACKHOLE skill, then is destroyed after that skill's Duration. It removes itself at start if
 * the skill runner has no such skill. When the ship starts entering a planet, it finishes the
 * skill and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class GOSpaceObjectBlackHole : GOSpaceObject
{
    public static bool TriggerTut = false;    // 本次游戏是否已经弹出教学黑洞

    private const string Key_SkillBlackHole = "SK_BLACKHOLE";
    private GOSkill goSkill;

    public override void OnAwake()
    {
        base.OnAwake();
        NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniEnterStart, this, OnNotifyPlanetAniEnterStart);
    }

    void OnDestroy()
    {
        TriggerTut = false;
        NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniEnterStart, this);
    }

    public override void OnStart()
    {
        base.OnStart();
        goSkill = Escape.Game.goSkillRunner.GetSkillByKey(Key_SkillBlackHole);
        if (goSkill == null)
        {
            Destroy(gameObject);
            return;
        }
        removeDelay = goSkill.Duration;
        Animator anim = body.GetComponent<Animator>();
        if (anim)
        {
            anim.Play("GOSpaceObject_BlackHoleNormal");
        }
    }

    public void Update()
    {
        //教学BlackHole指引
        if (!TriggerTut)
        {
            if (transform.localPosition.y < 4 )
            {
                // Set once a black hole drops below local y 4. OnDestroy clears it again for the
                // next black hole.
                TriggerTut = true;
                
            }
        }

    }

    public override void OnTap()
    {
        GOSpaceObjectMoveTopDown moveTopDown = gameObject.GetComponent<GOSpaceObjectMoveTopDown>();
        if (moveTopDown != null)
            moveTopDown.enabled = false;

        Vector3 targetPos = new Vector3(0, 3.3f, transform.localPosition.z);

        transform.DOLocalMove(targetPos, 0.5f).OnComplete(() =>
        {
        });

        // base.OnTap schedules destruction after removeDelay, which OnStart set to the skill's
        // Duration.
        base.OnTap();
        goSkill.BeginSkill();

        //统计
        Escape.Game.statistic.TapBlackHole();
    }

    public void OnNotifyPlanetAniEnterStart(object obj)
    {
        goSkill.FinishSkill();
        DestroyGameObject();
    }
}
