/*
 * Shows one alien in the market by wrapping its static data in a fresh MDAlien and reusing
 * UIAlienCell for the icon and star, alongside the alien's name.
 */
using Escape;
using UnityEngine.UI;

public class UIAlienMarketSingleCell : BrideRia.MonoBehaviour
{
    private SDAlien alien;

    public UIAlienCell alienCell;
    public Text textName;
    public Text textPrice;

    public override void OnStart()
    {
        base.OnStart();
    }

    public void BindData(SDAlien alien)
    {
        this.alien = alien;
        this.alienCell.BindData(new MDAlien(alien.id, false));
        this.textName.text = alien.Name;
    }

    public void OnBtnBuy()
    { 
    }
}
