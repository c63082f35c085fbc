// Stand-in for the object pool add-on (Spawn / Recycle / ObjectPoolExtensions): prefab.Spawn()
// returns an active copy, reusing one that was recycled from the same prefab; Recycle() hides a
// copy and keeps it for the next Spawn. An object that did not come from Spawn is destroyed.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
	static Dictionary<Component, List<Component>> sPooled = new Dictionary<Component, List<Component>>();
	static Dictionary<Component, Component> sPrefabOf = new Dictionary<Component, Component>();

	public static T Spawn<T>(this T prefab) where T : Component
	{
		List<Component> pooled;
		if (sPooled.TryGetValue(prefab, out pooled))
		{
			while (pooled.Count > 0)
			{
				T reused = (T)pooled[pooled.Count - 1];
				pooled.RemoveAt(pooled.Count - 1);
				// A kept copy may have gone with its scene.
				if (reused == null) continue;
				reused.gameObject.SetActive(true);
				return reused;
			}
		}
		T obj = (T)Object.Instantiate(prefab);
		obj.gameObject.SetActive(true);
		sPrefabOf[obj] = prefab;
		return obj;
	}

	public static void Recycle<T>(this T obj) where T : Component
	{
		Component prefab;
		if (!sPrefabOf.TryGetValue(obj, out prefab))
		{
			Object.Destroy(obj.gameObject);
			return;
		}
		List<Component> pooled;
		if (!sPooled.TryGetValue(prefab, out pooled))
		{
			pooled = new List<Component>();
			sPooled[prefab] = pooled;
		}
		obj.gameObject.SetActive(false);
		if (!pooled.Contains(obj)) pooled.Add(obj);
	}
}
