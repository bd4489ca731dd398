/*
 * Sends user feedback from a dialog's two input fields to a remote service as a form POST and
 * reports the outcome with a tip. FeedbackDialog builds the parameters and shows a busy indicator
 * until HTTPClient's callback returns. FeedbackManager only opens that dialog from a prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
    public class FeedbackDialog : Dialog
    {
        public static string appCenterURL = "https://feedback-service.example/";

        public InputField fbContent;
        public InputField contactInfo;

        public override void OnButtonConfirm()
        {
            // An empty feedback body cancels the confirm silently, so nothing is sent and the
            // dialog stays open.
            if (string.IsNullOrEmpty(fbContent.text))
            {
                return;
            }

            HTTPClient httpClient = new HTTPClient(this, appCenterURL);
            Dictionary<string, string> paramter = new Dictionary<string, string>();
            paramter.Add("content", fbContent.text);
            paramter.Add("contact", contactInfo.text);
            paramter.Add("bundleID", Application.identifier);
            paramter.Add("idfa", "emptyunity");

            // The indicator is closed first in the callback in every outcome: success, error or
            // timeout.
            Dialog indicator = UI.ShowIndicator();
            httpClient.POST("feedback", paramter, (www) =>
            {
                indicator.Close();
                // www is null when HTTPClient's timeout expired. Only a finished request with no
                // error counts as success, which shows a thank-you tip and closes the dialog.
                // Otherwise a network-error tip appears and the dialog stays open, so the user can
                // retry.
                if (www != null && www.isDone && string.IsNullOrEmpty(www.error))
                {
                    UI.ShowTips("感谢您的反馈");
                    Close();
                }
                else
                {
                    UI.ShowTips("网络错误，请稍后再试");
                }
            });
        }
    }

    public class FeedbackManager : MonoBehaviour
    {
        public GameObject dialogPrefab;

        public void showFeedbackDialog()
        {
            UI.ShowDialog(dialogPrefab);
        }
    }
}
