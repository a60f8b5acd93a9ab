using UnityEngine;

/// <summary>
/// Merging: two 2s on the bottom row; only a right swipe is allowed, and no fire, until the player
/// makes it.
/// </summary>
public class Tutorial_Step1_2048 : BaseTutorial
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
		SceneSingleton<TutorialManager>.Instance.ShowImageTutorial(eImageTutorial.IMAGE_2048);
	}

	public override void CreateStartBlocks()
	{
		CreateBlocks(new Vector2(0, 0), new Vector2(2, 0));
	}

	public override bool CanMoveBlock(MoveDirection direction)
	{
		return isGuiding == false || direction == MoveDirection.Right;
	}

	public override bool CanFireMissile()
	{
		return isGuiding == false;
	}

	public override void Image_OnClick_Ok()
	{
		ShowFinger(new Vector2(0, 0), new Vector2(3, 0));
	}

	void On_Input_Drag(Notification notification)
	{
		if (IsCurrent && isGuiding && (MoveDirection)notification.userInfo["direction"] == MoveDirection.Right)
		{
			isGuiding = false;
			SceneSingleton<TutorialManager>.Instance.StopFingerMove();
			EndTutorial();
		}
	}
}
