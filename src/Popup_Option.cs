/*
 * Options popup that shows and toggles the BGM and SFX flags held by the option manager, changes
 * the language and can reload the current scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Popup_Option : ScalingPopupBase
{
    [SerializeField]
    UISprite bgm;
    [SerializeField]
    UISprite sfx;
    [SerializeField]
    UILabel langueage;

    void Start()
    {
        SetSprites();
    }

    protected override void AppearEnd()
    {
        base.AppearEnd();
    }

    protected override void MoveOutEnd()
    {
        base.MoveOutEnd();
        // Resumes paused DOTween tweens once the popup has shrunk away.
        DOTween.PlayAll();
    }

    /// <summary>
    /// Picks each button's on or off sprite from the current flag, so it runs after every toggle.
    /// </summary>
    void SetSprites()
    {
        if (OptionManager.sharedManager.bgm)
        {
            bgm.spriteName = "bt_bgm_on";
        }
        else
        {
            bgm.spriteName = "bt_bgm_off";
        }

        if (OptionManager.sharedManager.sfx)
        {
            sfx.spriteName = "bt_sfx_on";
        }
        else
        {
            sfx.spriteName = "bt_sfx_off";
        }
    }

    public void OnClick_BGM()
    {
        // Toggles the BGM flag, logs the new state, then refreshes both sprites.
        OptionManager.sharedManager.bgm = !OptionManager.sharedManager.bgm;
        if (OptionManager.sharedManager.bgm)
        {
            FBLog.BGM_On();
        }
        else
        {
            FBLog.BGM_Off();
        }
        SetSprites();
    }

    public void OnClick_SFX()
    {
        OptionManager.sharedManager.sfx = !OptionManager.sharedManager.sfx;
        SetSprites();
    }

    public void SetLanguage()
    {
        // Acts only when a popup list is the current caller; its value becomes the language and a
        // Language_Change notification is posted.
        if (UIPopupList.current != null)
        {
            OptionManager.sharedManager.language = UIPopupList.current.value;
            langueage.SetCurrentSelection();

            if (SceneSingleton<NotificationCenter>.Instance != null)
            {
                SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Language_Change);
            }
        }
    }

    public void OnClick_Close()
    {
        MoveOut();
    }

    public void OnClick_Restart()
    {
        // Reloads the active scene by its build index.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
