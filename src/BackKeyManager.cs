using UnityEngine;

/// <summary>
/// The device back key asks whether to quit.
/// </summary>
public class BackKeyManager : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SceneSingleton<MessagePopupManager>.Instance.MessagePopup("exit_game_description");
		}
	}
}
