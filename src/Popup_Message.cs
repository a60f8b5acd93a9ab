/*
 * Shows a localized message by key and, after its close animation, reports OK or NO with that key
 * to the message popup manager.
 */
using UnityEngine;
using DG.Tweening;

public class Popup_Message : ScalingPopupBase
{
    [SerializeField]
    UILocalize localize;

    string key;
    bool isOK;

    public void Set(string _key)
    {
        key = _key;
        localize.key = key;
    }

    void OnClick_OK()
    {
        // The exit-game prompt quits the application on OK; other keys only close.
        if (key.Equals("exit_game_description"))
        {
            Application.Quit();
        }

        isOK = true;
        MoveOut();
    }

    void OnClick_NO()
    {
        isOK = false;
        MoveOut();
    }

    protected override void MoveOutEnd()
    {
        base.MoveOutEnd();
        if (isOK)
        {
            SceneSingleton<MessagePopupManager>.Instance.OnClick_OK(key);
        }
        else
        {
            SceneSingleton<MessagePopupManager>.Instance.OnClick_NO(key);
        }
    }
}
