/*
 * Pools scene copies by source prefab. Instantiate takes that prefab's most recently returned
 * inactive copy, or creates a new copy and records its prefab. Destroy deactivates a copy and
 * returns it to its prefab's list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the inactive copies of each prefab; Instantiate reuses one or makes a new copy.
/// </summary>
public static class GameObjectPool
{
	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
	static Dictionary<GameObject, GameObject> prefabOfCopy = new Dictionary<GameObject, GameObject>();

	public static T Instantiate<T>(GameObject prefab) where T : Component
	{
		if (pools.ContainsKey(prefab) == false)
		{
			pools.Add(prefab, new List<GameObject>());
		}

		List<GameObject> pool = pools[prefab];
		// Drops entries whose objects Unity has destroyed, such as on a scene change, because
		// those compare equal to null.
		pool.RemoveAll(go => go == null);

		GameObject copy;
		if (pool.Count > 0)
		{
			copy = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
		}
		else
		{
			copy = Object.Instantiate(prefab);
			prefabOfCopy.Add(copy, prefab);
		}

		copy.SetActive(true);
		return copy.GetComponent<T>();
	}

	public static void Destroy(GameObject go)
	{
		go.SetActive(false);

		GameObject prefab;
		// An object not made here is only deactivated, and a copy already in its pool is not added
		// twice.
		if (prefabOfCopy.TryGetValue(go, out prefab) && pools[prefab].Contains(go) == false)
		{
			pools[prefab].Add(go);
		}
	}
}
