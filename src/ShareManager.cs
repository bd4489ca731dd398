/*
 * Shares text, a link and a PNG image through an Android share chooser. ShareText writes the
 * configured image to persistent storage and passes the text on to Share. Share builds a send
 * intent and starts it from the current Unity activity.
 */
using System;
using System.IO;
using UnityEngine;


public class ShareManager : MonoBehaviour {

    public Texture2D shareImage;
    public string shareText = "Share Content Text";
    public string shareUrl = "http://www.studio.example";

    // Use this for initialization
    void Start () {

    }

    public void ShareText(string text){

        string destination = Application.persistentDataPath + "/share.png";

            // The file is written only when it is missing, so a later change to shareImage does
            // not refresh an existing share.png.
            if(!File.Exists(destination)){
                File.WriteAllBytes(destination, shareImage.EncodeToPNG());
            }

            // Null or empty text falls back to shareText.
            if(string.IsNullOrEmpty(text))
                Share(shareText,destination,shareUrl);
            else
                Share(text,destination,shareUrl);
    }

    public void Share (string shareText, string imagePath, string url, string subject = "")
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        // The text extra is the message and the URL joined by a single space.
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText + " " + url);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
         AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
         // The subject becomes the chooser title and is empty by default.
         AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
         currentActivity.Call("startActivity", jChooser);

    }

}
