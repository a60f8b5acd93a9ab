/*
 * Sums the drag deltas of one touch. When the touch ends, it turns the sum into one swipe
 * direction and posts it as Input_Drag, but only in the Input state and only if a running tutorial
 * allows that direction.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board's touch area: a drag becomes a swipe along its longer axis.
/// </summary>
public class InputManager : MonoBehaviour
{
	Vector2 dragDelta = Vector2.zero;

	void OnDrag(Vector2 delta)
	{
		dragDelta += delta;
	}

	void OnDragEnd()
	{
		// The sum is reset before any check so a refused drag does not carry into the next one.
		Vector2 delta = dragDelta;
		dragDelta = Vector2.zero;

		if (delta == Vector2.zero || SceneSingleton<GameManager>.Instance.CurrentState != eGameState.Input)
		{
			return;
		}

		MoveDirection direction;
		// Ties count as vertical: a drag of (5, -5) becomes Down.
		if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
		{
			direction = delta.x > 0f ? MoveDirection.Right : MoveDirection.Left;
		}
		else
		{
			direction = delta.y > 0f ? MoveDirection.Up : MoveDirection.Down;
		}

		TutorialManager tutorialManager = SceneSingleton<TutorialManager>.Instance;
		if (tutorialManager.IsTutorial && tutorialManager.CanMoveBlock(direction) == false)
		{
			return;
		}

		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		userInfo.Add("direction", direction);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Input_Drag, userInfo);
	}
}
