using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh scene on a fresh save folder with a seeded Random, through the start
/// program's own commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
		Application.quitRequested = false;
		UnityEngine.Random.InitState(7);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", null);
		if (Directory.Exists(saveDir))
		{
			Directory.Delete(saveDir, true);
		}
	}

	/// <summary>
	/// Loads the scene with the player at that stage; stages 1 to 5 are the tutorial's.
	/// </summary>
	protected void Load(int stage = 1)
	{
		UserDataManager.Instance.CurrentStage = stage;
		UserDataManager.Instance.LastClearStage = stage - 1;
		UserDataManager.Instance.CurTutorial = stage >= 6 ? eTutorialType.Finished : eTutorialType.Step1_2048;
		Program.Load();
	}

	protected void Play(int stage)
	{
		Load(stage);
		Do("click PressToStart", "wait 5");
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Execute(command);
		}
	}

	protected static GameManager Game => GameManager.Instance;

	protected static bool Shown(string name) => Engine.Objects.Any(go => go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)"));

	protected static string Text(string name) => Program.Find(name).GetComponent<UILabel>().text;

	protected static int[,] Board()
	{
		int[,] board = new int[4, 4];
		foreach (Tile tile in TileManager.Instance.tileList)
		{
			board[(int)tile.location.x, (int)tile.location.y] = tile.CurrentBlock == null ? 0 : tile.CurrentBlock.Num;
		}
		return board;
	}

	/// <summary>
	/// Replaces the board with the given rows, top row first, 0 for an empty tile.
	/// </summary>
	protected static void SetBoard(params int[][] rows)
	{
		BlockManager.Instance.Clear();
		foreach (Tile tile in TileManager.Instance.tileList)
		{
			tile.MakeEmpty();
		}
		for (int row = 0; row < 4; row++)
		{
			for (int x = 0; x < 4; x++)
			{
				if (rows[row][x] != 0)
				{
					BlockManager.Instance.CreateBlock(TileManager.Instance.GetTile(x, 3 - row), rows[row][x]);
				}
			}
		}
	}

	protected static int BlockCount => TileManager.Instance.tileList.Count(tile => tile.CurrentBlock != null);

	protected static Enemy[] Invaders => EnemyManager.Instance.coreList.SelectMany(core => core.enemyList).ToArray();
}
