/*
 * Positions the game camera, either at once or with a half-second tween. While following is on,
 * each LateUpdate keeps the camera 0.45 world units below the lowest living invader.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moves the game camera; while following, it stays 0.45 below the lowest invader.
/// </summary>
public class GameCameraManager : SceneSingleton<GameCameraManager>
{
	[SerializeField] Camera gameCamera = null;

	bool isFollowBottomEnemy = false;

	public void SetGameCameraPosition(Vector3 position, bool animate)
	{
		if (animate)
		{
			gameCamera.transform.DOMove(position, 0.5f);
		}
		else
		{
			gameCamera.transform.position = position;
		}
	}

	public void FollowBottomEnemy()
	{
		isFollowBottomEnemy = true;
	}

	public void StopFollowBottomEnemy()
	{
		isFollowBottomEnemy = false;
	}

	void LateUpdate()
	{
		if (isFollowBottomEnemy == false)
		{
			return;
		}

		// With no invader left, bottomEnemy is null and the camera stays where it is; only its y
		// is ever changed here.
		Enemy bottomEnemy = EnemyManager.Instance.bottomEnemy;
		if (bottomEnemy != null)
		{
			Vector3 position = gameCamera.transform.position;
			position.y = bottomEnemy.transform.position.y - 0.45f;
			gameCamera.transform.position = position;
		}
	}
}
