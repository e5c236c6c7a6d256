/*
 * Inspector-set tuning values for the player, exposed through read-only properties and read by
 * PlayerControl for horizontal placement, upward forces, drag, speed limits and death impulses.
 */
using UnityEngine;
using System;

[AddComponentMenu("Game/Player Balancing")]
public class PlayerBalancing : MonoBehaviour
{

    /// <summary>
    /// Where the player settles across the camera width, from 0 at the left edge to 1 at the right;
    /// 0.23 on a view 16 wide puts it 3.68 from the left edge.
    /// </summary>
    [Range(0, 1)]
    public float m_offsetRatio = 0.23f;

    /* Upwards acceleration. */
    public float m_initialUpwardsForce = 60f;
    /// <summary>
    /// The force ramps from m_initialUpwardsForce to this value over m_upwardsForceTapCount
    /// impulses; a tap count of 0 or less skips the ramp and uses this value at once.
    /// </summary>
    public float m_upwardsForce = 120f;
    public int m_upwardsForceTapCount = 4;

    /* AddForce is rigged to push the player upwards decelerate the player during the 2nd phase of his climb. */
    public float m_upwardsDrag = 3f;

    /* Vertical speed. */
    public float m_maxClimbSpeed = 4.5f;
    /// <summary>
    /// Negative because it is the lower bound of the vertical clamp while flying.
    /// </summary>
    public float m_maxDiveSpeed = -3f;

    /* Those velocities are added when impact. */
    public Vector2 m_eatBeginImpulse = new Vector2(0, 0);
    /// <summary>
    /// Each is applied as force right after velocity is zeroed, so the resulting arc is the same
    /// every time; the explosion pushes right and up.
    /// </summary>
    public Vector2 m_eatEndImpulse = new Vector2(0, 0);
    public Vector2 m_explosionImpulse = new Vector2(15, 65);

    public float offsetRatio
    {
        get { return m_offsetRatio; }
    }

    public float initialUpwardsForce
    {
        get { return m_initialUpwardsForce; }
    }

    public float upwardsForce
    {
        get { return m_upwardsForce; }
    }

    public int upwardsForceTapCount
    {
        get { return m_upwardsForceTapCount; }
    }

    public float upwardsDrag
    {
        get { return m_upwardsDrag; }
    }

    public float maxClimbSpeed
    {
        get { return m_maxClimbSpeed; }
    }

    public float maxDiveSpeed
    {
        get { return m_maxDiveSpeed; }
    }

    public Vector2 eatBeginImpulse
    {
        get { return m_eatBeginImpulse; }
    }

    public Vector2 eatEndImpulse
    {
        get { return m_eatEndImpulse; }
    }

    public Vector2 explosionImpulse
    {
        get { return m_explosionImpulse; }
    }
}
