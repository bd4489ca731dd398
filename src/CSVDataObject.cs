/// <summary>
/// csv数据对象
/// </summary>
public class CSVDataObject {
	public int id;
	
	public virtual void loadFromDictionary(System.Collections.IDictionary dict) {
		// Throws when the id cell is absent or not an integer.
		id = int.Parse(dict["id"] as string);
	}
}
