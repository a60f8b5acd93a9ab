using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tutorial step. By default blocks and rules are those of normal play; while a step guides a
/// swipe only that swipe is allowed, and no fire. The step posts Tutorial_End once when its guidance is over.
/// </summary>
public abstract class BaseTutorial : MonoBehaviour
{
	protected bool isGuiding = false;
	MoveDirection guideDirection;
	bool isEnded = false;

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

	public virtual void CreateStartBlocks()
	{
		CreateBlock();
		CreateBlock();
	}

	public virtual void CreateBlock()
	{
		SceneSingleton<BlockManager>.Instance.CreateBlock(SceneSingleton<TileManager>.Instance.GetRandomEmptyTile(), 2);
	}

	public virtual bool CanMoveBlock(MoveDirection direction)
	{
		return isGuiding == false || direction == guideDirection;
	}

	public virtual bool CanFireMissile()
	{
		return isGuiding == false;
	}

	public virtual void Image_OnClick_Ok()
	{
	}

	protected void CreateBlocks(params Vector2[] locations)
	{
		for (int i = 0; i < locations.Length; i++)
		{
			SceneSingleton<BlockManager>.Instance.CreateBlock(SceneSingleton<TileManager>.Instance.GetTile(locations[i]), 2);
		}
	}

	/// <summary>
	/// Only this swipe is allowed until the player makes it, which ends the guidance.
	/// </summary>
	protected void GuideSwipe(MoveDirection direction)
	{
		isGuiding = true;
		guideDirection = direction;
	}

	protected void ShowFinger(Vector2 from, Vector2 to)
	{
		TileManager tileManager = SceneSingleton<TileManager>.Instance;
		SceneSingleton<TutorialManager>.Instance.FingerMove(tileManager.GetTile(from).transform.localPosition, tileManager.GetTile(to).transform.localPosition);
	}

	protected void EndTutorial()
	{
		if (isEnded)
		{
			return;
		}
		isEnded = true;

		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		userInfo.Add("tutorial", this);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Tutorial_End, userInfo);
	}

	void On_Input_Drag(Notification notification)
	{
		bool isCurrent = SceneSingleton<TutorialManager>.Instance.CurrentTutorial == this;

		if (isCurrent && isGuiding && (MoveDirection)notification.userInfo["direction"] == guideDirection)
		{
			isGuiding = false;
			SceneSingleton<TutorialManager>.Instance.StopFingerMove();
			EndTutorial();
		}
	}
}
