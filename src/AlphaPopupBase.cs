/*
 * Fades a popup panel and its dim sprite in when the popup is enabled, and fades them out on
 * request, sending popup open and close messages over the object's lifetime. Enabling calls
 * Appear, which tweens both alphas to 1 and then runs the AppearEnd hook. Either MoveOut overload
 * tweens both alphas to 0, optionally posts a message, runs the MoveOutEnd hook and destroys the
 * object; OnDestroy then sends the close message.
 */
using UnityEngine;
using DG.Tweening;

public class AlphaPopupBase : BaseObject
{
    [SerializeField]
    private UIPanel alphaPanel;
    [SerializeField]
    private UISprite dimmed;

    [SerializeField]
    private float duration = .5f;

    protected void Awake()
    {
        NotificationCenter notificationCenter = NotificationCenter.Instance;

        if (notificationCenter != null)
        {
            notificationCenter.SendNotification(Message.Popup_Open);
        }
    }
    protected void OnDestroy()
    {
        NotificationCenter notificationCenter = NotificationCenter.Instance;

        if (notificationCenter != null)
        {
            notificationCenter.SendNotification(Message.Popup_Close);
        }
    }
    
    protected void OnEnable()
    {
        if (alphaPanel != null)
        {
            Appear();
        }
    }

    private void Appear()
    {
        // Resetting to 0 makes the panel fade up from fully transparent on every enable. The dim
        // sprite is not reset, so it fades from whatever alpha it already has.
        alphaPanel.alpha = 0f;

        DOTween.To(() => alphaPanel.alpha, (a) => alphaPanel.alpha = a, 1f, duration).OnComplete(() =>
        {
            AppearEnd();

        });
        DOTween.To(() => dimmed.alpha, (a) => dimmed.alpha = a, 1f, duration);
    }
    
    protected virtual void AppearEnd()
    {

    }

    /// <summary>
    /// The message is posted only after the fade finishes, and before MoveOutEnd and Destroy run,
    /// so listeners still see the popup alive.
    /// </summary>
    public void MoveOut (string message)
    {
        if (alphaPanel == null)
            return;

        DOTween.To(() => alphaPanel.alpha, (a) => alphaPanel.alpha = a, 0f, duration).OnComplete(() =>
        {
            NotificationCenter.Instance.PostNotification(message);
            MoveOutEnd();
            Destroy(this.gameObject);
        });
        DOTween.To(() => dimmed.alpha, (a) => dimmed.alpha = a, 0f, duration);
    }
    public void MoveOut()
    {
        if (alphaPanel == null)
            return;

        DOTween.To(() => alphaPanel.alpha, (a) => alphaPanel.alpha = a, 0f, duration).OnComplete(() =>
        {
            MoveOutEnd();
            Destroy(this.gameObject);
        });
        DOTween.To(() => dimmed.alpha, (a) => dimmed.alpha = a, 0f, duration);
    }

    protected virtual void MoveOutEnd()
    {

    }
}
