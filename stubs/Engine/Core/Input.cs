// Stand-in for the game engine's keyboard Input (not the real engine): keys are pressed by the
// start program with SimulateKeyDown.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	public static class Input
	{
		static HashSet<KeyCode> pending = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();

		// True during the frame the key went down.
		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		// The key counts as pressed down during the next Engine.Tick only.
		public static void SimulateKeyDown(KeyCode key)
		{
			pending.Add(key);
		}

		internal static void BeginFrame()
		{
			(down, pending) = (pending, down);
			pending.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
		}
	}
}
