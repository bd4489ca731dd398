/*
 * Saves the assigned texture as a PNG in persistent storage, shares it with localized text and a
 * link, then records the share.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using BrideRia;

[RequireComponent(typeof (Button))]
public class ShareImageButton : UnityEngine.MonoBehaviour {
	private Button button;
	public Texture2D texture;

	// Use this for initialization
	void Awake ()
	{
		button = GetComponent<Button> ();
		button.onClick.AddListener (OnBtnClick);
	}

	void OnBtnClick(){
		//将Texture2D保存为PNG图片到本地目录
		string path = Application.persistentDataPath  + "/ShareImage.png";
		// Overwrites the same file on every click; EncodeToPNG requires a readable texture.
		byte[] bytes = texture.EncodeToPNG();  
		File.WriteAllBytes(path, bytes);  
		string shareLink = L10N.T("TEXT_SHARE_LINK_IOS");
		shareLink = L10N.T("TEXT_SHARE_LINK_GOOGLEPLAY");
		Game.shareManager.Share (L10N.T ("TEXT_SHARE_TEXT"),path,shareLink);
		Escape.Game.statistic.ShareOnce ();
	}
}
