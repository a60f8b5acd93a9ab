/*
 * Announces each popup's creation and destruction through the notification center, passing the
 * popup itself under the "popup" key so listeners can tell instances apart. MoveOut is an empty
 * virtual method that subclasses override with their own closing behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupBase : MonoBehaviour
{
    protected void Awake()
    {
        var notificationCenter = NotificationCenter.Instance;

        if (notificationCenter != null)
        {
            var userInfo = new Dictionary<string, object>();
            userInfo.Add("popup", this);
            notificationCenter.SendNotification(Message.Popup_Open, userInfo);
        }
    }
    protected void OnDestroy()
    {
        var notificationCenter = NotificationCenter.Instance;

        if (notificationCenter != null)
        {
            var userInfo = new Dictionary<string, object>();
            userInfo.Add("popup", this);
            notificationCenter.SendNotification(Message.Popup_Close, userInfo);
        }
    }

    public virtual void MoveOut()
    {
        
    }
}
