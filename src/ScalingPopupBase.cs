/*
 * Base for popups that grow in and shrink out. Enabling one scales its popupObject from zero with
 * an elastic ease and fades the dimmed backdrop in. MoveOut reverses this, then runs the
 * MoveOutEnd hook and destroys the whole object. Subclasses override AppearEnd and MoveOutEnd to
 * act after each animation ends.
 */
using UnityEngine;

using DG.Tweening;

public class ScalingPopupBase : PopupBase
{
    Vector3 appearScale;
    Vector3 DisappearScale;

    [SerializeField]
    GameObject popupObject;
    [SerializeField]
    UISprite dimmed;
    [SerializeField]
    float duration = 0.5f;

    protected void Awake()
    {
        base.Awake();
        appearScale = Vector3.one;
        DisappearScale = Vector3.zero;
    }

    protected void OnEnable()
    {
        // Without a popupObject, the popup neither animates in nor is closed by MoveOut, which
        // returns early.
        if (popupObject != null)
        {
            Appear();
        }
    }

    void Appear()
    {
        GameSceneSound.Instance.playSound(EGameSceneSound.Popup_Open);
        popupObject.transform.localScale = Vector3.zero;
        popupObject.transform.DOScale(appearScale, duration).SetEase(Ease.OutElastic).OnComplete(() => { AppearEnd(); });

        DimmedAppear();
    }

    void DimmedAppear()
    {
        dimmed.alpha = 0f;
        // The backdrop fades from 0 to 0.60784316 alpha over 0.2 s.
        DOTween.To(() => { return dimmed.alpha; }, a => { dimmed.alpha = a; }, 0.60784316f, 0.2f).Play();
    }

    void SetDimmedAlpha(float alpha)
    {
        dimmed.alpha = alpha;
    }

    protected virtual void AppearEnd()
    {
    }

    public void MoveOut(string message)
    {
        if (popupObject == null)
        {
            return;
        }

        // After the shrink, the given message is posted before MoveOutEnd runs and the object is
        // destroyed.
        popupObject.transform.DOScale(DisappearScale, duration).SetEase(Ease.InBack).OnComplete(() =>
        {
            SceneSingleton<NotificationCenter>.Instance.PostNotification(message);
            MoveOutEnd();
            Destroy(gameObject);
        }).Play();

        DimmedDisappear();
    }

    public override void MoveOut()
    {
        if (popupObject == null)
        {
            return;
        }

        popupObject.transform.DOScale(DisappearScale, duration).SetEase(Ease.InBack).OnComplete(() =>
        {
            MoveOutEnd();
            Destroy(gameObject);
        }).Play();

        DimmedDisappear();
    }

    protected virtual void MoveOutEnd()
    {

    }

    void DimmedDisappear()
    {
        GameSceneSound.Instance.playSound(EGameSceneSound.Popup_Close);
        DOTween.To(() => { return dimmed.alpha; }, a => { dimmed.alpha = a; }, 0f, 0.2f).Play();
    }
}
