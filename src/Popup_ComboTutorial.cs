/*
 * Marks the tutorial finished when OK is clicked, then scales the popup out.
 */
using UnityEngine;

public class Popup_ComboTutorial : ScalingPopupBase
{
    public void OnClick_OK()
    {
        UserDataManager.Instance.TutorialFinished = true;
        MoveOut();
    }
}
