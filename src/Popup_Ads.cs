/*
 * Ad-offer popup that loops a clapper-board animation and a blinking cursor while open, and
 * handles its two buttons. Yes restarts the game, sends the yes message and closes the popup. No
 * closes the popup and posts the no message once the close finishes. Both coroutines run on this
 * object, so they end when it is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Popup_Ads : ScalingPopupBase
{
    [SerializeField]
    private UISprite slide;
    [SerializeField]
    private UISprite cursor;

    private WaitForSeconds waitSlideDelay, waitSlideAnim, waitCursorAnim;

    /// <summary>
    /// This Awake hides the base one, so base.Awake() is called explicitly to keep the base class's
    /// startup behaviour.
    /// </summary>
    private void Awake()
    {
        base.Awake();
        // The waits are created once and reused by the endless loops.
        waitSlideAnim = new WaitForSeconds(.15f);
        waitSlideDelay = new WaitForSeconds(2.5f);
        waitCursorAnim = new WaitForSeconds(.5f);

        StartCoroutine(SlideAnimation());
        StartCoroutine(CursorAnimation());
    }

    public void OnClick_YesButton()
    {
        SceneSingleton<GameManager>.Instance.GameReStart();
        SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.AdsPopup_YesButton_OnClicked);
        MoveOut();
    }
    public void OnClick_NoButton()
    {
        MoveOut(Message.AdsPopup_NoButton_OnClicked);
    }

    private IEnumerator SlideAnimation()
    {
        while (true)
        {
            // One cycle shows frames 1 to 4 for 0.15 s each, then holds frame 1 for 2.5 s, about
            // 3.1 s in total.
            slide.spriteName = "Clapper board_1";
            yield return waitSlideAnim;
            slide.spriteName = "Clapper board_2";
            yield return waitSlideAnim;
            slide.spriteName = "Clapper board_3";
            yield return waitSlideAnim;
            slide.spriteName = "Clapper board_4";
            yield return waitSlideAnim;
            slide.spriteName = "Clapper board_1";
            yield return waitSlideDelay;
        }
    }
    private IEnumerator CursorAnimation()
    {
        while (true)
        {
            cursor.gameObject.SetActive(true);
            yield return waitCursorAnim;
            cursor.gameObject.SetActive(false);
            yield return waitCursorAnim;
        }
    }
}
