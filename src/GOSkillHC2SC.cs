/*
 * Skill that pays a lump of SC when its cast finishes. Beginning only posts the notification that
 * GOSkillEffect uses for its effect, and Pause and Resume do nothing, so the timer keeps running.
 */
using UnityEngine;
using BrideRia;

public class GOSkillHC2SC : GOSkill
{
    public const string Notify_GOSkillHC2SCBegin = "Notify_GOSkillHC2SCBegin";

    public override string Desc
    {
        get
        {
            return string.Format(base.Desc,
                Util.FormatMoney(Money));
        }
    }

    double Money
    {
        get
        {
            // 以一小时计算
            double baseMoney = mdSkill.model.baseValue * 3600;
            double ret = Escape.Game.ship.CalcMoneyWithoutSkill(baseMoney);
            return ret;
        }
    }

    public override void BeginSkill()
    {
        base.BeginSkill();
        NotificationCenter.PostEvent(Notify_GOSkillHC2SCBegin, this);
    }

    public override void FinishSkill()
    {
        base.FinishSkill();
        // The payout uses the same Money property as the description.
        Escape.Game.player.AddCurrency(Player.Currency.SC, Money, LogSource.DEBUG);
    }

    public override void PauseSkill()
    {
    }

    public override void ResumeSkill()
    {
    }
}
