/*
 * Downloads each listed sheet of a published Google spreadsheet as CSV and writes it to
 * Application.persistentDataPath under its file name. OnStart fills files with file names and
 * sheet gids, and downLoadAll then runs a coroutine that fetches them one at a time, reporting how
 * many are finished through actionDownloadProgress.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CSVDownloader : BrideRia.MonoBehaviour {
	public System.Action<int> actionDownloadProgress;
	public Dictionary<string, string> files = new Dictionary<string, string>();
	
	/// <summary>
	/// Dictionary.Add throws on a repeated key, so this must run only once per instance.
	/// </summary>
	override public void OnStart() {
		base.OnStart();
		
		//每个页面的id
		files.Add("globals.csv", "328372038");
		files.Add("skills.csv", "413120878");
		files.Add("skill_data.csv", "1769558415");
		files.Add("distances.csv", "411510325");
		files.Add("planets.csv", "943048492");
		files.Add("space_objects.csv", "422404474");
		files.Add("engines.csv", "0");
		files.Add("aliens.csv", "943588923");
		files.Add("alien_functions.csv", "53600134");
		files.Add("texts.csv", "669923941");
		files.Add("engines_boost.csv", "1515060358");
		files.Add("units.csv", "79352026");
		files.Add("loots.csv", "1611013727");
		files.Add("alien_market.csv", "792011115");
		files.Add("researches.csv", "1568760631");
		files.Add("achievements.csv", "721750548");
		files.Add("daily_rewards.csv", "1421357584");
		files.Add("tips.csv", "946459005");  // loading tips
		files.Add("sc_projects.csv", "1061422859");  // sc projects
		files.Add("buildings.csv", "1343869149");  // buildings
		files.Add("tasks.csv", "1482150522");  // tasks
		files.Add("shop.csv", "1254846681");  // shops
	}
	
	public void downLoadAll() {
		StartCoroutine("_downLoadAll");
	}
	
	IEnumerator _downLoadAll() {
		// Progress is a count: 0 before the first request, then one more after each file, failed
		// ones included, so the 22 files end at 22.
		int done = 0;
		if (actionDownloadProgress != null) {
			actionDownloadProgress(done);
		}
		
		foreach (var item in files) {
			string fileName = item.Key;
			// The random t value makes each request URL differ, so a cached earlier response is
			// not reused.
			string URL = string.Format("https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/pub?output=csv&gid={0}&t={1}", item.Value, Random.value * 100000);
			Debug.LogFormat("Download {0}", URL);
			WWW www = new WWW(URL);
			yield return www;
			
			string filePath = Application.persistentDataPath + "/" + fileName;
			// Only a successful response replaces the earlier file; a failed one leaves it as it was.
			if (string.IsNullOrEmpty(www.error)) {
				File.WriteAllText(filePath, www.text);
			}
			www.Dispose();
			
			done++;
			if (actionDownloadProgress != null) {
				actionDownloadProgress(done);
			}
			
			Debug.LogFormat("Save to {0}", filePath);
		}
	}
}
