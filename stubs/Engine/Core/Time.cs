// Stand-in for the game engine's Time (not the real engine): set by Engine.Tick.
namespace UnityEngine
{
	public static class Time
	{
		// Seconds of the current frame.
		public static float deltaTime { get; internal set; }

		// Seconds of game time since the start.
		public static float time { get; internal set; }

		// Frames run so far (Engine.Tick calls).
		public static int frameCount { get; internal set; }
	}
}
