/*
 * Shows one item's icon, name, descriptions, amount and up to three stars from the static
 * parameter, which callers set before showing the dialog. When none is set, the inspector's test
 * parameter fills in. A caller may also set actionClosed to run when the dialog closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BrideRia;

public class DlgLootInfo : Dialog
{
    public Action actionClosed;

    [Serializable]
    public class Parameter
    {
        public Sprite sprIcon;
        public string name;
        public string desc;
        public string funcDesc;
        public string amount;
        public int star = 1;

        public Parameter(){}
        public Parameter( Sprite spr, string name, string desc, string funcDesc, string amount, int star = 1 )
        {
            this.sprIcon = spr;
            this.name = name;
            this.desc = desc;
            this.funcDesc = funcDesc;
            this.amount = amount;
			this.star = star;
        }
    }

    /// <summary>
    /// Shared by every instance and never cleared here, so a later dialog reuses the last value
    /// unless a caller replaces it.
    /// </summary>
    public static Parameter parameter;
    public Parameter testParameter;

    public Image imgIcon;
    public Text textName;
    public Text textDesc;
    public Text textFuncDesc;
    public Text textCount;
    public GameObject goStar1;
    public GameObject goStar2;
    public GameObject goStar3;

    public override void OnStart()
    {
        base.OnStart();

        if( parameter == null ) { parameter = testParameter; }

        // A null sprite keeps the icon already on the prefab.
        if( parameter.sprIcon != null ) { imgIcon.sprite = parameter.sprIcon; }

        textName.text = parameter.name;
        textDesc.text = parameter.desc;
        textFuncDesc.text = parameter.funcDesc;
        textCount.text = "x " + parameter.amount;
        // Stars map to icons by threshold: 0 hides all three, 2 shows two, and 5 still shows only
        // three.
        goStar1.SetActive( parameter.star > 0 );
        goStar2.SetActive( parameter.star > 1 );
        goStar3.SetActive( parameter.star > 2 );
    }

    public override void Close()
    {
        base.Close();
        // Invoked after base.Close; a null action means no callback.
        if( actionClosed != null ) { actionClosed(); }
    }
}
