/*
 * A static publish-subscribe registry keyed by event name. Listeners register an object and a
 * callback under a name, PostEvent invokes the callback of every entry with that name and passes
 * the payload, and RemoveEventListener drops the entry matching both name and listener. The shared
 * Notifications list is the only state.
 */
using System;
using System.Collections.Generic;
using BrideRia;
using UnityEngine;

public class NotificationCenter
{
    public static List<Notification> Notifications = new List<Notification>();

    public static void PostEvent(string name, object obj)
    {
        // FindAll returns a new list, so callbacks can add or remove listeners without changing
        // the set being notified in this loop.
        List<Notification> matches = Notifications.FindAll(delegate (Notification notify)
        {
            return notify.name == name;
        });
        foreach (Notification notification in matches)
        {
            notification.Notify(obj);
        }
    }

    public static void AddEventListener(string name, object listener, Action<object> action)
    {
        Notification notification = new Notification(name, listener, action);
        // A listener already registered for this name is not added again.
        if (!Notifications.Exists((Notification n) => n.name.Equals(name) && n.listener.Equals(listener)))
        {
            Notifications.Add(notification);
        }
    }

    public static void RemoveEventListener(string name, object listener)
    {
        // If nothing matches, Find returns null and removing null leaves the list unchanged, so
        // removing an unregistered listener does nothing.
        Notification match = Notifications.Find((Notification notification) =>
        {
            return notification.name.Equals(name) && notification.listener.Equals(listener);
        });
        Notifications.Remove(match);
    }

}

/// <summary>
/// One registration: the event name, the listener object used to match it on removal, and the
/// callback.
/// </summary>
public class Notification
{
    public string name;
    public object listener;
    public Action<object> action;

    public Notification(string name, object listener, Action<object> action)
    {
        this.name = name;
        this.listener = listener;
        this.action = action;
    }

    /// <summary>
    /// A null action is skipped, so posting to an entry without a callback does nothing.
    /// </summary>
    public void Notify(object obj)
    {
        if (action != null)
            action.Invoke(obj);
    }
}
