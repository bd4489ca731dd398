/*
 * Runs the planet exploration result panel. The explore-begin notification starts the Begin state
 * and fills in the habitable or uninhabitable visuals from the target planet's live value. Later
 * animation callbacks reveal the loot and post progress notifications. Update lets the canvas
 * group block raycasts only once every loot entry has been shown, a count that the loot cards'
 * clicks raise. Continue plays the finish state that matches the liveable flag and resets the
 * loot.
 */
using UnityEngine;
using BrideRia;

public class GOExplorePlanet : BrideRia.MonoBehaviour {

    public const string Notify_ExploreAniBeforeResultFinish = "Notify_ExploreAniBeforeResultFinish";
    public const string Notify_ExplorePlanetFinish = "Notify_ExplorePlanetFinish";
    public GameObject goLiveable;
    public UnityEngine.UI.Image imgLiveEnable;
    public Sprite sprNoLife;
    public Sprite sprLife;
    public UnityEngine.UI.Text textLiveEnable;
    public CanvasGroup canvasGroup;
    public GOPlanetLoot goPlanetLoot;


    public override void OnAwake()
    {
        base.OnAwake();
        NotificationCenter.AddEventListener(UIPlanetInfo.Notify_ExplorePlanetBegin, this, OnNotifyExplorePlanetBegin);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveEventListener(UIPlanetInfo.Notify_ExplorePlanetBegin, this);
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    public void Update()
    {
        // The flag is written only on a change. For example, with 2 of 3 entries shown it stays
        // false, and the third click turns it true on the next frame.
        if (!canvasGroup.blocksRaycasts  /// 不能阻挡的时候
            && GOPlanetLoot.HaveShowInfoCount == GOPlanetLoot.AllLootDatas.Count) /// 能查看的信息 == 全部的信息
        {
            canvasGroup.blocksRaycasts = true;
        }
        else if (canvasGroup.blocksRaycasts
            && GOPlanetLoot.HaveShowInfoCount != GOPlanetLoot.AllLootDatas.Count)
        {
            canvasGroup.blocksRaycasts = false;
        }
    }


    public void OnBtnContinue()
    {
        // The "liveable" flag set in OnNotifyExplorePlanetBegin picks which finish state plays.
        // Both state names come from the ExploreAniState enum names.
        if (animator.GetBool("liveable"))
        {
            animator.Play(System.Enum.GetName(typeof(ExploreAniState), ExploreAniState.FinishLiveable));
        }
        else
        {
            animator.Play(System.Enum.GetName(typeof(ExploreAniState), ExploreAniState.FinishUnliveable));
        }

        goPlanetLoot.ResetLootState();

        Debug.Log("=++++++++++++++++  GOExplorePlanet.OnBtnContinue");
    }

    public void OnNotifyExplorePlanetBegin(object obj)
    {
        // Endless targets skip the exploration panel entirely.
        if (Escape.Game.ship.currentTarget.IsEndless)
        {
            return;
        }

        animator.Play(System.Enum.GetName(typeof(ExploreAniState), ExploreAniState.Begin));
        SDPlanet p = Escape.Game.planetDataManager.GetPlanetByTarget(Escape.Game.ship.currentTarget);
        // A live value of 0 counts as uninhabitable and any positive value as liveable. The same
        // test drives the animator flag and the liveable object.
        animator.SetBool("liveable", p.live > 0);

        goLiveable.SetActive(p.live > 0);
        if (p.live == 0)
        {
            imgLiveEnable.sprite = sprNoLife;
            textLiveEnable.text = L10N.T("TEXT_PLANET_UNINHABITABLE");
        }
        else
        {
            imgLiveEnable.sprite = sprLife;
            textLiveEnable.text = L10N.T("TEXT_PLANET_INHABITABLE");
        }
    }

    public void OnEvnetAniBeforeResultFinish()
    {
        // Once the pre-result animation ends, the loot cards are revealed before listeners are
        // told.
        goPlanetLoot.AniDisplayAllLoot();
        NotificationCenter.PostEvent(Notify_ExploreAniBeforeResultFinish, this);
    }

    public void OnEventAniFinishFinish()
    {
        NotificationCenter.PostEvent(Notify_ExplorePlanetFinish, this);
    }
}
