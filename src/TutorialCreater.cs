/*
 * Drives the step-by-step tutorial using two player counters. tutStep is the step being worked on,
 * and tutTipsStep is the next step whose tip is still to be shown. Each frame in the play scene,
 * Update first completes any step whose tip was shown but whose dialog has gone, then shows the
 * tip of the first step whose game condition holds. A cooldown after most completions blocks new
 * triggers. The class also places and removes arrow and finger markers under UI elements, at most
 * one of each per parent.
 */
using UnityEngine;
using System.Collections.Generic;
using BrideRia;
using UnityEngine.SceneManagement;

public class TutorialCreater : BrideRia.MonoBehaviour
{
    const string NAME_TUTARROW = "TutArrow";
    const string NAME_TUTFINGER = "TutFinger";

    public GameObject prefabDlgTutorial;
    public GameObject prefabTutArrow;
    public GameObject prefabTutFinger;
    public GameObject prefabTutTapBlackHole;
    public GameObject prefabTutTapAsteroid;

    List<Transform> _arrowParents = new List<Transform>();
    List<Transform> _fingerParents = new List<Transform>();
    /// <summary>
    /// Seconds left before TriggerTutStep may report true again; Update counts this down.
    /// </summary>
    float _interval = 0f;

    public override void OnStart()
    {
        base.OnStart();
    }

    public void Update()
    {
        if(_interval > 0f)
        {
            _interval -= Time.deltaTime;
        }

        // Stops once the tutorial is finished or when outside the play scene; the cooldown has
        // already been counted down by this point.
        if (Escape.Game.player.tutStep >= (int)TutStep.TUT_COMPLETE || 
            !SceneManager.GetActiveScene().name.Equals(typeof(PlayScene).Name))
        {
            return;
        }

        // This case means a tip has been shown (tutTipsStep is one past tutStep) but the step is
        // not complete. CompleteTutStep advances only if tutStep equals the step's enum value.
        if(Escape.Game.player.tutStep == 1 && Escape.Game.player.tutTipsStep == 2
            && Escape.Game.ship.status == Ship.State.Straight)
        {
            
            CompleteTutStep(TutStep.TUT_LAUNCH);
            return;
        }

        if (Escape.Game.player.tutStep == 5 && Escape.Game.player.tutTipsStep == 6
            && TutTapStone.Instance == null)
        {
            CompleteTutStep(TutStep.TUT_FIRST_ASTEROID);
            return;
        }

        if (Escape.Game.player.tutStep == 6 && Escape.Game.player.tutTipsStep == 7
            && TutTapBlackhole.Instance == null)
        {
            CompleteTutStep(TutStep.TUT_FIRST_BLACKHOLE);
            return;
        }

        // Scans steps in enum order and shows at most one tip per frame: the first one whose
        // trigger holds.
        for (int i = 1; i < (int)TutStep.TUT_COMPLETE; i++)
        {
            if (TriggerTutTipsStep((TutStep)i))
            {
                ShowTutTipsByStep((TutStep)i);
                break;
            }
        }
    }

    void ShowTutTipsByStep(TutStep step)
    {
        // tutTipsStep is advanced before the dialog appears, so TriggerTutTipsStep stops matching
        // and the same tip does not reopen on the next frame.
        CompleteTutTipsStep(step);
        if(step == TutStep.TUT_FIRST_ASTEROID)
        {
            UI.ShowDialog(prefabTutTapAsteroid);
        }
        else if(step == TutStep.TUT_FIRST_BLACKHOLE)
        {
            UI.ShowDialog(prefabTutTapBlackHole);
        }
        else
        {
            // The localization key is the enum member name, so TUT_TAPTAP looks up "TUT_TAPTAP".
            ShowTutTips(L10N.T(System.Enum.GetName(typeof(TutStep), step)), step);
        }
        
    }

    void ShowTutTips(string tips, TutStep step)
    {
        
        // Step is static and is assigned before the dialog is created.
        DlgTutorial.Step = step;
        Dialog dlg = UI.ShowDialog(prefabDlgTutorial);
        DlgTutorial dlg_tut = dlg.GetComponent<DlgTutorial>();
        dlg_tut.SetTips(tips);
    }

