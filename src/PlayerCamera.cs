/*
 * Gives the visible rectangle of an orthographic camera and its edge points in world space, which
 * the parallax layers and the player use for placement and limits.
 */
using UnityEngine;

/* This is the player's camera, not the camera behind the scenes */

[AddComponentMenu("Game/Player Camera")]
[RequireComponent (typeof (Camera))]
public class PlayerCamera : MonoBehaviour
{
    private Transform m_transform;

    void Awake ()
    {
        m_transform = transform;

        Camera camera = this.camera;
        // orthographicSize is half the view height; size 5 with aspect 1.6 gives bounds 16 by 10
        // and extents 8 by 5. This is computed once, so later changes to size or aspect are not
        // reflected.
        bounds = new Bounds(Vector3.zero, new Vector3(camera.orthographicSize * camera.aspect * 2.0f, camera.orthographicSize * 2.0f, 0.0f));
    }

    public Bounds bounds { get; private set; }

    public Vector3 position
    {
        get { return m_transform.position; }
    }

    /// <summary>
    /// Each edge is offset from the current transform, so it follows the camera; the conversion to
    /// Vector2 drops z.
    /// </summary>
    public Vector2 topPosition
    {
        get
        {
            Vector3 position = m_transform.position;
            position.y += bounds.extents.y;

            return position;
        }
    }

    public Vector2 bottomPosition
    {
        get
        {
            Vector3 position = m_transform.position;
            position.y -= bounds.extents.y;

            return position;
        }
    }

    public Vector2 leftPosition
    {
        get
        {
            Vector3 position = m_transform.position;
            position.x -= bounds.extents.x;

            return position;
        }
    }

    public Vector2 rightPosition
    {
        get
        {
            Vector3 position = m_transform.position;
            position.x += bounds.extents.x;

            return position;
        }
    }
}
