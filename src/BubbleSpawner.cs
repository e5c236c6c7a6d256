/*
 * Spawns pooled bubbles at fixed spawn points on a random timer. Start moves the spawner to the
 * camera's right edge and records every SpawnPoint position. If there are none, it disables the
 * spawner. It also creates one pool per prefab. When the timer runs out, SpawnBubbles picks a
 * random number of distinct points and skips any that are already overlapped. For each point,
 * SpawnBubble picks a random type, limits streaks of one type, takes a bubble from that type's
 * pool and gives it fresh speed and drag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game/Bubble Spawner")]
public class BubbleSpawner : MonoBehaviour
{
    [Serializable]
    public class BubbleInfo
    {
        public GameObject prefab;
        public game.EnergyType energyType;

        /// <summary>
        /// Pool key set by CreatePools; it stays null for entries without a prefab, and SpawnBubble
        /// spawns nothing for those.
        /// </summary>
        public string name { get; set; }
    }

    public int m_initialPoolCapacity = 4;
    public int m_maxPoolObjects = 16;
    public BubbleInfo[] m_bubbles;
    public LayerMask m_overlapLayerMask;

    /// <summary>
    /// Prefixes pool names, so two entries sharing a prefab still get separate pools, for example
    /// 1_Bubble and 2_Bubble.
    /// </summary>
    private int m_nextPoolId = 1;
    private Transform m_transform;
    private GameObjectPool m_pool;
    private BubbleBalancing m_balancing;
    private Vector3[] m_spawnPoints;
    private List<int> m_spawnPointIndices;
    /// <summary>
    /// Two slots are enough because the spawn test only checks whether there is any hit at all.
    /// </summary>
    private Collider2D[] m_hits;
    /// <summary>
    /// Starts at zero, so the first Update already spawns a round.
    /// </summary>
    private float m_timer;
    /// <summary>
    /// Together with m_typeCount, this tracks the current run of same-type bubbles across rounds.
    /// </summary>
    private game.EnergyType m_lastType;
    private int m_typeCount;
    /// <summary>
    /// Counts bubbles created across all pools and sets each new bubble's sorting-order offset.
    /// </summary>
    private int m_bubbleCount;

    private void Awake()
	{
        m_transform = transform;
        m_pool = GetComponent<GameObjectPool>();
        m_hits = new Collider2D[2];
	}

    private void Start()
    {
        m_balancing = GameManager.bubbleBalancing;

        PlayerCamera playerCamera = GameManager.playerCamera;
        Vector3 cameraPosition = playerCamera.transform.position;
        Bounds cameraBounds = playerCamera.bounds;
        Vector3 position = m_transform.position;
        // x becomes the camera's x plus half its bounds width and y the camera's y; z keeps the
        // spawner's own value.
        position.x = cameraPosition.x;
        position.x += cameraBounds.extents.x;
        position.y = cameraPosition.y;
        m_transform.position = position;

        InitSpawnPoints();
        CreatePools(ref m_bubbles);

        m_lastType = game.EnergyType.Undefined;
        m_typeCount = 0;
    }

    private void Update()
    {
        m_timer -= Time.deltaTime;
        if (m_timer < 0.0f)
        {
            SpawnBubbles();
            m_timer = UnityEngine.Random.Range(m_balancing.minSpawnTime, m_balancing.maxSpawnTime);
        }
    }

    private void InitSpawnPoints()
    {
        SpawnPoint[] spawnPoints = FindObjectsOfType<SpawnPoint>();
        if (spawnPoints.Length > 0)
        {
            m_spawnPoints = new Vector3[spawnPoints.Length];
            for (int i = 0; i < spawnPoints.Length; ++i)
            {
                m_spawnPoints[i] = spawnPoints[i].position;
                // Only positions are kept; the SpawnPoint objects are switched off once read.
                spawnPoints[i].gameObject.SetActive(false);
            }

            m_spawnPointIndices = new List<int>(m_spawnPoints.Length);
        }
        else
            enabled = false;
    }

    private void CreatePools(ref BubbleInfo[] infos)
    {
        for (int i = 0; i < infos.Length; ++i)
        {
            BubbleInfo info = infos[i];
            if (info.prefab != null)
            {
                info.name = m_nextPoolId + "_" + info.prefab.name;
                m_pool.CreatePool(info.prefab, info.name, m_transform, m_initialPoolCapacity, m_maxPoolObjects, OnCreateBubble);
                ++m_nextPoolId;
            }
        }
    }

    private void SpawnBubbles()
    {
        m_spawnPointIndices.Clear();
        for (int i = 0; i < m_spawnPoints.Length; ++i)
            m_spawnPointIndices.Add(i);

        // Adds one for the exclusive upper bound, then caps the count at the number of points so
        // each point is used at most once per round.
        int count = UnityEngine.Random.Range(m_balancing.minSpawnCount, m_balancing.maxSpawnCount + 1);
        count = Mathf.Min(count, m_spawnPoints.Length);
        for (int i = 0; i < count; ++i)
        {
            // Removing the chosen index draws points without replacement.
            int pick = UnityEngine.Random.Range(0, m_spawnPointIndices.Count);
            int index = m_spawnPointIndices[pick];
            m_spawnPointIndices.RemoveAt(pick);

            Vector3 position = m_spawnPoints[index];
            position.z = m_balancing.spawnPositionDepthOffset;

            // A blocked point is skipped, not retried, so a round can spawn fewer bubbles than
            // count.
            int hitCount = Physics2D.OverlapCircleNonAlloc(position, m_balancing.overlapTestRadius, m_hits, (int)m_overlapLayerMask);
            if (hitCount == 0)
                SpawnBubble(position);
        }
    }

    private void SpawnBubble(Vector3 spawnPosition)
    {
        // Spawn bubble at random
        int index = UnityEngine.Random.Range(0, m_bubbles.Length);
        string bubbleName = m_bubbles[index].name;
        game.EnergyType type = m_bubbles[index].energyType;

        // First ensure that we haven't exceeded the limit
        if (m_lastType != type)
        {
            m_lastType = type;
            m_typeCount = 1;
        }
        else
        {
            ++m_typeCount;
            if (m_typeCount > m_balancing.maxBubblesOfSameTypeInARow)
            {
                // Find a bubble of another type
                for (int i = 0; i < m_bubbles.Length; ++i)
                {
                    if (m_bubbles[i].energyType != m_lastType)
                    {
                        bubbleName = m_bubbles[i].name;
                        m_lastType = m_bubbles[i].energyType;
                        m_typeCount = 1;
                        break;
                    }
                }
            }
        }

        // Spawn bubble
        if (bubbleName != null)
        {
            GameObject go = m_pool.GetGameObject(bubbleName);
            if (go)
            {
                Transform t = go.transform;
                t.position = spawnPosition;

                Bubble bubble = go.GetComponent<Bubble>();
                if (bubble)
                {
                    // ResetState runs before the new values are set. minSpeed is the balancing
                    // minimum, so drag slows the bubble only down to that floor.
                    bubble.ResetState();
                    bubble.climbSpeed = UnityEngine.Random.Range(m_balancing.minClimbSpeed, m_balancing.maxClimbSpeed);
                    bubble.minSpeed = m_balancing.minClimbSpeed;
                    bubble.drag = UnityEngine.Random.Range(m_balancing.minDrag, m_balancing.maxDrag);
                }
            }
            else
                game.Log.Warning("No more bubbles in pool!");
        }
    }

    /// <summary>
    /// Factory passed to every pool; each bubble it instantiates gets its own sorting-order offset.
    /// </summary>
    private GameObject OnCreateBubble(GameObject prefab)
    {
        GameObject bubble = Instantiate(prefab) as GameObject;

        //
        // All bubbles are created up front by the pool, so their sprites
        // could otherwise interleave with the sprites of other bubbles.
        // Offsetting the sorting order per bubble keeps each bubble's
        // sprites grouped together.
        //
        SpriteRenderer[] renderers = bubble.GetComponentsInChildren<SpriteRenderer>();
        // The offset is twice the creation count; for example, the third bubble created (count 2)
        // adds 4 to each of its renderers' orders.
        for (int count = renderers.Length, n = 0; n < count; ++n)
            renderers[n].sortingOrder = m_bubbleCount * 2 + renderers[n].sortingOrder;

        ++m_bubbleCount;

        return bubble;
    }
}
