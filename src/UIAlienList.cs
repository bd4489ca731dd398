/*
 * Alien collection panel. On start it builds one cell per alien from the alien system and shows a
 * "no aliens" text when there are none. Later finds arrive by notification and either add a new
 * cell or rebind an existing one. Cells are kept ordered by alien id, both in allCells and in the
 * transform hierarchy. Each frame the panel marks the market button when the market has
 * auto-refreshed, and its buttons open the help, all-aliens and buy dialogs.
 */
using Escape;
using Game = Escape.Game;
using BrideRia;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAlienList : BrideRia.MonoBehaviour
{
    public Text textNoAliens;
    public GameObject prefabInfoTips;
    public GameObject prefabDlgAllAliens;
    public GameObject prefabDlgBuyAliens;
    public GameObject prefabAlienCell;
    public RectTransform transContent;
    public Transform transMarketButton;

    List<UIAlienCell> allCells = new List<UIAlienCell>();

    public override void OnAwake()
    {
        base.OnAwake();

        NotificationCenter.AddEventListener(Global.Notify_FindNewAlien, this, OnNotifyFindNewAlien);
    }

    public override void OnStart()
    {
        base.OnStart();
        InitList();

        textNoAliens.gameObject.SetActive(allCells.Count == 0);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveEventListener(Global.Notify_FindNewAlien, this);
    }

    private void InitList()
    { 
        List<MDAlien> alienList = new List<MDAlien>(Game.alienSys.dictAliens.Values);
        foreach (MDAlien alien in alienList)
        {
            AddCellByAlien(alien);
        }
    }

    public void Update()
    {
        UpdatePrompt();
    }

    void UpdatePrompt()
    {
        if (Game.alienMarketSys.HaveAutoRefreshed())
        {
            Game.promptManager.AddNewOnCell(transMarketButton);
        }
        else
        {
            Game.promptManager.RemovePrompt(transMarketButton);
        }
    }

    void AddCellByAlien(MDAlien alien)
    {
        // An alien that is already shown is rebound in place, so a repeat find refreshes its count
        // instead of adding a duplicate cell.
        UIAlienCell cell = allCells.Find(c => c.AlienID == alien.model.id);
        if (cell != null)
        {
            cell.BindData(alien);
            return;
        }
        GameObject goCell = GameObject.Instantiate(prefabAlienCell) as GameObject;
        UIAlienCell uiCell = goCell.GetComponent<UIAlienCell>();
        uiCell.BindData(alien);
        goCell.transform.SetParent(transContent);
        RectTransform rtCell = goCell.GetComponent<RectTransform>();
        rtCell.localScale = Vector3.one;

        //Insert ui cell
        int insertIndex = allCells.FindLastIndex(c => c.AlienID < alien.model.id);
        // Inserts after the last cell with a smaller id. With ids 2, 5 and 9 and a new 7, the last
        // smaller id is 5 at index 1, so 7 goes to index 2. With no smaller id, -1 plus one puts
        // the cell at the front.
        insertIndex++;
        allCells.Insert(insertIndex, uiCell);
        // The sibling index mirrors the list position so the on-screen order follows allCells.
        rtCell.SetSiblingIndex(insertIndex);
    }

    public void OnNotifyFindNewAlien(object obj)
    {
        MDAlien alien = obj as MDAlien;
        AddCellByAlien(alien);

        // Rechecked after each find so the empty text hides once the first alien arrives.
        textNoAliens.gameObject.SetActive(allCells.Count == 0);
    }

    public void OnBtnInfo()
    {
        var tips = UI.ShowDialog(prefabInfoTips) as DlgSpaceObjTips;
        // strTips is assigned on the dialog returned by ShowDialog, after it has been created.
        tips.strTips = L10N.T("TEXT_ALIEN_HELP");
    }

    public void OnBtnAllAliens()
    {
        UI.ShowDialog(prefabDlgAllAliens);
    }

    public void OnBtnBuyAliens()
    {
        UI.ShowDialog(prefabDlgBuyAliens);
    }
}
