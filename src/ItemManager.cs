/// <summary>
/// Tracks runs of pickups that share an energy type. RegisterPickedUpItem extends the current run
/// when the type matches. Otherwise it starts a new run, saves the old run's length in lastChain
/// and counts the switch in chainCounter.
/// </summary>
[UnityEngine.AddComponentMenu("Game/Item Manager")]
public class ItemManager : UnityEngine.MonoBehaviour
{
    //
    // Attributes
    //
    public game.EnergyType currentEnergy
    {
        get { return m_currentEnergy; }
    }

    public int currentChain
    {
        get { return m_currentChain; }
    }

    public int lastChain
    {
        get { return m_lastChain; }
    }

    public int chainCounter
    {
        get { return m_chainCounter; }
    }

    private game.EnergyType m_currentEnergy;
    private int m_currentChain;
    private int m_lastChain;
    /// <summary>
    /// Starting at -1 makes the first type switch, away from Undefined, bring the counter to 0.
    /// </summary>
    private int m_chainCounter = -1;

    //
    // Methods
    //

	/// <summary>
	/// Registers the picked up item.
	/// </summary>
	/// <returns><c>true</c>, if same type was picked up, <c>false</c> otherwise.</returns>
	/// <param name="energyType">Energy type.</param>
    public bool RegisterPickedUpItem(game.EnergyType energyType)
    {
        // Worked example for Fire, Fire, Water: the first call returns false with chain 1 and
        // counter 0, and the second returns true with chain 2. The third saves lastChain 2, sets
        // chain 1 and counter 1, and returns false. An Undefined pickup as the very first call
        // would return true with chain 1.
        if (energyType == m_currentEnergy)
        {
            m_currentChain++;

            return true;
        }
		else
		{
	        m_lastChain = currentChain;
	        m_currentEnergy = energyType;
	        m_currentChain = 1;
	        m_chainCounter = m_chainCounter + 1;

	        return false;
		}
    }


    void Awake()
    {
        // The same starting values are set here as in the field initializers.
        m_currentEnergy = game.EnergyType.Undefined;
        m_currentChain = 0;
        m_lastChain = 0;
        m_chainCounter = -1;
    }
}
