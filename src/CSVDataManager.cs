/*
 * Turns CSV table rows into typed records kept for lookup by id: each loader hands its source to
 * BrideRia.CSVParser, and ParseList builds one new T per row and calls its loadFromDictionary on
 * that row.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;

/// <summary>
/// csv数据管理器
/// </summary>
public class CSVDataManager<T> where T : CSVDataObject, new() {
	//对象接口列表
	public List<T> objects = new List<T>();
	
	//载入数据表
	public void LoadResource(string filename) {
		ArrayList list = BrideRia.CSVParser.parseResource(filename);
		ParseList(list);
	}
    
    public void LoadWithAsset(TextAsset asset) {
        ArrayList list = BrideRia.CSVParser.parseAsset(asset);
        ParseList(list);
    }
    
    public void LoadWithPath(string filePath) {
        ArrayList list = BrideRia.CSVParser.parseFile(filePath);
        ParseList(list);
    }
	
	//解析数据
	private void ParseList(ArrayList list) {
		foreach (NameValueCollection nvc in list) {
			T d = new T();
			Dictionary<string,string> values = nvc.ToDictionary();
			d.loadFromDictionary(values);
			objects.Add(d);
		}
		
		Debug.LogFormat("{0} {1} objects loaded", this, objects.Count);
	}
	
	//扫描数据
	public T GetObjectByID(int id) {
		// Returns the first record with that id, or null when none matches; rows loaded twice are
		// both kept, so the earlier copy is the one found.
		return objects.Find(o => { return o.id == id; });
	}
}
