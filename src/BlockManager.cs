using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates, moves and merges the board's blocks, and fires a missile from every block when the
/// attack button is pressed.
/// </summary>
public class BlockManager : SceneSingleton<BlockManager>
{
	[SerializeField] Block blockPrefab = null;
	[SerializeField] Transform blockParent = null;

	public float moveDuration = 0.1f;

	List<Block> blockList = new List<Block>();

	bool isFiring = false;

	void Awake()
	{
		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.AddObserver(On_AttackButton_OnClick, Message.AttackButton_OnClick);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
		if (center != null)
		{
			center.RemoveObserver(On_AttackButton_OnClick);
		}
	}

	bool IsTutorial
	{
		get { return SceneSingleton<TutorialManager>.Instance.IsTutorial; }
	}

	public void Set()
	{
		List<Tile> tiles = SceneSingleton<TileManager>.Instance.tileList;
		for (int i = 0; i < tiles.Count; i++)
		{
			tiles[i].MakeEmpty();
		}

		if (IsTutorial)
		{
			SceneSingleton<TutorialManager>.Instance.CreateStartBlocks();
		}
		else
		{
			CreateBlockToRandomTile();
			CreateBlockToRandomTile();
		}
	}

	public void Clear()
	{
		StopAllCoroutines();
		isFiring = false;

		for (int i = 0; i < blockList.Count; i++)
		{
			GameObjectPool.Destroy(blockList[i].gameObject);
		}
		blockList.Clear();
	}

	public Block CreateBlock(Tile tile, int num)
	{
		Block block = GameObjectPool.Instantiate<Block>(blockPrefab.gameObject);
		block.transform.SetParent(blockParent);
		block.transform.localScale = Vector3.one;
		block.transform.localPosition = tile.transform.localPosition;
		block.guidedMissileEffect.gameObject.SetActive(false);
		block.Num = num;

		tile.SetBlock(block);
		blockList.Add(block);
		return block;
	}

	public void CreateBlockToRandomTile()
	{
		if (SceneSingleton<TileManager>.Instance.tileList.Exists(tile => tile.IsEmpty) == false)
		{
			return;
		}

		if (IsTutorial)
		{
			SceneSingleton<TutorialManager>.Instance.CreateBlock();
		}
		else
		{
			CreateBlock(SceneSingleton<TileManager>.Instance.GetRandomEmptyTile(), 2);
		}
	}

	/// <summary>
	/// Carries out TileManager's plan: the first block of each list stays on that tile and a second
	/// one merges into it, taking the merge value.
	/// </summary>
	public void MoveNMergeBlock(Dictionary<Vector2, List<Block>> tileMoveResultDict, Dictionary<Vector2, int> mergedTileMoveResultDict)
	{
		SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.BlockManager_BlockMoveStart);

		foreach (var pair in tileMoveResultDict)
		{
			Tile tile = SceneSingleton<TileManager>.Instance.GetTile(pair.Key);
			tile.SetBlock(pair.Value[0]);

			for (int i = 1; i < pair.Value.Count; i++)
			{
				pair.Value[i].SetLocation(pair.Key);
			}
		}

		StartCoroutine(MoveEnd(tileMoveResultDict, mergedTileMoveResultDict));
	}

	IEnumerator MoveEnd(Dictionary<Vector2, List<Block>> tileMoveResultDict, Dictionary<Vector2, int> mergedTileMoveResultDict)
	{
		yield return new WaitForSeconds(moveDuration);

		foreach (var pair in mergedTileMoveResultDict)
		{
			List<Block> blocks = tileMoveResultDict[pair.Key];
			blocks[0].Num = pair.Value;

			for (int i = 1; i < blocks.Count; i++)
			{
				blockList.Remove(blocks[i]);
				GameObjectPool.Destroy(blocks[i].gameObject);
			}
		}

		CreateBlockToRandomTile();

		SceneSingleton<ComboManager>.Instance.CheckCombo(mergedTileMoveResultDict.Count > 0);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.BlockManager_AllBlockMoveEnded);
	}

	void On_AttackButton_OnClick(Notification notification)
	{
		eGameState state = SceneSingleton<GameManager>.Instance.CurrentState;
		bool isFeverTime = state == eGameState.FeverTime;

		if (state != eGameState.Input && state != eGameState.MissileFire && isFeverTime == false)
		{
			return;
		}
		if (isFiring && isFeverTime == false)
		{
			return;
		}
		if (IsTutorial && SceneSingleton<TutorialManager>.Instance.CanFireMissile() == false)
		{
			return;
		}

		StartCoroutine(Fire());
	}

	IEnumerator Fire()
	{
		isFiring = true;
		SceneSingleton<NotificationCenter>.Instance.SendNotification(Message.BlockManager_MissileFire_Start);

		List<DG.Tweening.Tween> flights = new List<DG.Tweening.Tween>();
		Enemy target = SceneSingleton<EnemyManager>.Instance.bottomEnemy;

		if (target != null)
		{
			for (int i = 0; i < blockList.Count; i++)
			{
				flights.Add(SceneSingleton<MissileManager>.Instance.FireGuidedMissile(blockList[i], target));
			}
		}

		for (int i = 0; i < flights.Count; i++)
		{
			yield return flights[i].WaitForCompletion();
		}

		if (flights.Count == 0)
		{
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.MissileManager_AllMissileEnded);
		}

		isFiring = false;
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.BlockManager_MissileFire_End);
	}
}
