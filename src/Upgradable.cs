/*
 * Prices upgrades as a geometric series and lets the player buy 1, 10, 100, as many as affordable,
 * or up to the next step at once. CountLevel picks how many levels, Cost prices them, and Upgrade
 * pays and adds them.
 */
using System;
using BrideRia;

public class Upgradable
{
	public enum Level
    {
        X1,
        X10,
        X100,
        XMax,
        XNext
    }
	public double base_cost;
	public double cost_inc;
	public int level;
	protected bool canMultiUpgrade = true;
    public Modifiable<double> modifyCost = new Modifiable<double>(1, (a, b) => a * b);
	protected virtual Player.Currency CosumeCurrency
	{
		get
		{
			return Player.Currency.SC;
		}
	}
    private double SingleCost
    {
        // For example base 10, increment 2 and level 3 give 10 * 2^3 = 80 before modifyCost.
        get { return base_cost * Math.Pow(cost_inc, level) * modifyCost; }
    }
	public virtual double Cost
	{
		get { return this.BulkCost(this.CountLevel()); }
	}
    private double BulkCost(int count)
    {
        if (count == 0 || count == 1)
        {
			return this.SingleCost;
		}
		else
		{
			// Sum of count consecutive level prices: from 80 with increment 2, three levels cost
			// 80 * (8 - 1) / 1 = 560, that is 80 + 160 + 320.
			return this.SingleCost * ( (Math.Pow(this.cost_inc, count)-1) / (this.cost_inc-1) );
		}
	}

	public bool CanUnlock()
	{
		return this.level == 0 && this.CanUpgrade();
	}
	
	public virtual bool CanUpgrade()
	{
		return Escape.Game.player.Afford(CosumeCurrency, Cost);
	}
	
	public virtual bool Upgrade()
	{
		int count = CountLevel();
		if(Escape.Game.player.Cost(CosumeCurrency, Cost, LogSource.DEBUG))
		{
			level += count;
			return true;
		}
		return false;
	}

	public int CountLevel()
	{
		// Locked items and those that forbid multi-upgrade always move one level.
		if(level == 0 || canMultiUpgrade == false)
		{
			return 1;
		}
		else
		{
			Level upgradeLevel = Escape.Game.player.curUpgradeLevel;
			int count = 0;
			switch(upgradeLevel)
			{
				case Level.X1:
				{
					count = 1;
				}
				break;
				case Level.X10:
				{
					count = 10;
				}
				break;
				case Level.X100:
				{
					count = 100;
				}
				break;
				case Level.XMax:
				{
					count = MaxLevelCanUpgrade();
				}
				break;
				case Level.XNext:
				{
					count = LevelsToNext();
				}
				break;
			}
			return count;
		}
	}

    private int MaxLevelCanUpgrade()
    {

        // When even one level is unaffordable it returns 1, so Cost shows the single price.
        if (!Escape.Game.player.Afford(CosumeCurrency, SingleCost))
        {
            return 1;
        }
        double currency = 0;
        if (CosumeCurrency == Player.Currency.SC)
        {
            currency = Escape.Game.player.SC;
        }
        else if (CosumeCurrency == Player.Currency.HC)
        {
            currency = Escape.Game.player.HC;
        }
        else if (CosumeCurrency == Player.Currency.Science)
        {
            currency = Escape.Game.player.Science;
        }
        // Inverts the series sum: 600 currency at price 80 and increment 2 gives log2(1 + 600/80)
        // = log2(8.5), truncated to 3.
        return (int)(Math.Log(1 + (cost_inc - 1) * currency / SingleCost) / Math.Log(cost_inc));
    }

    public virtual int LevelsToNext()
    {
        return 1;
    }

}
