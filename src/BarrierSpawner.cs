using UnityEngine;

/// <summary>
/// Has no members of its own: GameState and GameManager use only its gameObject and enabled.
/// </summary>
[AddComponentMenu("Game/Barrier Spawner")]
public class BarrierSpawner : MonoBehaviour
{
}
