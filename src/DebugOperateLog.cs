/*
 * Debug buttons that upload or delete the local operation log file.
 */
using BrideRia;
using UnityEngine;

public class DebugOperateLog : BrideRia.MonoBehaviour
{
	public void OnBtnUpload()
	{
		OperateLogManager.Instance.UploadLog(this);
	}

	public void OnBtnClear()
	{
		OperateLogManager.Instance.ClearLocalJSon();
	}
}
