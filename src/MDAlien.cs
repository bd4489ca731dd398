/*
 * Pairs a static alien model, looked up by id, with how many copies are owned and whether it was
 * just found. Only id and count are saved, so the new flag is lost on reload.
 */
using System;
using System.Reflection;
using LitJson;

public class MDAlien : IJsonPersistable
{
	private SDAlien _model;
	private int _count;
	private bool _isNew;

	public MDAlien(int id, bool isNew = false)
	{
		this.model = Escape.Game.alienDataManager.GetObjectByID(id);
		_count = 0;
		this._isNew = isNew;
	}
	
	public SDAlien model
	{
		get
		{
			return _model;
		}
		set
		{
			this._model = value;
		}
	}
	
	public int Count
	{
		get
		{
			return _count;
		}
	}
	
	public bool IsNew
	{
		get
		{
			return _isNew;
		}
	}
	
	public void AddOneNewAlien()
	{
		// Only raises the count; AlienSystem recomputes the resulting modifiers.
		_count ++;
	}

	public void MarkNotNew()
	{
		this._isNew = false;
	}
	
	public void loadJson(JSONObject json)
	{
		if(json != null)
		{
			this._count = (int)json.GetField("count").i;
		}
	}

	public JSONObject dumpJson()
	{
		JSONObject mdJson = new JSONObject(JSONObject.Type.OBJECT);
		mdJson.SetField("id", model.id);
		mdJson.SetField("count", Count);
		
		return mdJson;
	}
}
