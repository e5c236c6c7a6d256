/*
 * Places a pooled shooting star at a spawn point with a rotation offset from its starting angle,
 * then plays its appear animation. On the animation's end event it deactivates itself and marks
 * its PoolObject reusable.
 */
using UnityEngine;

[AddComponentMenu("Game/Shooting Star")]
public class ShootingStar : MonoBehaviour
{
	private Transform m_transform;
	private Animator m_animator;
	private PoolObject m_poolObject;
	private readonly int APPEAR_ANIM = Animator.StringToHash("Appear");
	private float m_initialRotation;

	public void Show(Vector2 spawnPosition, float rotationVariance)
	{
		Vector3 pos = m_transform.position;
		pos.x = spawnPosition.x;
		pos.y = spawnPosition.y;
		m_transform.position = pos;

		// Resetting to the angle captured in Awake before rotating keeps variance from building up
		// across reuses; for example, an initial angle of 30 with a variance of -10 gives 20
		// degrees.
		transform.eulerAngles = new Vector3(0, 0, m_initialRotation);
		m_transform.Rotate(0, 0, rotationVariance);

		m_animator.Play(APPEAR_ANIM, 0, 0);
	}

	private void OnAnimationEnd()
	{
		gameObject.SetActive(false);
		// The PoolObject is fetched lazily and may be missing, in which case the star is only
		// deactivated.
		if(m_poolObject == null)
		{
			m_poolObject = GetComponent<PoolObject>();
		}

		if(m_poolObject != null)
		{
			m_poolObject.isAvailableForReuse = true;
		}
	}

	private void Awake()
	{
		m_transform = transform;
		m_animator = GetComponent<Animator>();
		m_initialRotation = m_transform.eulerAngles.z;
	}
}
