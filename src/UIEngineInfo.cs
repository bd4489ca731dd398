/*
 * Detail dialog for one engine, opened by the engine cell, which passes the engine to BindData.
 * UpdateUI fills the name, level, speed and income, then the engine's next single boost with its
 * progress bar. It also shows the fleet-wide boost: the next threshold above the lowest engine
 * level and how many engines have reached it. The dialog listens for language changes from OnAwake
 * to OnDestroy and redraws everything on each change.
 */
using System.Collections.Generic;
using BrideRia;
using UnityEngine;
using UnityEngine.UI;

public class UIEngineInfo : Dialog
{
	public Text textTitleName;

	public Image imgIcon;
	public Text textName;
	public Text textLevel;
	public Text textDesc;
	public Text textSpeed;
	public Text textSC;

	public Text textNextBoostLevel;

	public Text textSingleBoostDesc;
	public Text textSingleBoostAward;
	public Image imgSingleBoostProgress;

	public Text textProgress;

	public Text textAllBoostDesc;
	public Text textAllBoostAward;
	public Image imgAllBoostProgress;

	MDEngine _engine;

    public override void OnAwake()
    {
        base.OnAwake();
        // Subscribed for the dialog's whole lifetime, not just while it is enabled.
        L10N.Instance.ActionOnLanguageChanged += OnLanguageChanged;
    }

    void OnDestroy()
    {
        L10N.Instance.ActionOnLanguageChanged -= OnLanguageChanged;
    }

	public override void OnStart()
    {
        base.OnStart();
    }

	public void BindData( MDEngine engine )
	{
		_engine = engine;
		textTitleName.text = engine.Name;

		string strPath = string.Format("Sprites/Engine/engine_icon_{0}", engine.id);
		imgIcon.sprite = Resources.Load<GameObject>(strPath).GetComponent<SpriteRenderer>().sprite;

		UpdateUI();
	}

	void UpdateUI()
	{
		textName.text = _engine.Name;
		textLevel.text = "Lv." + _engine.level;
		textDesc.text = _engine.Name;
		textSpeed.text = string.Format("+{0}", Util.FormatSpeed(_engine.Speed));
		textSC.text = string.Format( "+{0}/s", Util.FormatMoney(Escape.Game.ship.CalcMoneyByDistance(_engine.Speed)));

		// A null nextBoost means this engine has no boosts left; both single-boost texts then show
		// the same localized message.
		if( _engine.nextBoost != null )
		{
			// Boost
			textNextBoostLevel.text = "Lv." + _engine.nextBoost.level;
			textSingleBoostDesc.text = string.Format(L10N.T("TEXT_ENGINE_BOOST_SINGLE"), _engine.nextBoost.level);
			textSingleBoostAward.text = string.Format(L10N.T("TEXT_ENGINE_BOOST_SINGLE_REWARD"), _engine.nextBoost.BoostByID(_engine.id));
		}
		else
		{
			textNextBoostLevel.text = "Lv.--";
			textSingleBoostDesc.text =
			textSingleBoostAward.text = L10N.T("TEXT_ENGINE_HAVE_GET_ALL_BOOST");
		}

		// The bar's width is set through anchorMax.x, so a progress of 0.3 stretches it over 30%
		// of its parent.
		var rtSingleBoost = imgSingleBoostProgress.GetComponent<RectTransform>();
		rtSingleBoost.anchorMax = new Vector2( _engine.CurBoostProgress(), 1);

		int curMinLevel = Escape.Game.ship.CurMinEngineLevel();
		// The threshold is keyed to the lowest engine level, since the all-engine boost needs
		// every engine to reach it.
		var nextBoost = Escape.Game.engineBoostDataManger.NextBoostByLevel(curMinLevel);
		if( nextBoost == null )
		{
			// 已获得所有加成
			string enginesCount = Escape.Game.ship.engines.Count.ToString();
			var rtAllBoost = imgAllBoostProgress.GetComponent<RectTransform>();
			rtAllBoost.anchorMax = Vector2.one;
			// The completed state shows count over count, such as "5/5", with a full bar.
			textProgress.text = string.Format("{0}/{1}", enginesCount, enginesCount );

			textAllBoostDesc.text = L10N.T("TEXT_ENGINE_HAVE_GET_ALL_BOOST");
			textAllBoostAward.text = L10N.T("TEXT_ENGINE_HAVE_GET_ALL_BOOST");
		}
		else
		{
			// 仍可继续获得加成
			int totalEngineCount = Escape.Game.ship.engines.Count;
			// With 5 engines, a threshold of 25 and 2 engines at level 25 or above, the bar is set
			// to 0.4 and the text to "2/5".
			List<MDEngine> finishedEngine = Escape.Game.ship.engines.FindAll(engine => engine.level >= nextBoost.level);

			var rtAllBoost = imgAllBoostProgress.GetComponent<RectTransform>();
			// The 1f forces float division; integer 2/5 would be 0.
			rtAllBoost.anchorMax = new Vector2( 1f * finishedEngine.Count / totalEngineCount, 1);
			textProgress.text = string.Format("{0}/{1}", finishedEngine.Count.ToString(), totalEngineCount.ToString());

			textAllBoostDesc.text = string.Format(L10N.T("TEXT_ENGINE_BOOST_ALL"), nextBoost.level.ToString());
			textAllBoostAward.text = string.Format(L10N.T("TEXT_ENGINE_BOOST_ALL_REWARD"), nextBoost.allBoost.ToString() );
		}
	}

	public void OnLanguageChanged()
    {
		UpdateUI();
    }
}
