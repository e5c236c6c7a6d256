using UnityEngine;

using game;

/// <summary>
/// Holds the fire and water energy of the player. Sits on the GameManager object; the energies are
/// made in Awake, so they exist before any Start reads them (GameManager's Awake runs first).
/// </summary>
[AddComponentMenu("Game/Energy Manager")]
public class EnergyManager : MonoBehaviour
{
    public EnergyIndicator m_fireEnergyIndicator;
    public EnergyIndicator m_waterEnergyIndicator;

    private Energy m_fireEnergy;
    private Energy m_waterEnergy;

    public Energy fireEnergy
    {
        get { return m_fireEnergy; }
    }

    public Energy waterEnergy
    {
        get { return m_waterEnergy; }
    }

    public bool hasFireEnergy
    {
        get { return m_fireEnergy.current > 0.0f; }
    }

    public bool hasWaterEnergy
    {
        get { return m_waterEnergy.current > 0.0f; }
    }

    public EnergyIndicator fireEnergyIndicator
    {
        get { return m_fireEnergyIndicator; }
    }

    public EnergyIndicator waterEnergyIndicator
    {
        get { return m_waterEnergyIndicator; }
    }

    /// <summary>
    /// Each fire pulse costs both energies the same amount.
    /// </summary>
    public void DecreaseEnergy(float energy)
    {
        m_fireEnergy.Decrease(energy);
        m_waterEnergy.Decrease(energy);
    }

    /// <summary>
    /// The energy of the given type rises by energy; chainCounter is not used.
    /// </summary>
    public void IncreaseEnergy(EnergyType energyType, int energy, int chainCounter)
    {
        if (energyType == EnergyType.Fire)
        {
            m_fireEnergy.Increase(energy);
        }
        else if (energyType == EnergyType.Water)
        {
            m_waterEnergy.Increase(energy);
        }
    }

    private void Awake()
    {
        EnergyBalancing balancing = GameManager.energyBalancing;
        m_fireEnergy = new Energy(balancing.initialEnergy, balancing.maxEnergy);
        m_waterEnergy = new Energy(balancing.initialEnergy, balancing.maxEnergy);
    }
}
