// Stand-in for the game engine's assets and Resources folder (not the real engine): textures and
// clips hold no data; Resources gives registered objects or text files beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;

		public Texture(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object
	{
		readonly string mText;

		public TextAsset(string text)
		{
			mText = text;
		}

		public string text
		{
			get { return mText; }
		}
	}

	public class AudioClip : Object
	{
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		// Makes Load(path) return obj.
		public static void Register(string path, Object obj)
		{
			registered[path] = obj;
		}

		// The object registered under path, else a TextAsset of the file Resources/<path>.<ext>
		// beside the program, else null.
		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out Object obj)) return obj;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
			if (files.Length == 0) return null;
			Array.Sort(files, StringComparer.Ordinal);
			TextAsset asset = new TextAsset(File.ReadAllText(files[0]));
			asset.name = Path.GetFileName(path);
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			Object obj = Load(path);
			if (obj is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
			return obj as T;
		}
	}
}
