using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game scene, runs frames at 1/60 s of game time and plays typed commands, printing the
/// screen as text after each.
/// </summary>
public static class Program
{
	public const float FrameTime = 1f / 60f;

	static int Main(string[] args)
	{
		Load();
		Console.WriteLine(Screen());

		string line;
		while (Application.quitRequested == false && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}

			Console.WriteLine("> " + line);
			try
			{
				if (Execute(line) == false)
				{
					break;
				}
			}
			catch (ArgumentException e)
			{
				Console.WriteLine("! " + e.Message);
				continue;
			}
			Console.WriteLine(Screen());
		}
		return 0;
	}

	public static void Load()
	{
		SceneManager.RegisterScene(0, GameScene.Build);
		SceneManager.LoadScene(0);
		Run(1f);
	}

	public static void Run(float seconds)
	{
		for (float time = 0f; time < seconds; time += FrameTime)
		{
			Engine.Tick(FrameTime);
		}
	}

	/// <summary>
	/// Plays one command, then about a second of game time. Returns false on quit.
	/// </summary>
	public static bool Execute(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string rest = string.Join(" ", words, 1, words.Length - 1);
		float seconds = 1f;

		switch (words[0])
		{
			case "left": Drag("Board Input", -200f, 0f); break;
			case "right": Drag("Board Input", 200f, 0f); break;
			case "up": Drag("Board Input", 0f, 200f); break;
			case "down": Drag("Board Input", 0f, -200f); break;
			case "click":
				Find(rest).SendMessage("OnClick");
				break;
			case "drag":
				if (words.Length < 4)
				{
					throw new ArgumentException("drag needs a name and two numbers");
				}
				Drag(string.Join(" ", words, 1, words.Length - 3), Number(words[words.Length - 2]), Number(words[words.Length - 1]));
				break;
			case "back":
				Input.SimulateKeyDown(KeyCode.Escape);
				break;
			case "select":
				UIPopupList list = null;
				foreach (GameObject go in Engine.Objects)
				{
					if (go.activeInHierarchy && go.GetComponent<UIPopupList>() != null)
					{
						list = go.GetComponent<UIPopupList>();
					}
				}
				if (list == null || list.items.Contains(rest) == false)
				{
					throw new ArgumentException(list == null ? "no list is open" : "not in the open list: " + rest);
				}
				list.value = rest;
				break;
			case "wait":
				seconds = Number(rest);
				break;
			case "quit":
				return false;
			default:
				throw new ArgumentException("unknown command: " + line);
		}

		Run(seconds);
		return true;
	}

	/// <summary>
	/// The newest active object of that name, a copy made from a prefab included.
	/// </summary>
	public static GameObject Find(string name)
	{
		GameObject found = null;
		foreach (GameObject go in Engine.Objects)
		{
			if (go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)"))
			{
				found = go;
			}
		}
		if (found == null)
		{
			throw new ArgumentException("no active object named " + name);
		}
		return found;
	}

	/// <summary>
	/// A touch that moves by (dx, dy) over several frames' worth of drag events, then lets go.
	/// </summary>
	static void Drag(string name, float dx, float dy)
	{
		GameObject go = Find(name);
		for (int i = 0; i < 10; i++)
		{
			go.SendMessage("OnDrag", new Vector2(dx / 10f, dy / 10f));
		}
		go.SendMessage("OnDragEnd");
	}

	static float Number(string text)
	{
		float number;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) == false)
		{
			throw new ArgumentException("not a number: " + text);
		}
		return number;
	}

	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		GameManager game = GameManager.Instance;
		screen.AppendFormat("state: {0}  mode: {1}  missiles: {2}  turn: {3}\n", game.CurrentState, game.CurrentGameMode, game.Attack_Count, game.Turn);

		screen.Append(" ");
		foreach (GameObject go in Engine.Objects)
		{
			UILabel label = go.GetComponent<UILabel>();
			Transform parent = go.transform.parent;
			bool isBoardOrInvader = parent != null && (parent.GetComponent<Block>() != null || parent.GetComponent<Enemy>() != null);
			if (go.activeInHierarchy && label != null && string.IsNullOrEmpty(label.text) == false && isBoardOrInvader == false)
			{
				screen.AppendFormat(" [{0}] {1}", go.name, label.text);
			}
		}
		screen.Append("\n");

		TileManager tileManager = TileManager.Instance;
		if (tileManager.tileList.Count > 0 && tileManager.tileList[0].gameObject.activeInHierarchy)
		{
			for (int y = TileManager.TILE_COUNT_Y - 1; y >= 0; y--)
			{
				screen.Append("  |");
				for (int x = 0; x < TileManager.TILE_COUNT_X; x++)
				{
					Block block = tileManager.GetTile(x, y).CurrentBlock;
					screen.Append(block == null ? "    ." : block.Num.ToString().PadLeft(5));
				}
				screen.Append(" |\n");
			}
		}

		List<EnemyManagerCore> cores = EnemyManager.Instance.coreList;
		for (int n = 0; n < cores.Count; n++)
		{
			screen.AppendFormat("  wave {0}:", n);
			foreach (Enemy enemy in cores[n].enemyList)
			{
				screen.AppendFormat(" {0}{1} at ({2},{3})", enemy.isBoss ? "boss " : "", enemy.Value, enemy.location.x, enemy.location.y);
			}
			screen.Append("\n");
		}

		AudioSource sfx = Find("GameSceneSound").GetComponent<AudioSource>();
		if (sfx.oneShots.Count > 0)
		{
			screen.AppendFormat("  sounds: {0}\n", string.Join(", ", sfx.oneShots.ConvertAll(clip => clip.name)));
			sfx.oneShots.Clear();
		}
		AudioSource bgm = Find("BgmSoundManager").GetComponent<AudioSource>();
		screen.AppendFormat("  music: {0}\n", bgm.isPlaying && bgm.mute == false ? bgm.clip.name : "off");

		Transform popups = Find("Popups").transform;
		for (int i = 0; i < popups.childCount; i++)
		{
			if (popups.GetChild(i).gameObject.activeSelf)
			{
				screen.AppendFormat("  popup: {0}\n", popups.GetChild(i).name.Replace("(Clone)", ""));
			}
		}
		return screen.ToString();
	}
}
