// Stand-in for the game engine's scene loading (not the real engine): a scene is a builder the
// start program registers; loading one destroys every object and runs the builder.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static Scene active;
		static int? pending;

		public static void RegisterScene(int buildIndex, Action build)
		{
			builders[buildIndex] = build;
		}

		// Inside a frame the load happens at the end of that frame, otherwise at once.
		public static void LoadScene(int buildIndex)
		{
			if (Engine.inFrame) pending = buildIndex;
			else Load(buildIndex);
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		internal static void RunPendingLoad()
		{
			if (pending is not int index) return;
			pending = null;
			Load(index);
		}

		static void Load(int buildIndex)
		{
			if (!builders.TryGetValue(buildIndex, out Action build))
			{
				Debug.LogError("LoadScene: no scene registered with build index " + buildIndex);
				return;
			}
			Engine.DestroyAll();
			active = new Scene { buildIndex = buildIndex };
			build();
		}
	}
}
