using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools of inactive copies of a prefab. Each copy carries a PoolObject that tells whether it
/// is free.
/// </summary>
[AddComponentMenu("Game/Game Object Pool")]
public class GameObjectPool : MonoBehaviour
{
    private class Pool
    {
        public GameObject prefab;
        public Transform parent;
        public int maxObjects;
        public Func<GameObject, GameObject> create;
        public List<PoolObject> objects;
    }

    private Dictionary<string, Pool> m_pools = new Dictionary<string, Pool>();

    /// <summary>
    /// Makes the pool and initialCapacity objects at once (never more than maxObjects). Each object
    /// is made by create(prefab), or Instantiate when create is null, parented under parent and left
    /// inactive.
    /// </summary>
    public void CreatePool(GameObject prefab, string name, Transform parent, int initialCapacity, int maxObjects, Func<GameObject, GameObject> create = null)
    {
        Pool pool = new Pool();
        pool.prefab = prefab;
        pool.parent = parent;
        pool.maxObjects = maxObjects;
        pool.create = create;
        pool.objects = new List<PoolObject>(maxObjects > 0 ? maxObjects : 0);
        m_pools.Add(name, pool);

        int count = Mathf.Min(initialCapacity, maxObjects);
        for (int i = 0; i < count; ++i)
        {
            AddObject(pool);
        }
    }

    /// <summary>
    /// A free object of the named pool, activated and marked taken; a new one is made while the pool
    /// is below its maxObjects. Null when the pool is exhausted or unknown.
    /// </summary>
    public GameObject GetGameObject(string name)
    {
        Pool pool;
        if (name == null || !m_pools.TryGetValue(name, out pool))
        {
            return null;
        }

        PoolObject found = null;
        for (int i = pool.objects.Count - 1; i >= 0; --i)
        {
            if (pool.objects[i].isAvailableForReuse)
            {
                found = pool.objects[i];
                break;
            }
        }

        if (found == null && pool.objects.Count < pool.maxObjects)
        {
            found = AddObject(pool);
        }

        if (found == null)
        {
            return null;
        }

        found.isAvailableForReuse = false;
        found.gameObject.SetActive(true);
        return found.gameObject;
    }

    private PoolObject AddObject(Pool pool)
    {
        GameObject go = pool.create != null ? pool.create(pool.prefab) : Instantiate(pool.prefab) as GameObject;
        go.transform.parent = pool.parent;

        PoolObject poolObject = go.GetComponent<PoolObject>();
        if (poolObject == null)
        {
            poolObject = go.AddComponent<PoolObject>();
        }

        // Setting it free also deactivates it.
        poolObject.isAvailableForReuse = true;
        pool.objects.Add(poolObject);
        return poolObject;
    }
}
