/*
 * Builds and drives the stage's invaders as a list of cores, one per wave, with coreList[0] as the
 * wave in play. Set stacks the waves upward. EnemyAttack steps every invader down, then returns to
 * input or ends the game. Hit applies missile damage and parks dead invaders in
 * deadAnimatingEnemies until their shrink ends. Clearing the front wave calls
 * GameManager.NextWave; the GameManager_NextWave notification then drops that core and shifts the
 * remaining waves down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The stage's invaders, one core per wave with the current wave first. Later waves wait higher up
/// and come down when the wave below them is cleared.
/// </summary>
public class EnemyManager : SceneSingleton<EnemyManager>
{
	[SerializeField] Enemy enemyPrefab = null;
	[SerializeField] float moveDuration = 0.5f;
	[SerializeField] float deadDuration = 0.3f;

	public List<EnemyManagerCore> coreList = new List<EnemyManagerCore>();
	public List<Enemy> deadAnimatingEnemies = new List<Enemy>();

	/// <summary>
	/// Throws when coreList is empty, as it is before Set or after Clear.
	/// </summary>
	public EnemyManagerCore curCore
	{
		get { return coreList[0]; }
	}

	/// <summary>
	/// The lowest living invader of any wave, or null when none is left.
	/// </summary>
	public Enemy bottomEnemy
	{
		get
		{
			Enemy bottom = null;
			for (int n = 0; n < coreList.Count; n++)
			{
				List<Enemy> enemies = coreList[n].enemyList;
				for (int i = 0; i < enemies.Count; i++)
				{
					// The comparison is strict, so among invaders on the same lowest row the first
					// one found is kept.
					if (bottom == null || enemies[i].location.y < bottom.location.y)
					{
						bottom = enemies[i];
					}
				}
			}
			return bottom;
		}
	}

	void Awake()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.AddObserver(On_GameManager_NextWave, Message.GameManager_NextWave);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.RemoveObserver(On_GameManager_NextWave);
		}
	}

	public void Set()
	{
		StageData stageData = SceneSingleton<GameManager>.Instance.stageData;
		List<WaveData> waveList = GameDataManager.Instance.GetWaveDataListByStageIndex(stageData.Index);

		// top tracks the highest row placed so far; its starting value is never read for the first
		// wave, whose offset is 0.
		float top = -2f;
		for (int n = 0; n < waveList.Count; n++)
		{
			EnemyManagerCore core = new EnemyManagerCore();
			coreList.Add(core);

			List<Enemy_Data> enemies = waveList[n].enemies;
			// Each later wave is lifted so its lowest row sits two rows above the highest row
			// placed so far. Example: the first wave's top row is 4 and the next wave's rows run
			// from 0 to 3, so offset = 4 + 2 - 0 = 6 and that wave fills rows 6 to 9. An empty
			// wave places nothing and leaves top unchanged.
			float offset = n == 0 ? 0f : top + 2f - MinRow(enemies);

			for (int i = 0; i < enemies.Count; i++)
			{
				Enemy enemy = CreateEnemy(core, enemies[i], new Vector2(enemies[i].X, enemies[i].Y + offset));
				top = Mathf.Max(top, enemy.location.y);
			}
		}
	}

	public void Clear()
	{
		// Stops the attack and next-wave coroutines so none of them calls GameManager or sends a
		// notification after the board is emptied.
		StopAllCoroutines();

		for (int n = 0; n < coreList.Count; n++)
		{
			for (int i = 0; i < coreList[n].enemyList.Count; i++)
			{
				GameObjectPool.Destroy(coreList[n].enemyList[i].gameObject);
			}
		}
		// Invaders still shrinking are no longer in any core, so they are released from this list
		// instead.
		for (int i = 0; i < deadAnimatingEnemies.Count; i++)
		{
			GameObjectPool.Destroy(deadAnimatingEnemies[i].gameObject);
		}

		coreList.Clear();
		deadAnimatingEnemies.Clear();
	}

	public bool CheckEnemyAllDead()
	{
		// Also true for an empty coreList, since TrueForAll over no items returns true.
		return coreList.TrueForAll(core => core.enemyList.Count == 0);
	}

	public void CreateEnemy_ForPracticeMode(Enemy enemy)
	{
		// Puts a new invader with the same data at the given invader's current place, in the
		// current wave.
		CreateEnemy(curCore, enemy.Enemy_Data, enemy.location);
	}

	/// <summary>
	/// Every living invader steps down its Down_Tile_Count rows; one that goes below row 0 ends the
	/// game.
	/// </summary>
	public void EnemyAttack()
	{
		SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.EnemyManager_EnemyAttack_Start);

		bool isLineOver = false;
		for (int n = 0; n < coreList.Count; n++)
		{
			List<Enemy> enemies = coreList[n].enemyList;
			for (int i = 0; i < enemies.Count; i++)
			{
				MoveEnemy(enemies[i], enemies[i].Enemy_Data.Down_Tile_Count);
				// Checked after the step, so an invader on row 0 with Down_Tile_Count 1 reaches -1
				// and ends the game.
				if (enemies[i].location.y < 0f)
				{
					isLineOver = true;
				}
			}
		}

		// Waits moveDuration, the length of each step tween, so game over or the return to input
		// comes after the invaders have landed.
		StartCoroutine(EnemyAttackEnd(isLineOver));
	}

	/// <summary>
	/// Takes damage off a living invader; at 0 or less it dies, and a cleared wave hands over to the
	/// next.
	/// </summary>
	public void Hit(Enemy enemy, int damage)
	{
		// An invader found in no core, such as one already killed by an earlier missile, is
		// ignored, so further missiles aimed at it do nothing.
		EnemyManagerCore core = coreList.Find(c => c.enemyList.Contains(enemy));
		if (core == null)
		{
			return;
		}

		// The Value setter also updates the label. An invader at 8 hit for 16 drops to -8 and
		// dies.
		enemy.Value -= damage;
		if (enemy.Value > 0)
		{
			return;
		}

		// Removed from its core at once so counts and bottomEnemy skip it, but tracked in
		// deadAnimatingEnemies so Clear can still release it mid-shrink.
		core.enemyList.Remove(enemy);
		deadAnimatingEnemies.Add(enemy);

		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		userInfo.Add("enemy", enemy);
		SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.Enemy_Dead, userInfo);

		// When the shrink ends, the invader leaves deadAnimatingEnemies, is announced as going to
		// the tomb, and goes back to the pool.
		enemy.transform.DOScale(0f, deadDuration).OnComplete(() =>
		{
			deadAnimatingEnemies.Remove(enemy);

			Dictionary<string, object> tombInfo = new Dictionary<string, object>();
			tombInfo.Add("enemy", enemy);
			SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.EnemyManager_Enemy_GoToTomb, tombInfo);

			GameObjectPool.Destroy(enemy.gameObject);
		});

		// Only the front wave hands over, and only while a later wave exists; clearing the last
		// wave leaves its empty core in place.
		if (core == curCore && core.enemyList.Count == 0 && coreList.Count > 1)
		{
			SceneSingleton<GameManager>.Instance.NextWave();
		}
	}

	Enemy CreateEnemy(EnemyManagerCore core, Enemy_Data data, Vector2 location)
	{
		// A reused invader comes back from the pool with scale 0 from its death shrink, so scale
		// and tint are reset before Set.
		Enemy enemy = GameObjectPool.Instantiate<Enemy>(enemyPrefab.gameObject);
		enemy.transform.SetParent(SceneSingleton<EnemyTileManager>.Instance.transform);
		enemy.transform.localScale = Vector3.one;
		enemy.transform.localPosition = SceneSingleton<EnemyTileManager>.Instance.GetPosition(location);
		enemy.sprite.color = Color.white;
		enemy.Set(data, location);

		core.enemyList.Add(enemy);
		return enemy;
	}

	void MoveEnemy(Enemy enemy, float rows)
	{
		// The grid row changes at once while the transform tweens over moveDuration, so checks on
		// location see the new row before the invader arrives there.
		enemy.location.y -= rows;
		enemy.transform.DOLocalMove(SceneSingleton<EnemyTileManager>.Instance.GetPosition(enemy.location), moveDuration).SetEase(Ease.InOutSine);
	}

	float MinRow(List<Enemy_Data> enemies)
	{
		float min = float.MaxValue;
		for (int i = 0; i < enemies.Count; i++)
		{
			min = Mathf.Min(min, enemies[i].Y);
		}
		return min;
	}

	IEnumerator EnemyAttackEnd(bool isLineOver)
	{
		yield return new WaitForSeconds(moveDuration);

		if (isLineOver)
		{
			SceneSingleton<GameManager>.Instance.GameOver(FailType.LineOverDown);
		}
		else
		{
			SceneSingleton<GameManager>.Instance.TryChangeState(eGameState.Input);
			SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.EnemyManager_EnemyAttack_End);
		}
	}

	/// <summary>
	/// Drops the cleared wave and brings the next one down to its starting rows.
	/// </summary>
	void On_GameManager_NextWave(Notification notification)
	{
		// Drops the cleared front core; curCore now refers to the next wave.
		coreList.RemoveAt(0);

		List<Enemy> enemies = curCore.enemyList;
		// shift is how far the new front wave sits above its data rows, taken as the smallest gap
		// between current row and data row. Example: placed with offset 6 and then stepped down
		// twice by 1, each invader is 4 rows up, so every remaining invader moves down 4.
		float shift = float.MaxValue;
		for (int i = 0; i < enemies.Count; i++)
		{
			shift = Mathf.Min(shift, enemies[i].location.y - enemies[i].Enemy_Data.Y);
		}

		// Every remaining wave moves by the same shift, which keeps their spacing above the front
		// wave.
		for (int n = 0; n < coreList.Count; n++)
		{
			for (int i = 0; i < coreList[n].enemyList.Count; i++)
			{
				MoveEnemy(coreList[n].enemyList[i], shift);
			}
		}

		StartCoroutine(NextWaveMovingEnd());
	}

	IEnumerator NextWaveMovingEnd()
	{
		// Waits for the shift tweens to finish before signalling that the move has ended.
		yield return new WaitForSeconds(moveDuration);
		SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.EnemyManager_NextWaveMovingEnd);
	}
}
