/*
 * Holds the player's three currencies, tutorial steps, chosen upgrade step and last save time, and
 * persists them as JSON. Spending goes through Afford and Cost and gains through AddCurrency; only
 * the HC paths report to the operate log and GameAnalytics. The name is kept in prefs: the getter
 * reloads it on each read and the setter writes it at once. loadJson treats a null field as a new
 * game, and dumpJson stamps the time that offline income is measured from.
 */
using UnityEngine;
using BrideRia;
using GameAnalyticsSDK;
using System;

public class Player : IJsonPersistable
{
    public const string KeyPlayerName = "KeyPlayerName";

    public enum Currency
    {
        HC = 0,
        SC = 1,
        Science = 2
    };

    public bool isTester = false;

    private string _name = string.Empty;
    /// <summary>
    /// Starting balances come from Global; loadJson overwrites them for a saved game.
    /// </summary>
    private double _hc = Global.PLAYER_INIT_HC;
    private double _sc = Global.PLAYER_INIT_SC;
    private double _science = 0;
    public bool isNewGame = true;

    public int tutStep = 1;
    public int tutTipsStep = 1;
    public Upgradable.Level curUpgradeLevel;
    public long dateLastSave;

    public Player ()
    {
        curUpgradeLevel = Upgradable.Level.X1;
        dateLastSave = System.DateTime.UtcNow.ToBinary ();
    }

    public string Name {
        get {
            // Reloads from prefs on each read, so it reflects writes that SaveData makes to that
            // key directly.
            _name = ObscuredPrefs.GetString (KeyPlayerName, string.Empty);
            return _name;
        }
        set { 
            _name = value;
            ObscuredPrefs.SetString (KeyPlayerName, _name);
        }
    }

    public double HC { get { return _hc; } }

    public double SC { get { return _sc; } }

    public double Science { get { return _science; } }

    #region Money

    /// <summary>
    /// True only when the chosen currency's balance covers amount; an equal balance counts as
    /// enough.
    /// </summary>
    public bool Afford (Currency curType, double amount)
    {
        var canAffordHC = curType == Currency.HC && _hc >= amount;
        var canAffordSC = curType == Currency.SC && _sc >= amount;
        var canAffordScience = curType == Currency.Science && _science >= amount;
        return canAffordHC || canAffordSC || canAffordScience;
    }

    /// <summary>
    /// Returns false with no change when Afford fails. Only HC spending adds to consumeHC and is
    /// logged.
    /// </summary>
    public bool Cost (Currency curType, double amount, LogSource logSource = LogSource.DEBUG, int sourceId = -1)
    {
        if (!Afford (curType, amount)) {
            return false;
        }

        if (curType == Currency.HC) {
            _hc -= amount;
            
            Escape.Game.statistic.consumeHC += amount;
            
            OperateLogManager.Instance.LogConsumeHC (amount, logSource, sourceId);
            GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, "HC", (float)amount, Enum.GetName (typeof(LogSource), logSource), sourceId.ToString ());
        } else if (curType == Currency.SC) {
            _sc -= amount;
        } else if (curType == Currency.Science) {
            _science -= amount;
        }

        return true;
    }

    public void AddCurrency (Currency curType, double amount, LogSource logSource = LogSource.DEBUG, int sourceId = -1)
    {
        // Zero or negative amounts are ignored, so this can never lower a balance.
        if (amount <= 0) {
            return;
        }

        if (curType == Currency.SC) {
            _sc += amount;
            // SC gains also update the coin statistics.
            Escape.Game.statistic.OnCoinsChanged (SC);
            Escape.Game.statistic.CollectCoins (amount);
        } else if (curType == Currency.HC) {
            _hc += amount;
            OperateLogManager.Instance.LogGetHC (amount, logSource, sourceId);
            GameAnalytics.NewResourceEvent (GAResourceFlowType.Source, "HC", (float)amount, Enum.GetName (typeof(LogSource), logSource), sourceId.ToString ());
        } else if (curType == Currency.Science) {
            _science += amount;
        }
    }

    #endregion

    #region Json

    public void loadJson (JSONObject json)
    {
        isNewGame = (json == null);

        if (json != null) {
            _name = json.GetField ("name").str;

            // Currencies are saved as strings under rmb, coin and science and parsed back with
            // double.Parse, which throws on text that is not a number.
            _hc = double.Parse (json.GetField ("rmb").str);

            _sc = double.Parse (json.GetField ("coin").str);

            _science = double.Parse (json.GetField ("science").str);

            // The upgrade level is stored by enum name, and Enum.Parse throws on a name the enum
            // lacks.
            curUpgradeLevel = (Upgradable.Level)Enum.Parse (typeof(Upgradable.Level), json.GetField ("curUpgradeLevel").str);

            dateLastSave = json.GetField ("dateLastSave").i;

            tutStep = (int)json.GetField ("tutStep").i;
            tutTipsStep = (int)json.GetField ("tutTipsStep").i;
        }
    }

    public JSONObject dumpJson ()
    {
        JSONObject json = new JSONObject (JSONObject.Type.OBJECT);
        
        json.AddField ("name", Name);
        json.AddField ("rmb", _hc.ToString ());
        json.AddField ("coin", _sc.ToString ());
        json.AddField ("science", _science.ToString ());
        json.AddField ("curUpgradeLevel", Enum.GetName (typeof(Upgradable.Level), curUpgradeLevel));
        // Every dump sets dateLastSave to the current UTC time, so dumping also marks the save
        // time.
        dateLastSave = System.DateTime.UtcNow.ToBinary ();
        json.AddField ("dateLastSave", dateLastSave);
        
        json.AddField ("tutStep", tutStep);
        json.AddField ("tutTipsStep", tutTipsStep);

        return json;
    }

    #endregion

    #region ReturnEarth

    /// <summary>
    /// Clears only SC, keeping HC and science, and sends the player dump at once, which restamps
    /// dateLastSave.
    /// </summary>
    public void ReturnEarth ()
    {
        _sc = 0;

        dateLastSave = System.DateTime.UtcNow.ToBinary ();
        API.SavePlayerData (dumpJson (), result => {});
    }

    #endregion
}
