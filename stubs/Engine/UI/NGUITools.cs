// Stand-in for the UI kit's NGUITools (not the real kit): AddChild and GetActive.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of prefab under parent, keeping the prefab's local position and scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab, parent.transform) as GameObject;
		if (go != null)
		{
			go.transform.localPosition = prefab.transform.localPosition;
			go.transform.localScale = prefab.transform.localScale;
		}
		return go;
	}

	public static bool GetActive(Behaviour b)
	{
		return b != null && b.enabled && b.gameObject.activeInHierarchy;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}
