/*
 * Fills the achievement dialog on start with one cell per achievement, in the achievement system's
 * collection order, binding each cell before placing it under the content transform.
 */
using Escape;
using Game = Escape.Game;
using BrideRia;
using UnityEngine;

public class DlgAchievement : BrideRia.Dialog
{
    public GameObject prefabCell;
    public Transform transContent;

    public override void OnStart()
    {
        base.OnStart();
        InitAchievement();
    }

    void InitAchievement()
    {
        foreach (var achievement in Game.achievementSys.achievements)
        {
            CreateCellByAchievement(achievement);
        }
    }

    void CreateCellByAchievement(MDAchievement achievement)
    {
        GameObject goCell = GameObject.Instantiate(prefabCell);
        AchievementCell achievementCell = goCell.GetComponent<AchievementCell>();
        achievementCell.BindData(achievement);
        goCell.transform.SetParent(transContent);
        RectTransform rtCell = goCell.GetComponent<RectTransform>();
        // SetParent keeps the world transform by default, so the local scale is reset to one to
        // undo scaling picked up from the canvas.
        rtCell.localScale = Vector3.one;
    }

}
