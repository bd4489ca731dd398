/*
 * Describes one task: the kind of progress it checks, the id of the object involved, the required
 * value, and the currency and amount of its reward. Desc fills the localized text template with
 * the object's display name and the value. An instance built with isEnd true marks that no row
 * follows, and SDTasksDataManager creates one when it runs past the last row.
 */
using System.Collections;
using BrideRia;

public class SDTask : CSVDataObject
{
	public enum Class
	{
		None = 0,
		TaskTap,
		TaskSkillLevel,
		TaskEngineLevel,
		TaskReachPlanet,
		TaskAsteroid,
		TaskBlackHole,
		TaskBuildingLevel,
		TaskResearchLevel,
	};

	public Class	objClass;

	/// <summary>
	/// Holds -1 when the row has no numeric object id.
	/// </summary>
	public int		objectID			= -1;

	public double	value;

	public Player.Currency		rewardType			= Player.Currency.SC;

	public double	rewardValue;

	public string	text				= string.Empty;

	private bool	_isEnd				= false;

	public SDTask() : base() {}

	/// <summary>
	/// A call with no arguments binds to the parameterless constructor, so only an explicit true
	/// sets _isEnd.
	/// </summary>
	public SDTask(bool isEnd = false)
	{
		_isEnd = isEnd;
	}

	public bool IsEnd { get {return _isEnd;} }

	public string Desc
	{
		// {0} receives the object name and {1} the required value.
		get {return string.Format(L10N.T(text), ObjectName(), value);}
	}

	override public void loadFromDictionary(IDictionary dict)
	{	
		base.loadFromDictionary(dict);

		if(int.TryParse(dict["id"] as string, out id) == false)
		{
			id = -1;
		}
		text = dict["text"] as string;
		objClass = (Class)System.Enum.Parse(typeof(Class), dict["class"] as string);
		if(int.TryParse(dict["object"] as string, out objectID) == false)
		{
			objectID = -1;
		}
		value = double.Parse (dict["value"] as string);
		rewardType = (Player.Currency)System.Enum.Parse(typeof(Player.Currency), dict["reward_type"] as string);
		rewardValue = double.Parse (dict["reward_value"] as string);
	}

	/// <summary>
	/// Only engine, skill, building and research tasks name an object, each looked up in its own
	/// manager by objectID. All other classes show "--".
	/// </summary>
	string ObjectName()
	{
		if(objClass == Class.TaskEngineLevel)
			return Escape.Game.engineDataManager.GetObjectByID(objectID).Name;
		if(objClass == Class.TaskSkillLevel)
			return Escape.Game.skillManager.GetObjectByID(objectID).Name;
		if(objClass == Class.TaskBuildingLevel)
			return Escape.Game.buildingDataManager.GetObjectByID(objectID).Name;
		if(objClass == Class.TaskResearchLevel)
			return Escape.Game.researchDataManager.GetObjectByID(objectID).Name;

		else
		{
			return "--";
		}	
	}
}
