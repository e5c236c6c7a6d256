/*
 * Fills an Image every frame to the fire or water energy ratio, scaled by the reference height
 * over the image's own height. For example, ratio 0.5, reference 340 and own height 400 give a
 * fill of 0.425. Start reads its sources from GameManager, so those must exist before this
 * component starts.
 */
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("Game/Energy Bar Back")]
public class EnergyBarBack : MonoBehaviour
{
   public game.EnergyType m_energyType = game.EnergyType.Water;
   
   private Image m_image;
   private game.Energy m_energy;
   
   private float m_height;
   private float m_referenceHeight;

   // Use this for initialization
   void Start ()
   {
      m_image = GetComponent<Image>();

      if (m_energyType == game.EnergyType.Fire)
      {
         m_energy = GameManager.energyManager.fireEnergy;
      }
      else
      {
         m_energy = GameManager.energyManager.waterEnergy;
      }

      // Own height read once; if the rect is later resized, the fill scaling is not updated.
      m_height = GetComponent<RectTransform>().rect.height;
      m_referenceHeight = GameManager.energyBalancing.energyBarReferenceHeight;
   }

   // Update is called once per frame
   void Update ()
   {
      // There is no easing here, unlike the front bar, so this back layer jumps straight to the
      // new ratio.
      m_image.fillAmount = m_energy.ratio * m_referenceHeight / m_height;
   }
}
