/*
 * Holds an energy amount kept within 0 to max, with max never below 0. Reset assigns max before
 * current, so the initial value is clamped against the new max; for example, Reset(150, 100)
 * leaves current at 100. Ratio is current divided by max, and 0 when max is 0.
 */
using UnityEngine;

namespace game
{
   public class Energy
   {
      private float m_currentEnergy;
      private float m_maxEnergy;
      
      public Energy(float initialEnergy, float maxEnergy)
      {
         Reset(initialEnergy, maxEnergy);
      }
      
      public float current
      {
         get { return m_currentEnergy; }
         // All writes, including Increase and Decrease, pass through this clamp; for example,
         // current 5 minus 8 gives 0.
         set { m_currentEnergy = Mathf.Clamp(value, 0f, m_maxEnergy); }
      }
   
      public float max
      {
         get { return m_maxEnergy; }
         set 
         { 
            // A negative max becomes 0, which then forces current to 0.
            m_maxEnergy = Mathf.Max(0f, value);
            
            // We need to re-clamp.
            m_currentEnergy = Mathf.Clamp(m_currentEnergy, 0f, m_maxEnergy);
         }
      }

      public float ratio
      {
         // The guard avoids dividing by zero when max is 0.
         get { return (m_maxEnergy > 0f) ? m_currentEnergy / m_maxEnergy : 0f; }
      }

      public void Increase(float energy)
      {
         current = m_currentEnergy + energy;
      }
      
      public void Decrease(float energy)
      {
         current = m_currentEnergy - energy;
      }

      public void Reset(float initialEnergy, float maxEnergy)
      {
         max = maxEnergy;
         current = initialEnergy;
      }
   }
}
