/*
 * Spawns message entries from a prefab under a container found by tag and caches the container
 * after the first successful lookup. If no tagged container exists, it logs a warning and spawns
 * nothing. Each new entry becomes the first sibling, so the newest comes first in the container.
 */
using UnityEngine;

public class UINotificationCenter : MonoBehaviour
{

    private const string TAG_CONTENT = "UINotificationContent";

    public GameObject notificationPrefab;

    private GameObject goContent;

    public void ShowNotification(string iMessage, float iDestroyTime = 5f)
    {
        if (goContent == null)
        {
            goContent = GameObject.FindGameObjectWithTag(TAG_CONTENT);
        }
        if (goContent == null)
        {
            Debug.LogWarning("Can't Find UINotificationCeter With Tag:UINotificationContent");
            return;
        }

        GameObject goNotification = (GameObject)GameObject.Instantiate(notificationPrefab);
        UINotification notification = goNotification.GetComponent<UINotification>();
        notification.InitWithText(iMessage, iDestroyTime);

        // Passing false keeps the prefab's local layout instead of preserving its world position
        // when reparenting.
        notification.transform.SetParent(goContent.transform, false);
        notification.transform.SetAsFirstSibling();
    }
}
