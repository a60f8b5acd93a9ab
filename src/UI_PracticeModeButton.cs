/*
 * Starts practice mode through GameManager when its OnClick message arrives.
 */
using UnityEngine;

public class UI_PracticeModeButton : MonoBehaviour
{
	void OnClick()
	{
		SceneSingleton<GameManager>.Instance.PracticeModeStart();
	}
}
