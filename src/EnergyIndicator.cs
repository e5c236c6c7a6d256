using UnityEngine;

/// <summary>
/// Flashes at the energy bar when collected energy arrives; needs an Animator with a "Flash" state.
/// </summary>
[AddComponentMenu("GameUI/Energy Indicator")]
public class EnergyIndicator : MonoBehaviour
{
    private readonly int FLASH_ANIM = Animator.StringToHash("Flash");

    private Animator m_animator;

    /// <summary>
    /// Restarts the flash from its first frame.
    /// </summary>
    public void Show()
    {
        m_animator.Play(FLASH_ANIM, 0, 0.0f);
    }

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
    }
}
