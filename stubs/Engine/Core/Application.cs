// Stand-in for the game engine's Application, Screen and SleepTimeout (not the real engine).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// Set by Quit; the start program ends when it sees it.
		public static bool quitRequested;

		public static int targetFrameRate { get; set; }

		public static void Quit()
		{
			quitRequested = true;
		}

		// The folder named by GAME_SAVE_DIR (read on every call), else ~/.local/share/game-save;
		// created if missing.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				if (string.IsNullOrEmpty(dir))
				{
					string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					dir = Path.Combine(home, ".local", "share", "game-save");
				}
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
