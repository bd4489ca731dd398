/*
 * A single on-screen message that sets its text and destroys its own GameObject after a delay,
 * five seconds by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotification : MonoBehaviour
{

    public Image imgIcon;
    public Text text;

    public void InitWithText(string iText, float iDestroyTime = 5.0f)
    {
        this.SetText(iText);

        // Invoke finds DestroySoon by its name string, so renaming that method stops the timed
        // destroy.
        this.Invoke("DestroySoon", iDestroyTime);
    }

    private void SetText(string iText)
    {
        this.text.text = iText;
    }

    private void DestroySoon()
    {
        GameObject.Destroy(this.gameObject);
    }
}
