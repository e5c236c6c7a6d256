/*
 * Holds inspector-tuned energy numbers behind read-only properties. These are the starting and
 * maximum energy, the energy cost, the energy granted per item, the ratio below which a bar counts
 * as low, and the reference height used to scale bar fills.
 */
using UnityEngine;


[AddComponentMenu("Game/Energy Balancing")]
public class EnergyBalancing : MonoBehaviour
{
   public int m_initialEnergy = 50;
   public int m_maxEnergy = 100;
   
   public float m_energyCost = 1f;

   /// <summary>
   /// The property returns this same array, so callers that modify it change the component's
   /// values.
   /// </summary>
   public int[] m_itemEnergies = new int[] { 3, 4, 5, 6, 7, 8 };

   public float m_energyBarLowRatio = 0.12f;
   
   /// <summary>
   /// Bar scripts compute fill as ratio * this value / their own height.
   /// </summary>
   public float m_energyBarReferenceHeight = 340f;  

   public int initialEnergy
   {
      get { return m_initialEnergy; }
   }

   public int maxEnergy
   {
      get { return m_maxEnergy; }
   }

   public float energyCost
   {
      get { return m_energyCost; }
   }

   public int[] itemEnergies
   {
      get { return m_itemEnergies; }
   }

   public float energyBarLowRatio
   {
      get { return m_energyBarLowRatio; }
   }

   public float energyBarReferenceHeight
   {
      get { return m_energyBarReferenceHeight; }
   }
}
