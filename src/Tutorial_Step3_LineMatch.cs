using UnityEngine;

/// <summary>
/// Line match: three 2s on the bottom row and one above its gap; only a down swipe, which fills the
/// row, is allowed until the player makes it.
/// </summary>
public class Tutorial_Step3_LineMatch : BaseTutorial
{
	bool isGuiding = true;

	void Awake()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.AddObserver(On_Input_Drag, Message.Input_Drag);
		}
	}

	void OnDestroy()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.RemoveObserver(On_Input_Drag);
		}
	}

	void Start()
	{
		SceneSingleton<TutorialManager>.Instance.ShowImageTutorial(eImageTutorial.IMAGE_LINEMATCH);
	}

	public override void CreateStartBlocks()
	{
		CreateBlocks(new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(3, 1));
	}

	public override bool CanMoveBlock(MoveDirection direction)
	{
		return isGuiding == false || direction == MoveDirection.Down;
	}

	public override void Image_OnClick_Ok()
	{
		ShowFinger(new Vector2(3, 1), new Vector2(3, 0));
	}

	void On_Input_Drag(Notification notification)
	{
		if (IsCurrent && isGuiding && (MoveDirection)notification.userInfo["direction"] == MoveDirection.Down)
		{
			isGuiding = false;
			SceneSingleton<TutorialManager>.Instance.StopFingerMove();
			EndTutorial();
		}
	}
}