    public void AddArrow(Transform parent, TutArrowDirection direction)
    {
        // Only one arrow is allowed per parent; a second call for the same parent does nothing
        // until RemoveArrow runs.
        if (_arrowParents.Contains(parent))
        {
            return;
        }
        GameObject goArrow = Instantiate(prefabTutArrow) as GameObject;
        goArrow.name = NAME_TUTARROW;
        goArrow.SetActive(true);

        goArrow.transform.SetParent(parent);
        RectTransform rtArrow = goArrow.GetComponent<RectTransform>();
        // Anchor and pivot sit on opposite sides. For Up, the anchor (0.5, 0) is the parent's
        // bottom centre and the pivot (0.5, 1) is the arrow's top, so with zero offset the arrow
        // hangs just below the parent. Left and Right place it beside the parent in the same way.
        rtArrow.anchorMin = AnchorsByDirection(direction);
        rtArrow.anchorMax = AnchorsByDirection(direction);
        rtArrow.pivot = PivotByDirection(direction);
        rtArrow.anchoredPosition = Vector2.zero;
        rtArrow.localScale = Vector3.one;

        TutArrow tutArrow = goArrow.GetComponent<TutArrow>();
        tutArrow.SetArrowDirection(direction);

        _arrowParents.Add(parent);
    }

    public void RemoveArrow(Transform parent)
    {
        if (_arrowParents.Contains(parent))
        {
            _arrowParents.Remove(parent);
            // The arrow is found again by the fixed child name given to it on creation.
            var goArrow = parent.Find(NAME_TUTARROW).gameObject;
            if(goArrow != null)
            {
                Destroy(goArrow);
            }
        }
    }

    public void AddFinger(Transform parent, Vector2 anchorMin, Vector2 anchorMax)
    {
        // Fingers follow the same one-per-parent rule as arrows. The caller supplies the anchors,
        // and the pivot is left as the prefab sets it.
        if (_fingerParents.Contains(parent))
        {
            return;
        }

        GameObject goFinger = Instantiate(prefabTutFinger) as GameObject;
        goFinger.name = NAME_TUTFINGER;
        goFinger.SetActive(true);

        goFinger.transform.SetParent(parent);
        RectTransform rtFinger = goFinger.GetComponent<RectTransform>();
        rtFinger.anchorMin = anchorMin;
        rtFinger.anchorMax = anchorMax;
        rtFinger.anchoredPosition = Vector2.zero;
        rtFinger.localScale = Vector3.one;

        _fingerParents.Add(parent);
    }

    public void RemoveFinger(Transform parent)
    {
        if (_fingerParents.Contains(parent))
        {
            _fingerParents.Remove(parent);
            var goFinger = parent.Find(NAME_TUTFINGER).gameObject;
            if (goFinger != null)
            {
                Destroy(goFinger);
            }
        }
    }

    private Vector2 PivotByDirection(TutArrowDirection dir)
    {
        Vector2 pivot;
        switch (dir)
        {
            case TutArrowDirection.Up:
                pivot = new Vector2(0.5f, 1f);
                break;
            case TutArrowDirection.Down:
                pivot = new Vector2(0.5f, 0f);
                break;
            case TutArrowDirection.Left:
                pivot = new Vector2(0f, 0.5f);
                break;
            case TutArrowDirection.Right:
                pivot = new Vector2(1f, 0.5f);
                break;
            default:
                pivot = new Vector2(0.5f, 0.5f);
                break;
        }
        return pivot;
    }

    private Vector2 AnchorsByDirection(TutArrowDirection dir)
    {
        Vector2 anchor;
        switch (dir)
        {
            case TutArrowDirection.Up:
                anchor = new Vector2(0.5f, 0f);
                break;
            case TutArrowDirection.Down:
                anchor = new Vector2(0.5f, 1f);
                break;
            case TutArrowDirection.Left:
                anchor = new Vector2(1f, 0.5f);
                break;
            case TutArrowDirection.Right:
                anchor = new Vector2(0f, 0.5f);
                break;
            default:
                // Unlisted directions anchor at the parent's top centre while PivotByDirection
                // centres the pivot, so the arrow sits centred on the top edge.
                anchor = new Vector2(0.5f, 1f);
                break;
        }
        return anchor;
    }

