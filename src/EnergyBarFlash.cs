/*
 * Drives the low-energy flash overlay. Show enables the image and restarts the water or fire flash
 * animation from its beginning, and Hide disables the image. The height setter turns a pixel
 * height into a fill fraction of this image. Awake fixes the animation state and height, so the
 * energy type must be set before Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("Game/Energy Bar Flash")]
public class EnergyBarFlash : MonoBehaviour
{
   public game.EnergyType m_energyType;

   private Animator m_animator;
   private Image m_image;

   private int m_animationState;

   private float m_height;
   
   private readonly int FLASH_WATER = Animator.StringToHash("WaterEnergyFlash");
   private readonly int FLASH_FIRE  = Animator.StringToHash("FireEnergyFlash");

   public float height
   {
      // For example, 170 on a 340-tall image gives 0.5; values outside the range clamp to 0 or 1.
      set { m_image.fillAmount = Mathf.Clamp01(value / m_height); }
   }

   public void Show()
   {
      m_image.enabled = true;

      // Starts animation.
      m_animator.Play(m_animationState, 0, 0f);
   }

   public void Hide()
   {
      m_image.enabled = false;
   }

   void Awake()
   {
      m_animator = GetComponent<Animator>();
      m_image = GetComponent<Image>();

      // Any type other than Water selects the fire flash.
      m_animationState = (m_energyType == game.EnergyType.Water) ? FLASH_WATER : FLASH_FIRE;

      m_height = GetComponent<RectTransform>().rect.height;
   }
}
