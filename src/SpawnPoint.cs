using UnityEngine;

/// <summary>
/// Marks a place where BubbleSpawner may spawn bubbles; read once and then deactivated.
/// </summary>
[AddComponentMenu("Game/Spawn Point")]
public class SpawnPoint : MonoBehaviour
{
    public Vector3 position
    {
        get { return transform.position; }
    }
}
