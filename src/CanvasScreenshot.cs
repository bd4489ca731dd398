using BrideRia;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class CanvasScreenshot : UnityEngine.MonoBehaviour {
    [System.Serializable]
    public class Parameter {
        public string shareText;
        public string shareUrl;

        public Parameter(string shareText, string shareUrl) {
            this.shareText = shareText;
            this.shareUrl = shareUrl;
        }
    }

    public static Parameter parameter;

    public Image imgScreenshot;
    
    public static Texture2D texture;
    
    string _filePath = string.Empty;

    void Start() {
        // The sprite covers the whole texture and is pivoted at its centre. No texture means no
        // image is set.
        if (texture != null) {
            imgScreenshot.sprite = Sprite.Create(
                texture, 
                new Rect(0f, 0f, texture.width, texture.height), 
                new Vector2(0.5f, 0.5f));
        }
    }
    
    void Update() {
        
    }

    void SaveScreenshot()
    {
    }

    void SaveToLocal() {
        // Both save and share overwrite the same file in persistent data, which holds the most
        // recent capture.
        string path = string.Format("{0}/screenshort.png", Application.persistentDataPath);

        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes(path, bytes);

        Debug.LogFormat(">>> Save Image To:{0}", path);
        
#if UNITY_ANDROID
        string dir = "/mnt/sdcard/DCIM/SpaceColonizers";
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        
        // File name uses the local time down to the second, for example 20240101123000.png. Two
        // saves within the same second overwrite each other.
        string saveToLocalPath = string.Format("{0}/{1:yyyyMMddHHmmss}.png", dir, System.DateTime.Now);
        File.WriteAllBytes(saveToLocalPath, bytes);
#endif
        
        var dlg = BrideRia.UI.ShowTips(L10N.T("TEXT_PHOTO_SAVED"));
        dlg.transform.SetParent(this.transform);
    }

    void ShareImage() {
        string path = string.Format("{0}/screenshort.png", Application.persistentDataPath);

        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes(path, bytes);
        
        Debug.LogFormat(">>> Save Image To:{0}", path);
       
        if (parameter != null) {
            BrideRia.Game.shareManager.Share(parameter.shareText, path, parameter.shareUrl, string.Empty);
        }
    }

    public void OnBtnShare1() {
        Debug.Log(">>> OnBtnShare1...");
    }

    public void OnBtnShare2() {
        Debug.Log(">>> OnBtnShare2...");
    }

    public void OnBtnShare3() {
        Debug.Log(">>> OnBtnShare3...");
    }

    public void OnBtnDownload() {
        SaveToLocal();
    }

    public void OnBtnShare() {
        ShareImage();
        Escape.Game.statistic.ShareOnce();
    }

    public void OnBtnClose() {
        Destroy(gameObject);
        // The static texture is cleared so that a later canvas without a new capture shows no
        // stale image.
        texture = null;
    }
}
