/*
 * Next calls GameManager's GameReStart, as retry does, then closes the popup.
 */
using UnityEngine;

public class UI_GameSuccessPopup : ScalingPopupBase
{
	public void OnClick_Next()
	{
		SceneSingleton<GameManager>.Instance.GameReStart();
		MoveOut();
	}
}
