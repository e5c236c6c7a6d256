using UnityEngine;

/// <summary>
/// The pieces of the player when it bursts. The parts are listed in m_parts (inactive children
/// with a Rigidbody2D, tag Frog), since they are switched on only by Explode.
/// </summary>
[AddComponentMenu("Game/Exploding Frog")]
public class ExplodingFrog : MonoBehaviour
{
    public FrogPart[] m_parts;
    public float m_force = 300.0f;

    /// <summary>
    /// Moves to the position, activates every part and pushes each away from the centre.
    /// </summary>
    public void Explode(Vector3 position)
    {
        gameObject.SetActive(true);
        transform.position = position;

        Vector2 centre = position;
        for (int i = 0; i < m_parts.Length; ++i)
        {
            FrogPart part = m_parts[i];
            part.gameObject.SetActive(true);

            Vector2 direction = (Vector2)part.transform.position - centre;
            // A part sitting on the centre flies straight up.
            direction = direction.sqrMagnitude > 0.0f ? direction.normalized : Vector2.up;

            Rigidbody2D body = part.GetComponent<Rigidbody2D>();
            body.isKinematic = false;
            body.velocity = Vector2.zero;
            body.AddForce(direction * m_force);
        }
    }
}
