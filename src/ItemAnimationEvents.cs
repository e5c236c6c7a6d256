/// <summary>
/// Raises m_consumeEnd when OnConsumeAnimationEnd is called. Item subscribes to release itself
/// after its consume animation.
/// </summary>
[UnityEngine.AddComponentMenu("Game/Item Animation Events")]
public class ItemAnimationEvents : UnityEngine.MonoBehaviour
{
	//
	// Events
	//

	public delegate void HandleEvent();
	public event HandleEvent m_consumeEnd;

	//
	// Methods
	//
	public void OnConsumeAnimationEnd()
	{
		if (m_consumeEnd != null) m_consumeEnd();
	}
}
