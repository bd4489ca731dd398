/*
 * One loot card in the exploration result. BindLootData fills the icon, count text and stars
 * according to the loot type. A click plays the reveal animation and raises GOPlanetLoot's shared
 * shown counter once per card; GOExplorePlanet compares that counter with the loot total.
 * ResetState clears the per-card flag and returns the card to "Normal".
 */
using UnityEngine;
using BrideRia;

public class GOLootInfo : BrideRia.MonoBehaviour {

    public GameObject goStars;
    public GameObject goStar1;
    public GameObject goStar2;
    public GameObject goStar3;
    public UnityEngine.UI.Image imgIcon;
    public UnityEngine.UI.Text textCount;

    public Sprite sprSC;
    public Sprite sprHCOne;
    public Sprite sprHCMore;

    /// <summary>
    /// True once this card has been counted in HaveShowInfoCount since the last ResetState.
    /// </summary>
    bool _shown;
    

    public void AniShowLoot()
    {
        animator.Play("ShowInfo");
    }

    public void ResetState()
    {
        _shown = false;
        animator.Play("Normal");
    }

    public void BindLootData(LootData data)
    {
        if(data.type == LootType.HC)
        {
            goStars.SetActive(false);
            // HC with a count above 1 uses the plural icon; a count of exactly 1 uses the single
            // one.
            imgIcon.sprite = data.count > 1 ? sprHCMore : sprHCOne;
            textCount.text = "+" + Util.FormatMoney(data.count);
        }
        else if(data.type == LootType.SC)
        {
            goStars.SetActive(false);
            imgIcon.sprite = sprSC;
            textCount.text = "+" + Util.FormatMoney(data.count);
        }
        else if(data.type == LootType.Alien)
        {
            // paraId selects the alien record. Its star value turns on that many star objects,
            // capped at three; for example, star 2 shows goStar1 and goStar2.
            SDAlien sdAlien = Escape.Game.alienDataManager.GetObjectByID(data.paraId);
            goStars.SetActive(true);
            goStar1.SetActive(sdAlien.star > 0);
            goStar2.SetActive(sdAlien.star > 1);
            goStar3.SetActive(sdAlien.star > 2);

            imgIcon.sprite = sdAlien.SprIcon;
            // Alien counts are printed as plain integers rather than through FormatMoney.
            textCount.text = "+" + data.count.ToString();
        }
    }

    public void OnBtnClick()
    {
        AniShowLoot();
        // A card counts once, however often it is clicked, until ResetState hides it again.
        if (!_shown)
            ++GOPlanetLoot.HaveShowInfoCount;
        _shown = true;
    }
}
