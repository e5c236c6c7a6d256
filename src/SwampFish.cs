using UnityEngine;

/// <summary>
/// Has no members of its own: GameState and GameManager use only its gameObject and enabled.
/// </summary>
[AddComponentMenu("Game/Swamp Fish")]
public class SwampFish : MonoBehaviour
{
}
