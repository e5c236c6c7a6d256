/*
 * Declares a component listed under the Game/Barrier Spawner menu entry, with no fields or methods
 * of its own.
 */
using UnityEngine;

[AddComponentMenu("Game/Barrier Spawner")]
public class BarrierSpawner : MonoBehaviour
{
}
