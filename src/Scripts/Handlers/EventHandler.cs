/*
 * Keeps a static table that maps each notification name to a list of observer components, and
 * delivers each posted notification through Unity's SendMessage. Delivery calls the method that
 * has the notification's name and passes the notification's data to it. Init must run first,
 * because until the table exists, adding and removing observers do nothing. Observers that were
 * destroyed are removed from a list when a notification with that list's name is posted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class EventHandler
{
    /// <summary>
    /// Each key is a name and each value is a List&lt;Component&gt;. RemoveObserver deletes a key
    /// once its list is empty.
    /// </summary>
    private static Hashtable __notifications;

    public static void Init()
    {
        Console.LogClass("EventHandler");
        __notifications = new Hashtable();
    }

    public static void AddObserver(Component observer, string name)
    {
        AddObserver(observer, name, null);
    }

    public static void AddObserver(Component observer, string name, Component sender)
    {
        if (__notifications == null)
            return;

        if (string.IsNullOrEmpty(name))
        {
            Console.LogWarning("Null name specified for notification in AddObserver");
            return;
        }

        if (__notifications[name] == null)
        {
            __notifications[name] = new List<Component>();
        }

        List<Component> notifyList = __notifications[name] as List<Component>;
        // An observer is held at most once per name, so adding it twice still gets it only one
        // message per post.
        if(!notifyList.Contains(observer))
        {
            notifyList.Add(observer);   
        }
    }

    public static void RemoveObserver(Component observer, string name)
    {
        if (__notifications == null)
            return;

        List<Component> notifyList = (List<Component>)__notifications[name];

        if (notifyList != null)
        {
            if (notifyList.Contains(observer))
            {
                notifyList.Remove(observer);
            }

            // Removing the empty list means a later post under this name reaches the "not found"
            // warning instead of looping over nothing.
            if (notifyList.Count == 0)
            {
                __notifications.Remove(name);
            }
        }
    }

    public static void PostNotification(string aName, object aData = null, bool aTrace = true)
    {
        PostNotification(new Notification(aName, aData, aTrace));
    }

    public static void PostNotification(Notification aNotification)
    {
        // Tracing happens before the name is checked, so notifications with an empty name are
        // logged too.
        if(aNotification.trace)
            Console.LogEvent("Event", aNotification.name, aNotification.data);

        if (string.IsNullOrEmpty(aNotification.name))
        {
            Console.LogWarning("Null name sent to PostNotification");
            return;
        }

        List<Component> notifyList = (List<Component>)__notifications[aNotification.name];

        if (notifyList == null)
        {
            Console.LogWarning("Notify list not found in PostNotification", aNotification.name);
            return;
        }

        List<Component> removeList = new List<Component>();

        foreach (Component observer in notifyList)
        {
            // Unity's bool conversion is false for a destroyed component. Destroyed observers are
            // collected here and removed after the loop, because changing the list inside the
            // foreach would throw.
            if (!observer)
            {
                removeList.Add(observer);
                continue;
            }
            else
            {
                // DontRequireReceiver makes observers with no method of this name get skipped
                // without an error.
                observer.SendMessage(aNotification.name, aNotification.data, SendMessageOptions.DontRequireReceiver);
            }
        }

        foreach (Component observer in removeList)
        {
            notifyList.Remove(observer);
        }
    }
}
