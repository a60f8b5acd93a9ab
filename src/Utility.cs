using System.Collections.Generic;
using UnityEngine;

public static class Utility
{
	/// <summary>
	/// The UI's screen size in pixels.
	/// </summary>
	public static Vector2 WindowSize = new Vector2(720f, 1280f);

	public static Camera MainCamera
	{
		get { return Camera.main; }
	}

	/// <summary>
	/// Depth first search below parent; null when no child has that name.
	/// </summary>
	public static Transform FindInChild(string name, Transform parent)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);

			if (child.name == name)
			{
				return child;
			}

			Transform found = FindInChild(name, child);
			if (found != null)
			{
				return found;
			}
		}

		return null;
	}

	/// <summary>
	/// Adds every T below parent, in hierarchy order.
	/// </summary>
	public static void FindComponentNSetList<T>(Transform parent, List<T> list) where T : Component
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			T component = child.GetComponent<T>();

			if (component != null)
			{
				list.Add(component);
			}

			FindComponentNSetList<T>(child, list);
		}
	}
}
