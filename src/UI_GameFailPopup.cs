using UnityEngine;

/// <summary>
/// Says why the game was lost; retry plays the stage again.
/// </summary>
public class UI_GameFailPopup : ScalingPopupBase
{
	[SerializeField] UILocalize reason = null;

	public void Set(FailType failType)
	{
		if (failType == FailType.MissileEmpty)
		{
			reason.key = "fail_missile_empty";
		}
		else
		{
			reason.key = "fail_line_over";
		}
	}

	public void OnClick_Retry()
	{
		SceneSingleton<GameManager>.Instance.GameReStart();
		MoveOut();
	}
}
