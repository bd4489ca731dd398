using System;
using BrideRia;
using UnityEngine;
using UnityEngine.UI;

public class DebugUpdateCSV : Dialog
{
	public CSVDownloader	downloader;
	public Text textProgress;


	public override void OnStart()
	{
		base.OnStart();
		// The download starts one second later, after the dialog has begun to open.
		Invoke("StartDownload", 1);
		textProgress.text = "--/--";
	}

	void OnDestroy()
	{
		downloader.actionDownloadProgress -= OnDownloadProgress;
	}

	void StartDownload()
	{
		downloader.actionDownloadProgress += OnDownloadProgress;
		downloader.downLoadAll();
	}

	/// <summary>
	/// count is the number of downloaded files; progress is done when it equals the file count.
	/// </summary>
	void OnDownloadProgress(int count)
	{
		Debug.LogFormat(">>> count:{0}  fileCount:{1}", count, downloader.files.Count);
		if(count == downloader.files.Count)
		{
			textProgress.text = "更新CSV成功，请重新启动游戏。";
			// Unsubscribes once finished (or in OnDestroy if closed earlier), so a reopened dialog
			// does not handle events twice.
			downloader.actionDownloadProgress -= OnDownloadProgress;
		}
		else
		{
			textProgress.text = String.Format("Downloading csv {0}/{1}", count, downloader.files.Count);
		}
	}
}
