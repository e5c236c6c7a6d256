using UnityEngine;

/// <summary>
/// Spawns shooting stars from its GameObjectPool (on the same object) when the chain factor rises;
/// each star hands itself back at the end of its animation.
/// </summary>
[AddComponentMenu("Game/Shooting Star Spawner")]
public class ShootingStarSpawner : MonoBehaviour
{
    public GameObject m_prefab;
    public int m_initialPoolCapacity = 4;
    public int m_maxPoolObjects = 8;
    /// <summary>
    /// Each star is turned by a random angle within plus or minus this many degrees.
    /// </summary>
    public float m_rotationVariance = 15.0f;

    private GameObjectPool m_pool;
    private string m_poolName;

    /// <summary>
    /// factor - 1 stars, each at a random point in the upper half of the camera view.
    /// </summary>
    public void Spawn(int factor)
    {
        PlayerCamera playerCamera = GameManager.playerCamera;
        Vector3 cameraPosition = playerCamera.position;
        Vector3 extents = playerCamera.bounds.extents;

        for (int i = 1; i < factor; ++i)
        {
            GameObject go = m_pool.GetGameObject(m_poolName);
            if (!go)
            {
                game.Log.Warning("No more shooting stars in pool!");
                return;
            }

            Vector2 position = new Vector2(
                cameraPosition.x + Random.Range(-extents.x, extents.x),
                cameraPosition.y + Random.Range(0.0f, extents.y));

            ShootingStar star = go.GetComponent<ShootingStar>();
            if (star)
            {
                star.Show(position, Random.Range(-m_rotationVariance, m_rotationVariance));
            }
        }
    }

    private void Start()
    {
        m_pool = GetComponent<GameObjectPool>();
        m_poolName = m_prefab.name;
        m_pool.CreatePool(m_prefab, m_poolName, transform, m_initialPoolCapacity, m_maxPoolObjects);
    }
}
