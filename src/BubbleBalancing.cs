/*
 * Inspector-tuned values that BubbleSpawner and Bubble read through read-only properties: spawn
 * counts and intervals, climb speed and drag ranges, overlap and separation radii, the limit on
 * same-type streaks and the depth given to spawn positions.
 */
using UnityEngine;

[AddComponentMenu("Game/Bubble Balancing")]
public class BubbleBalancing : MonoBehaviour
{
    /// <summary>
    /// Both ends are inclusive; BubbleSpawner adds one to the max because integer Random.Range
    /// excludes its upper bound.
    /// </summary>
    public int m_minSpawnCount = 1;
    public int m_maxSpawnCount = 3;
    public float m_minSpawnTime = 0.5f;
    public float m_maxSpawnTime = 2.5f;
    /// <summary>
    /// The minimum climb speed is also the floor that drag slows every spawned bubble down to.
    /// </summary>
    public float m_minClimbSpeed = 0.1f;
    public float m_maxClimbSpeed = 0.5f;
    public float m_minDrag = 0.05f;
    public float m_maxDrag = 0.25f;
    /// <summary>
    /// Radius tested around each spawn point; a point with any hit in the spawner's overlap mask
    /// gets no bubble that round.
    /// </summary>
    public float m_overlapTestRadius = 0.35f;
    /// <summary>
    /// A streak longer than this switches to another type. With 3, the first three bubbles of one
    /// type spawn and the fourth in a row is replaced.
    /// </summary>
    public int m_maxBubblesOfSameTypeInARow = 3;
    /// <summary>
    /// Written into the z of every spawn position.
    /// </summary>
    public float m_spawnPositionDepthOffset = 2.7f;
    public float m_separationRadius = 0.35f;

    public int minSpawnCount
    {
        get
        {
            return m_minSpawnCount;
        }
    }

    public int maxSpawnCount
    {
        get
        {
            return m_maxSpawnCount;
        }
    }

    public float minSpawnTime
    {
        get
        {
            return m_minSpawnTime;
        }
    }

    public float maxSpawnTime
    {
        get
        {
            return m_maxSpawnTime;
        }
    }

    public float minClimbSpeed
    {
        get
        {
            return m_minClimbSpeed;
        }
    }

    public float maxClimbSpeed
    {
        get
        {
            return m_maxClimbSpeed;
        }
    }

    public float minDrag
    {
        get
        {
            return m_minDrag;
        }
    }

    public float maxDrag
    {
        get
        {
            return m_maxDrag;
        }
    }

    public float overlapTestRadius
    {
        get
        {
            return m_overlapTestRadius;
        }
    }

    public int maxBubblesOfSameTypeInARow
    {
        get
        {
            return m_maxBubblesOfSameTypeInARow;
        }
    }

    public float spawnPositionDepthOffset
    {
        get
        {
            return m_spawnPositionDepthOffset;
        }
    }

    public float separationRadius
    {
        get
        {
            return m_separationRadius;
        }
    }
}
