// Stand-in for PoolManager: named pools (PoolManager.Pools[name]) that spawn and despawn copies of prefabs.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

    // EngineHost.Reset destroys every object, so the pools are forgotten with them.
    static PoolManager() { EngineHost.resetters.Add(Pools.Clear); }
}

public class SpawnPoolsDict
{
    readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

    // The pool of that name, made on first access (and made again if its group object was destroyed, as by a level load).
    public SpawnPool this[string poolName]
    {
        get
        {
            SpawnPool pool;
            if (!pools.TryGetValue(poolName, out pool) || pool.group == null)
            {
                pool = new SpawnPool(poolName);
                pools[poolName] = pool;
            }
            return pool;
        }
    }

    // Host side: forget every pool.
    public void Clear() { pools.Clear(); }
}

public class SpawnPool
{
    class Instance { public Transform transform, prefab; public bool spawned; }

    public readonly string poolName;
    // The object every spawned copy is put under.
    public readonly Transform group;
    readonly List<Instance> instances = new List<Instance>();

    public SpawnPool(string poolName)
    {
        this.poolName = poolName;
        group = new GameObject(poolName).transform;
    }

    // A despawned copy of the prefab if there is one, else a new copy; at the prefab's pose, put under group, activated, sent OnSpawned.
    public Transform Spawn(Transform prefab)
    {
        instances.RemoveAll(i => i.transform == null);
        Instance inst = instances.Find(i => !i.spawned && object.ReferenceEquals(i.prefab, prefab));
        if (inst == null)
        {
            GameObject copy = (GameObject)Object.Instantiate(prefab.gameObject);
            inst = new Instance { transform = copy.transform, prefab = prefab };
            instances.Add(inst);
        }
        inst.spawned = true;
        inst.transform.parent = group;
        inst.transform.position = prefab.position;
        inst.transform.rotation = prefab.rotation;
        inst.transform.gameObject.SetActiveRecursively(true);
        inst.transform.gameObject.SendMessage("OnSpawned");
        return inst.transform;
    }

    // Deactivates the object and keeps it for a later Spawn of its prefab.
    public void Despawn(Transform t)
    {
        if (t == null) return;
        Instance inst = instances.Find(i => object.ReferenceEquals(i.transform, t));
        if (inst == null)
        {
            Debug.Log("PoolManager: " + t.name + " was not spawned by pool " + poolName + "; it is kept but never reused");
            inst = new Instance { transform = t, prefab = null };
            instances.Add(inst);
        }
        inst.spawned = false;
        t.gameObject.SetActiveRecursively(false);
    }

    // Host side: the copies out in the game and those waiting for reuse.
    public List<Transform> Spawned { get { return Select(true); } }
    public List<Transform> Despawned { get { return Select(false); } }

    List<Transform> Select(bool spawned)
    {
        List<Transform> list = new List<Transform>();
        foreach (Instance i in instances)
            if (i.transform != null && i.spawned == spawned) list.Add(i.transform);
        return list;
    }
}