    public bool TriggerTutStep(TutStep step)
    {
        // While the cooldown runs no step triggers, which also holds back tips and the prestige
        // completion.
        if(_interval > 0f)
        {
            return false;
        }
        switch (step)
        {
            case TutStep.TUT_LAUNCH:
                // Each case requires tutStep to equal this step plus a game condition, and most
                // also require the ship to be in its Straight state.
                return Escape.Game.player.tutStep == (int)step && !string.IsNullOrEmpty(Escape.Game.player.Name);
            case TutStep.TUT_TAPTAP:
                return Escape.Game.player.tutStep == (int)step && Escape.Game.ship.status == Ship.State.Straight;
            case TutStep.TUT_FIRST_UPGRADE:
                return Escape.Game.player.tutStep == (int)step
                    && Escape.Game.goSkillRunner.SkillTap().mdSkill.CanUpgrade()
                    && Escape.Game.ship.status == Ship.State.Straight;
            case TutStep.TUT_FIRST_ENGINE:
                return Escape.Game.player.tutStep == (int)step
                    && Escape.Game.ship.HaveCanUnlockEngine()
                    && Escape.Game.ship.status == Ship.State.Straight;
            case TutStep.TUT_FIRST_ASTEROID:
                return Escape.Game.player.tutStep == (int)step && GOSpaceObjectFlyNumber.TriggerTut
                    && Escape.Game.ship.status == Ship.State.Straight;
            case TutStep.TUT_FIRST_BLACKHOLE:
                return Escape.Game.player.tutStep == (int)step && GOSpaceObjectBlackHole.TriggerTut
                    && Escape.Game.ship.status == Ship.State.Straight;
            case TutStep.TUT_FIRST_BUILDING:
                return Escape.Game.player.tutStep == (int)step
                    && Escape.Game.buildingSys.HaveCanUnlockBuilding()
                    && Escape.Game.ship.status == Ship.State.Straight;
            case TutStep.TUT_FIRST_RESEARCH:
                return Escape.Game.player.tutStep == (int)step
                    && Escape.Game.researchSys.HaveCanUpgradeResearch()
                    && Escape.Game.ship.status == Ship.State.Straight;
            case TutStep.TUT_FIRST_PRESTIGE:
                return Escape.Game.player.tutStep == (int)step
                    && Escape.Game.ship.CanPrestige()
                    && Escape.Game.ship.status == Ship.State.Straight;
            default:
                return false;
        }
    }

    public void CompleteTutStep(TutStep step)
    {
        if(Escape.Game.player.tutStep != (int)step)
        {
            return;
        }
        // Prestige advances only if its trigger still holds at this moment, including the cooldown
        // having ended. Every other step advances unconditionally.
        if(step == TutStep.TUT_FIRST_PRESTIGE)
        {
            if (TriggerTutStep(step))
            {
                Escape.Game.player.tutStep = (int)step + 1;
            }
        }
        else
        {
            Escape.Game.player.tutStep = (int)step + 1;
        }
        // Every completion except launch starts a three-second cooldown before the next tip.
        if(step != TutStep.TUT_LAUNCH)
        {
            _interval = 3f;
        }
    }

    public bool TriggerTutTipsStep(TutStep step)
    {
        // True only while this step's tip has not been shown yet.
        return TriggerTutStep(step) && Escape.Game.player.tutTipsStep == (int)step;
    }

    public void CompleteTutTipsStep(TutStep step)
    {
        if(Escape.Game.player.tutTipsStep != (int)step)
        {
            return;
        }
        // The guard above makes repeated calls for the same step advance the counter only once.
        Escape.Game.player.tutTipsStep++;
    }

    public void SetupLaunchInterval()
    {
        if (Escape.Game.player.tutStep != (int)TutStep.TUT_LAUNCH)
        {
            return;
        }
        // Gives the launch step a 0.7-second pause, and only while launch is the current step.
        _interval = 0.7f;
    }

}
