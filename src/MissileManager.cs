/*
 * Fires missiles taken from GameObjectPool. Each flies from a block to an invader, hits with the
 * number the block had when fired, and then returns to the pool. flyingMissiles tracks the
 * missiles in the air, and AllMissileEnded is posted when the last one lands.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Flies pooled missiles from blocks to invaders; a missile that arrives hits with its block's
/// number.
/// </summary>
public class MissileManager : SceneSingleton<MissileManager>
{
	[SerializeField] GameObject missilePrefab = null;
	[SerializeField] Transform missileParent = null;
	[SerializeField] float flightDuration = 0.5f;

	List<GameObject> flyingMissiles = new List<GameObject>();

	public Tween FireGuidedMissile(Block block, Enemy enemy)
	{
		// Read at firing, so a change to the block during the flight does not change the damage.
		int damage = block.Num;

		Transform missile = GameObjectPool.Instantiate<Transform>(missilePrefab);
		missile.SetParent(missileParent);
		missile.localScale = Vector3.one;
		missile.position = block.transform.position;
		flyingMissiles.Add(missile.gameObject);

		return missile.DOMove(enemy.TargetPos, flightDuration).SetEase(Ease.InQuad).OnComplete(() =>
		{
			SceneSingleton<EnemyManager>.Instance.Hit(enemy, damage);
			MissileEnd(missile.gameObject);
		});
	}

	void MissileEnd(GameObject missile)
	{
		// Remove fails for a missile that Clear has already released, so the pool return and the
		// all-ended post are skipped for it.
		if (flyingMissiles.Remove(missile))
		{
			GameObjectPool.Destroy(missile);

			if (flyingMissiles.Count == 0)
			{
				SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.MissileManager_AllMissileEnded);
			}
		}
	}

	public void Clear()
	{
		for (int i = 0; i < flyingMissiles.Count; i++)
		{
			GameObjectPool.Destroy(flyingMissiles[i]);
		}
		flyingMissiles.Clear();
	}
}
