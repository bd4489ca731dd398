/*
 * Turns raw game numbers into display strings. Money, amounts, distances and speeds are divided by
 * a scale unit that the unit data manager picks for the value, then printed with that unit's
 * suffix. Times are split into days, hours, minutes and seconds.
 */
using System;
using BrideRia;
using Escape;
using Game = Escape.Game;
using UnityEngine;

public class Util
{
	public static string FormatMoney(double money)
	{
		SDUnit unit = Game.unitDataManager.GetUnit(SDUnit.Type.Currency, money);
		double value = money / unit.currencyValue;
	    string format = "{0:0.00}{1}";
	    // Unit id 1 prints a whole number, a scaled value of 100 or more prints one decimal, and
	    // anything else prints two. For example, 123.456 in another unit prints 123.5 followed by
	    // the suffix.
	    if (unit.id == 1)
	    {
	        format = "{0:0}{1}";
	    }
        else if (value >= 100)
		{
			format = "{0:0.0}{1}";
		}
		return String.Format(format, value, unit.currencyUnit);
	}

	public static string FormatDistance(double distance)
	{
		SDUnit unit = Game.unitDataManager.GetUnit(SDUnit.Type.Length, distance);
		double value = distance / unit.lengthValue;
	    string format = "{0:0.00}{1}";
        if (unit.id == 1)
	    {
	        format = "{0:0}{1}";
	    }
        else if (value >= 100)
        {
            format = "{0:0.0}{1}";
        }
        return String.Format(format, value, unit.lengthUnit);
	}

	public static string FormatSpeed(double speed)
	{
		// Speed takes its unit from the Length table and divides by that unit's speedValue.
		SDUnit unit = Game.unitDataManager.GetUnit(SDUnit.Type.Length, speed);
		double value = speed / unit.speedValue;
        string format = "{0:0.00}{1}";
        if (unit.id == 1)
        {
            format = "{0:0}{1}";
        }
        else if (value >= 100)
        {
            format = "{0:0.0}{1}";
        }
        return String.Format(format, value, unit.speedUnit);
    }

    /// <summary>
    /// Follows the same steps as FormatMoney.
    /// </summary>
    public static string FormatAmount(double amount)
    {
        SDUnit unit = Game.unitDataManager.GetUnit(SDUnit.Type.Currency, amount);
        double value = amount / unit.currencyValue;
        string format = "{0:0.00}{1}";
        if (unit.id == 1)
        {
            format = "{0:0}{1}";
        }
        else if (value >= 100)
        {
            format = "{0:0.0}{1}";
        }
        return String.Format(format, value, unit.currencyUnit);
    }

    public static string FormatTime(double time)
	{
		// For 3725s: second 5, minute 2, hour 1, shown as 01:02:05; one day or more shows only
		// days and hours. Parts are whole seconds, so 59.7s shows 59s.
		time = Math.Floor(time);
		double second = time % 60;
		double minute = ((time - second) / 60 % 60);
		double hour = ((time - second - minute * 60) / 3600 % 24);

        double day = Math.Floor(time / 86400);

		string format = "{0:00}s";
		// The formats pick from one argument list: {3} day, {2} hour, {1} minute, {0} second.
		// 90061s gives 01d01h, dropping minutes and seconds.
		if (day >= 1)
		{
			format = "{3:00}d{2:00}h";
		}
		else if (hour >= 1)
		{
			format = "{2:00}:{1:00}:{0:00}";
		}
		else if (minute >= 1)
		{
			format = "{1:00}:{0:00}";
		}
		return string.Format(format, second, minute, hour, day);
	}

	/// <summary>
	/// Uses the same breakdown as FormatTime, but the layout comes from localized strings, which
	/// receive second, minute, hour and day as arguments 0 to 3; any whole day switches to the day
	/// format.
	/// </summary>
	public static string FormatLBAwardTime(double time)
	{
		time = Math.Floor(time);
		double second = time % 60;
		double minute = ((time - second) / 60 % 60);
		double hour = ((time - second - minute * 60) / 3600 % 24);
		double day = Math.Floor(time / 86400);
		
		string format = L10N.T("TEXT_LEADERBOARD_AWARD_TIME_FORMAT_TIME");
		if (day > 0)
		{
			format = L10N.T("TEXT_LEADERBOARD_AWARD_TIME_FORMAT_DAY");
		}
			
		return string.Format(format, second, minute, hour, day);
	}
		
	public static string FormatToPercent(double number)
	{
		// 0.256 becomes 25.6 and shows as 26%. Under the ## pattern, a result that rounds to zero
		// prints only the percent sign.
		return string.Format (@"{0:##}%", number*100);
	}
}
