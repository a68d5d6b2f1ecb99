// Stand-in for the PathologicalGames PoolManager Unity asset: named pools that keep despawned instances for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	/// <summary>
	/// The pools by name. A scene would hold them; here a pool is made on first use, and made
	/// again once the scene that held it is gone.
	/// </summary>
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool) || pool == null)
					pools[poolName] = pool = new GameObject(poolName).AddComponent<SpawnPool>();
				return pool;
			}
		}
	}

	/// <summary>
	/// Instances are kept under the pool's GameObject. Spawn reuses a despawned instance of the prefab or
	/// clones a new one; OnSpawned and OnDespawned are sent to the instance and its children.
	/// </summary>
	public class SpawnPool : MonoBehaviour
	{
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

		public Transform Spawn(Transform prefab)
		{
			List<Transform> free;
			if (!despawned.TryGetValue(prefab, out free))
				despawned[prefab] = free = new List<Transform>();
			free.RemoveAll(t => t == null);
			Transform instance;
			if (free.Count > 0)
			{
				instance = free[0];
				free.RemoveAt(0);
			}
			else
			{
				instance = Instantiate(prefab.gameObject).transform;
				instance.SetParent(transform);
				prefabOf[instance] = prefab;
			}
			instance.gameObject.SetActive(true);
			instance.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			instance.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.SetParent(transform);
			despawned[prefabOf[instance]].Add(instance);
		}
	}
}
