/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;

[AddComponentMenu("Game/Swamp Fish")]
public class SwampFish : MonoBehaviour
{
}
