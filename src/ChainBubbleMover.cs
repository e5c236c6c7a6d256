/*
 * Sets a UI element's height each frame to the fire or water energy ratio times the height it had
 * at Start. The height never drops below m_minHeight.
 */
using UnityEngine;
using game;

[AddComponentMenu("Game/Chain Bubble Mover")]
public class ChainBubbleMover : MonoBehaviour
{
    public EnergyType m_energyType = EnergyType.Water;
    public float m_minHeight;

    private RectTransform m_rectTransform;
    private EnergyManager m_energyManager;
    private Energy m_energy;
    private float m_startHeight;

    private void Start()
    {
        m_rectTransform = GetComponent<RectTransform>();
        m_startHeight = m_rectTransform.rect.height;

        if (m_energyType == EnergyType.Fire)
            m_energy = GameManager.energyManager.fireEnergy;
        else
            m_energy = GameManager.energyManager.waterEnergy;
    }

    private void Update()
    {
        Vector2 v = m_rectTransform.sizeDelta;
        // For example, a start height of 200 and a ratio of 0.25 give 50.
        v.y = m_startHeight * m_energy.ratio;

        // Never go below min height as scale becomes undefined (i.e. 0 / 0)
        if (v.y < m_minHeight)
            v.y = m_minHeight;

        m_rectTransform.sizeDelta = v;
    }
}
