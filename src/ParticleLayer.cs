/*
 * Copies the sprite's sorting layer and order to the particle renderer, so particles draw in the
 * same slot.
 */
using UnityEngine;

[RequireComponent (typeof (SpriteRenderer))]
[RequireComponent (typeof (ParticleSystem))]
public class ParticleLayer : MonoBehaviour
{
	void Start ()
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		particleSystem.renderer.sortingLayerID = sprite.sortingLayerID;
		particleSystem.renderer.sortingOrder = sprite.sortingOrder;
	}
}
