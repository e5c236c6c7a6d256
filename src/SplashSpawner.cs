using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns water splashes from its GameObjectPool (on the same object) and hands each back after
/// m_lifeTime seconds.
/// </summary>
[AddComponentMenu("Game/Splash Spawner")]
public class SplashSpawner : MonoBehaviour
{
    public GameObject m_prefab;
    public int m_initialPoolCapacity = 4;
    public int m_maxPoolObjects = 8;
    /// <summary>
    /// Seconds a splash stays before it returns to the pool.
    /// </summary>
    public float m_lifeTime = 1.0f;

    private GameObjectPool m_pool;
    private string m_poolName;
    private List<PoolObject> m_splashes = new List<PoolObject>();
    private List<float> m_timers = new List<float>();

    /// <summary>
    /// A splash at the position with the WaterTouch sound.
    /// </summary>
    public void Spawn(Vector3 position)
    {
        GameObject go = m_pool.GetGameObject(m_poolName);
        if (go)
        {
            go.transform.position = position;
            m_splashes.Add(go.GetComponent<PoolObject>());
            m_timers.Add(m_lifeTime);
        }
        else
        {
            game.Log.Warning("No more splashes in pool!");
        }

        GameManager.sfxPlayer.Play(game.SfxId.WaterTouch, position);
    }

    private void Start()
    {
        m_pool = GetComponent<GameObjectPool>();
        m_poolName = m_prefab.name;
        m_pool.CreatePool(m_prefab, m_poolName, transform, m_initialPoolCapacity, m_maxPoolObjects);
    }

    private void Update()
    {
        for (int i = m_splashes.Count - 1; i >= 0; --i)
        {
            m_timers[i] -= Time.deltaTime;
            if (m_timers[i] <= 0.0f)
            {
                m_splashes[i].isAvailableForReuse = true;
                m_splashes.RemoveAt(i);
                m_timers.RemoveAt(i);
            }
        }
    }
}
