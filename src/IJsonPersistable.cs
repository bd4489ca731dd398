/// <summary>
/// Part of the save: each system loads its own subtree of the saved JSON and dumps it back.
/// </summary>
public interface IJsonPersistable
{
	/// <summary>json is null for a new game.</summary>
	void loadJson(JSONObject json);
	JSONObject dumpJson();
}
