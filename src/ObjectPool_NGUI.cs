/*
 * Pools inactive clones of component prefabs so they can be reused instead of made again.
 * objectLookup holds, per prefab, the idle clones kept under the pool object, and prefabLookup
 * links each spawned clone back to its prefab. A prefab is pooled only after CreatePool_NGUI has
 * added its key: Spawn_NGUI then takes an idle clone or makes a new one, and Recycle_NGUI
 * deactivates it and returns it to its list. Spawns of prefabs without a pool are plain
 * instantiations, and recycling such an object destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
 
public sealed class ObjectPool_NGUI : MonoBehaviour
{
	Dictionary<Component, List<Component>> objectLookup = new Dictionary<Component, List<Component>>();
	/// <summary>
	/// Holds only clones that are out of the pool right now; this entry is what lets Recycle_NGUI
	/// return a clone instead of destroying it.
	/// </summary>
	Dictionary<Component, Component> prefabLookup = new Dictionary<Component, Component>();
 
	static ObjectPool_NGUI _instance;
 
	void Awake()
	{
		// A pool placed in the scene takes the role of the singleton; a later Awake on another
		// pool would replace it.
		_instance = this;
	}
 
	public static ObjectPool_NGUI instance
	{
		get
		{
			if(null != _instance)
				return _instance;
 
			// Made on first use, under the transform from ObjectPoolRoot_NGUI, with local
			// position, rotation and scale reset.
			_instance = new GameObject("_ObjectPool_NGUI")
            {
				transform={ parent = ObjectPoolRoot_NGUI.tr, localPosition=Vector3.zero, localRotation=Quaternion.identity, localScale=Vector3.one}
			}.AddComponent<ObjectPool_NGUI>();
 
			return _instance;
		}
	}
 
	public static void Clear_NGUI()
	{
		// Only the lookups are emptied; pooled GameObjects stay in the scene, and clones spawned
		// earlier are destroyed, not pooled, when recycled later.
		instance.objectLookup.Clear();
		instance.prefabLookup.Clear();
	}
 
	/// <summary>
	/// Create a pool.
	/// </summary>
	public static void CreatePool_NGUI<T>(T prefab) where T : Component
	{
		if (!instance.objectLookup.ContainsKey(prefab))
		{
			instance.objectLookup.Add(prefab, new List<Component>());
		}
	}
 
	public static void CreatePool_NGUI<T>(T prefab, int preLoadCount) where T : Component
    {
        if (!instance.objectLookup.ContainsKey(prefab))
        {
            instance.objectLookup.Add(prefab, new List<Component>());

            // Preloading happens only when the pool is new; calling this again for an existing
            // pool adds no clones.
            if (0 < preLoadCount)
                PreLoad_NGUI<T>(prefab, preLoadCount);
        }
    }

    public static bool PreLoad_NGUI<T>(T prefab, int preLoadCount) where T : Component
	{
		if (instance.objectLookup.ContainsKey(prefab))
		{
			for(int preCount = 0; preCount < preLoadCount; ++preCount)
			{
                // Preloaded clones start at the origin, then are parented under the pool and
                // deactivated so they wait idle.
                T clone = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as T;
				
				instance.objectLookup[prefab].Add(clone);
				clone.transform.parent = instance.transform;
				clone.gameObject.SetActive(false);
			}
			return true;
		}
		return false;
	}
 
 
	/// <summary>
	/// Spawn an instance.
	/// </summary>
	public static T Spawn_NGUI<T>(T prefab, Vector3 position, Quaternion rotation, Transform parent = null) where T : Component
	{
		if (instance.objectLookup.ContainsKey(prefab))
		{
			T clone = null;
			List<Component> list = instance.objectLookup[prefab];
			if(list.Count > 0)
			{
				// Entries that compare equal to null, such as clones destroyed while idle, are
				// removed and skipped until a usable one turns up or the list runs out.
				while(null == clone && list.Count > 0)
				{
					clone = list[0] as T;
					list.RemoveAt(0);
				}
				if(null != clone)
				{
					if(null != parent)
					{
						clone.transform.parent = parent;
					}
					else
					{
						clone.transform.parent = instance.transform;
					}
 
					// Position and rotation are local to the chosen parent, not world values.
					clone.transform.localPosition = position;
					clone.transform.localRotation = rotation;
					clone.gameObject.SetActive(true);
					
					instance.prefabLookup.Add(clone, prefab);
					return clone;
				}
			}
            
            // The pool is empty, so a fresh clone is made and placed as a reused one is: under the
            // chosen parent, at a local position and rotation.
            clone = Object.Instantiate(prefab, position, rotation);
			clone.transform.parent = null != parent ? parent : instance.transform;
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
 
			instance.prefabLookup.Add(clone, prefab);
			return clone;
		}
		// Untracked: recycling this clone destroys it.
		return Object.Instantiate(prefab, position, rotation) as T;
	}
 
	public static T Spawn_NGUI<T>(T prefab, Vector3 position) where T : Component
	{
		return Spawn_NGUI(prefab, position, Quaternion.identity);
	}
 
	public static T Spawn_NGUI<T>(T prefab) where T : Component
	{
		return Spawn_NGUI(prefab, Vector3.zero, Quaternion.identity);
	}
 
	/// <summary>
	/// Recycle the specified instance.
	/// </summary>
	public static void Recycle_NGUI<T>(T obj) where T : Component
	{
		if (instance.prefabLookup.ContainsKey(obj))
		{
			instance.objectLookup[instance.prefabLookup[obj]].Add(obj);
			instance.prefabLookup.Remove(obj);
			obj.transform.parent = instance.transform;
			obj.gameObject.SetActive(false);
		}
		else
			Destroy(obj.gameObject);
	}
 
	public static int Count_NGUI<T>(T prefab) where T : Component
	{
		if (instance.objectLookup.ContainsKey(prefab))
		{
			// Counts only idle clones; spawned ones are not included.
			return instance.objectLookup[prefab].Count;
		}
		return 0;
	}
}
 
public static class ObjectPool_NGUIExtensions
{
	public static void CreatePool_NGUI<T>(this T prefab) where T : Component
	{
		ObjectPool_NGUI.CreatePool_NGUI(prefab);
	}
 
    public static void CreatePool_NGUI<T>(this T prefab, int preLoadCount) where T : Component
    {
        ObjectPool_NGUI.CreatePool_NGUI(prefab, preLoadCount);
    }

    public static T Spawn_NGUI<T>(this T prefab, Vector3 position, Quaternion rotation, Transform parent) where T : Component
	{
		return ObjectPool_NGUI.Spawn_NGUI(prefab, position, rotation, parent);
	}
 
	/// <summary>
	/// With no parent given, the clone goes under the pool object.
	/// </summary>
	public static T Spawn_NGUI<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		return ObjectPool_NGUI.Spawn_NGUI(prefab, position, rotation);
	}
 
	public static T Spawn_NGUI<T>(this T prefab, Vector3 position) where T : Component
	{
		return ObjectPool_NGUI.Spawn_NGUI(prefab, position);
	}
 
	public static T Spawn_NGUI<T>(this T prefab) where T : Component
	{
		return ObjectPool_NGUI.Spawn_NGUI(prefab);
	}
 
	public static void Recycle_NGUI<T>(this T obj) where T : Component
	{
		ObjectPool_NGUI.Recycle_NGUI(obj);
	}
 
	public static int Count_NGUI<T>(T prefab) where T : Component
	{
		return ObjectPool_NGUI.Count_NGUI(prefab);
	}
}
