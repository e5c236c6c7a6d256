/*
 * Moves this object left each frame by the player parallax scroll speed, and does nothing while
 * GameManager provides no parallax.
 */
using UnityEngine;

[AddComponentMenu("Game/Scroll Object")]
public class ScrollObject : MonoBehaviour 
{
	private Transform m_transform;
	private ParallaxMeta m_parallaxMeta;

	private void Start()
	{
		m_transform = transform;
		m_parallaxMeta = GameManager.playerParallax;
	}

	private void Update()
	{
		if(m_parallaxMeta)
		{
			Vector3 offset = m_transform.position;
			offset.x -= m_parallaxMeta.scrollSpeed * Time.deltaTime;
			m_transform.position = offset;
		}
	}
}
