/*
 * Declares a component listed under the Game/Barrier Balancing menu entry, with no fields or
 * methods of its own.
 */
using UnityEngine;

[AddComponentMenu("Game/Barrier Balancing")]
public class BarrierBalancing : MonoBehaviour
{
}
