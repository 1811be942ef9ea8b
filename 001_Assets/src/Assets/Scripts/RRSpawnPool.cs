using System.Collections.Generic;
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

/// <summary>
/// Spawns the things the game creates over and over (effects, explosions, shells, weapons, ragdolls, indicators).
/// A despawned instance is kept, inactive, and handed out again the next time its prefab is spawned, instead of instantiating a new one.
/// Spawn returns the same type as the prefab passed in: a GameObject for a GameObject, the instance's component for a component.
/// </summary>
public class RRSpawnPool : Manager<RRSpawnPool>
{
	private class SpawnedInstance
	{
		public readonly Object prefab;
		public readonly Object instance;

		public SpawnedInstance(Object prefab, Object instance)
		{
			this.prefab = prefab;
			this.instance = instance;
		}
	}

	// Despawned instances waiting to be reused, by the prefab they were made from.
	private readonly Dictionary<Object, Stack<Object>> freeInstances = new Dictionary<Object, Stack<Object>>();

	// Instances that are out in the game right now, by their gameObject.
	private readonly Dictionary<GameObject, SpawnedInstance> spawnedInstances = new Dictionary<GameObject, SpawnedInstance>();

	private Transform despawnedContainer;

	public bool IsRRInitializedForPlaythrough { get; private set; }

	public bool RRInitializeForPlaythrough()
	{
		if (IsRRInitializedForPlaythrough)
		{
			return true;
		}
		ForgetDestroyedInstances();
		IsRRInitializedForPlaythrough = true;
		return true;
	}

	/// <summary>
	/// Destroys every instance waiting in the pool, and stops keeping track of the ones still out in the game (they go with their scene).
	/// </summary>
	public bool RRTeardownForPlaythrough()
	{
		foreach (Stack<Object> instances in freeInstances.Values)
		{
			foreach (Object instance in instances)
			{
				if (instance != null)
				{
					Destroy(GameObjectOf(instance));
				}
			}
		}
		freeInstances.Clear();
		spawnedInstances.Clear();
		IsRRInitializedForPlaythrough = false;
		return true;
	}

	public Object Spawn(Object prefab, bool activate = true)
	{
		if (prefab == null)
		{
			PDLogger.LogWarning(this, "Asset-Attempted to spawn a null prefab.");
			return null;
		}
		Transform prefabTransform = GameObjectOf(prefab).transform;
		return Spawn(prefab, prefabTransform.position, prefabTransform.rotation, activate);
	}

	public Object Spawn(Object prefab, Vector3 position, Quaternion rotation, bool activate = true)
	{
		if (prefab == null)
		{
			PDLogger.LogWarning(this, "Asset-Attempted to spawn a null prefab.");
			return null;
		}

		Object instance = TakeFreeInstance(prefab);
		GameObject instanceGameObject;
		if (instance == null)
		{
			instance = Instantiate(prefab, position, rotation);
			instanceGameObject = GameObjectOf(instance);
			instanceGameObject.name = GameObjectOf(prefab).name;
		}
		else
		{
			instanceGameObject = GameObjectOf(instance);
			instanceGameObject.transform.SetParent(null);
			instanceGameObject.transform.position = position;
			instanceGameObject.transform.rotation = rotation;
		}

		spawnedInstances[instanceGameObject] = new SpawnedInstance(prefab, instance);
		instanceGameObject.SetActive(activate);
		return instance;
	}

	/// <summary>
	/// Puts a spawned instance away so it can be spawned again. Objects that didn't come from the pool are destroyed.
	/// </summary>
	public void Despawn(GameObject instanceGameObject)
	{
		if (instanceGameObject == null)
		{
			return;
		}

		SpawnedInstance spawned;
		if (!spawnedInstances.TryGetValue(instanceGameObject, out spawned))
		{
			Destroy(instanceGameObject);
			return;
		}
		spawnedInstances.Remove(instanceGameObject);

		instanceGameObject.SetActive(false);
		instanceGameObject.transform.SetParent(DespawnedContainer);

		Stack<Object> instances;
		if (!freeInstances.TryGetValue(spawned.prefab, out instances))
		{
			instances = new Stack<Object>();
			freeInstances.Add(spawned.prefab, instances);
		}
		instances.Push(spawned.instance);
	}

	private Object TakeFreeInstance(Object prefab)
	{
		Stack<Object> instances;
		if (!freeInstances.TryGetValue(prefab, out instances))
		{
			return null;
		}
		while (instances.Count > 0)
		{
			Object instance = instances.Pop();
			if (instance != null)
			{
				return instance;
			}
		}
		return null;
	}

	private void ForgetDestroyedInstances()
	{
		List<GameObject> destroyed = new List<GameObject>();
		foreach (GameObject instanceGameObject in spawnedInstances.Keys)
		{
			if (instanceGameObject == null)
			{
				destroyed.Add(instanceGameObject);
			}
		}
		for (int i = 0; i < destroyed.Count; i++)
		{
			spawnedInstances.Remove(destroyed[i]);
		}
	}

	private Transform DespawnedContainer
	{
		get
		{
			if (despawnedContainer == null)
			{
				despawnedContainer = new GameObject("Despawned Objects").transform;
				despawnedContainer.SetParent(transform);
			}
			return despawnedContainer;
		}
	}

	private static GameObject GameObjectOf(Object obj)
	{
		GameObject gameObject = obj as GameObject;
		if (gameObject != null)
		{
			return gameObject;
		}
		return ((Component)obj).gameObject;
	}
}
