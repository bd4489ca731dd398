/*
 * One tile in the alien collection. BindData stores the alien and redraws the tile. Aliens the
 * player holds show their icon, count and star badge, unheld ones show a shadow sprite, and the
 * debug show-all switch turns shadows off. Every frame the tile adds or removes a "new" marker.
 * Tapping a visible alien opens its info dialog and clears its new flag.
 */
using BrideRia;
using Escape;
using Game = Escape.Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAlienCell : BrideRia.MonoBehaviour
{
    private MDAlien mdAlien;

    public GameObject prefabDlgAlienInfo;
    public Image imgIcon;
    public Image imgStar;
    public Text textCount;
    public Text debugTextID;
    public bool withShadow = true;
    public List<Sprite> sprStars = new List<Sprite>();

    public int AlienID
    {
        get
        {
            // Zero until BindData has run.
            if (mdAlien == null)
                return 0;
            return mdAlien.model.id;
        }
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    public void BindData(MDAlien alien)
    {
        if (DebugAlien.ShowAllAliens)
        {
            // This only ever switches shadows off; a later bind does not turn them back on.
            withShadow = false;
        }

        mdAlien = alien;
        debugTextID.text = AlienID.ToString();
        RefreshUI();
    }

    public void Update()
    {
        UpdatePrompt();
    }

    void UpdatePrompt()
    {
        if (mdAlien.IsNew)
        {
            Game.promptManager.AddNewOnCell(transform);
        }
        else
        {
            Game.promptManager.RemovePrompt(transform);
        }
    }

    void RefreshUI()
    {
        // The star rating indexes sprStars from zero, so a one-star alien uses the first sprite,
        // and ratings must stay within the list's size.
        imgStar.sprite = sprStars[mdAlien.model.star - 1];
        imgStar.SetNativeSize();
        if(withShadow)
        {
            if (mdAlien.Count > 0)
            {
                imgIcon.sprite = mdAlien.model.SprIcon;
                textCount.text = "x" + mdAlien.Count.ToString();
                imgStar.enabled = true;
            }
            else
            {
                imgIcon.sprite = mdAlien.model.SprShadow;
                textCount.text = string.Empty;
                imgStar.enabled = false;
            }
        }
        else
        {
            imgIcon.sprite = mdAlien.model.SprIcon;
            textCount.text = string.Empty;
            imgStar.enabled = true;
        }

    }

    public void OnBtnClick()
    {
        // A shadowed alien with a count of zero cannot be opened.
        if (!withShadow || mdAlien.Count > 0)
        {
            // The alien reaches the dialog through a static field set before the dialog is
            // created.
            DlgAlienInfo.alien = mdAlien;
            UI.ShowDialog(prefabDlgAlienInfo);
            if (mdAlien.IsNew)
            {
                mdAlien.MarkNotNew();
            }
        }
    }
}
