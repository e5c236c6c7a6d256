/*
 * Draws the foreground energy bar. The bar drops at once when energy falls, but rises by at most
 * m_speed ratio units per second, so refills look gradual. It also shows the EnergyBarFlash when
 * the ratio goes below the low threshold and hides it when the ratio recovers. While low, it keeps
 * the flash as tall as the bar.
 */
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("Game/Energy Bar Front")]
public class EnergyBarFront : MonoBehaviour
{
   public game.EnergyType m_energyType = game.EnergyType.Water;

   // Refill speed of the displayed bar.
   public float m_speed = 0.05f;
  
   /// <summary>
   /// Stays -1 until Start copies the real ratio.
   /// </summary>
   private float m_current = -1f;
   /// <summary>
   /// Overwritten in Start by the balancing value.
   /// </summary>
   private float m_lowRatio = 0.1f;

   private Image m_image;
   private game.Energy m_energy;

   public EnergyBarFlash m_energyBarFlash;
   private bool m_isLow;

   private float m_height;
   private float m_referenceHeight;

   private void Awake()
   {
      m_image = GetComponent<Image>();

      m_height = GetComponent<RectTransform>().rect.height;
   }

   // Use this for initialization
   void Start()
   {
      if (m_energyType == game.EnergyType.Fire)
      {
         m_energy = GameManager.energyManager.fireEnergy;
      }
      else
      {
         m_energy = GameManager.energyManager.waterEnergy;
      }

      m_current = m_energy.ratio;
      m_lowRatio = GameManager.energyBalancing.energyBarLowRatio;

      m_referenceHeight = GameManager.energyBalancing.energyBarReferenceHeight;
   }

   private void Update()
   {
      // Smooth refill of the progress bar.
      if (m_energy.ratio <= m_current)
      {
         m_current = m_energy.ratio;
      }
      else
      {
         // For example, speed 0.05, a displayed 0.2 and an actual 0.5 take six seconds to catch
         // up.
         m_current = Mathf.Min(m_current + m_speed * Time.deltaTime, m_energy.ratio);
      }

      // From 0.99 upward the fill snaps to full, whatever the height scaling.
      m_image.fillAmount = (m_current < 0.99f) ? m_current * m_referenceHeight / m_height : 1f;

      // Show and Hide run only when the low state flips, so the flash animation is not restarted
      // every frame.
      if (!m_isLow && (m_energy.ratio < m_lowRatio))
      {
         m_energyBarFlash.Show();
         m_isLow = true;
      }
      else if (m_isLow && (m_energy.ratio >= m_lowRatio))
      {
         m_energyBarFlash.Hide();
         m_isLow = false;
      }

      if (m_isLow)
      {
         // fillAmount times own height gives the bar's pixel height, which the flash converts back
         // with its own height.
         m_energyBarFlash.height = m_image.fillAmount * m_height;
      }
   }
}
