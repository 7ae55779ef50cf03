// Stand-in for the SimplePool script: per prefab, a pool of inactive clones reused by Spawn and filled by Despawn.
using System.Collections.Generic;
using UnityEngine;

public static class SimplePool
{
	static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
	static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	public static void Preload(GameObject prefab, int qty = 1)
	{
		GameObject[] made = new GameObject[qty];
		for (int i = 0; i < qty; i++) made[i] = Spawn(prefab, Vector3.zero, Quaternion.identity);
		for (int i = 0; i < qty; i++) Despawn(made[i]);
	}

	// A pooled clone if one is free, else a new clone; placed and made active.
	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		Stack<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new Stack<GameObject>();
			pools[prefab] = pool;
		}
		GameObject obj = null;
		while (obj == null && pool.Count > 0) obj = pool.Pop();
		if (obj == null)
		{
			obj = Object.Instantiate(prefab, pos, rot);
			prefabOf[obj] = prefab;
		}
		else
		{
			obj.transform.position = pos;
			obj.transform.rotation = rot;
		}
		obj.SetActive(true);
		return obj;
	}

	// Back to its pool, inactive; an object not from a pool is destroyed.
	public static void Despawn(GameObject obj)
	{
		GameObject prefab;
		if (prefabOf.TryGetValue(obj, out prefab))
		{
			obj.SetActive(false);
			pools[prefab].Push(obj);
		}
		else
		{
			Object.Destroy(obj);
		}
	}
}
