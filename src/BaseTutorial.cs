using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tutorial step. By default blocks and rules are those of normal play; a step narrows them
/// while it guides the player and posts Tutorial_End once when its guidance is over.
/// </summary>
public abstract class BaseTutorial : MonoBehaviour
{
	bool isEnded = false;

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
		return true;
	}

	public virtual bool CanFireMissile()
	{
		return true;
	}

	public virtual void Image_OnClick_Ok()
	{
	}

	protected bool IsCurrent
	{
		get { return SceneSingleton<TutorialManager>.Instance.CurrentTutorial == this; }
	}

	protected void CreateBlocks(params Vector2[] locations)
	{
		for (int i = 0; i < locations.Length; i++)
		{
			SceneSingleton<BlockManager>.Instance.CreateBlock(SceneSingleton<TileManager>.Instance.GetTile(locations[i]), 2);
		}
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
}
