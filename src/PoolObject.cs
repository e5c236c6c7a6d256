using UnityEngine;

/// <summary>
/// Marks an object of a GameObjectPool as free or taken.
/// </summary>
[AddComponentMenu("Game/Pool Object")]
public class PoolObject : MonoBehaviour
{
    private bool m_availableForReuse;

    /// <summary>
    /// Setting it true deactivates the object and hands it back to its pool; false means taken.
    /// </summary>
    public bool isAvailableForReuse
    {
        get { return m_availableForReuse; }
        set
        {
            m_availableForReuse = value;
            if (value)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
