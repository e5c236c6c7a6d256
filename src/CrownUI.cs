/*
 * Shows a crown image and animates the first change of the frog-king setting. Start records the
 * current setting and shows the image only if it is set. Update waits m_minTime seconds, then
 * reacts the first time the setting differs from the recorded state. A gained crown plays the win
 * animation, a sound and the ink leaks; a lost crown plays the lose animation and a sound. After
 * that, m_crownStateChanged stays true, so later changes are ignored for the life of this
 * component.
 */
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("Game/Crown UI")]
public class CrownUI : MonoBehaviour
{
   private readonly int WIN = Animator.StringToHash("Win");
   private readonly int LOSE = Animator.StringToHash("Lose");
   private readonly int INK_DISAPPEAR = Animator.StringToHash("Disappear");

   // This value is needed to prevent the crown from showing up/disappear during the screen transitions.
   public float m_minTime = 2f;

   /// <summary>
   /// Each entry needs an Animator with a "Disappear" state; on a win, each one is activated and
   /// that state is restarted.
   /// </summary>
   public GameObject[] m_inkLeaks;

   private Animator m_animator;
   private Image m_image;

   private SfxPlayer m_sfxPlayer;

   /// <summary>
   /// Accumulates frame time from the first Update, so the wait starts when the component begins
   /// updating.
   /// </summary>
   private float m_elapsedTime = 0f;

   private bool m_hasCrown = false;
   private bool m_crownStateChanged = false;
   
   void Awake()
   {
      m_animator = GetComponent<Animator>();
      m_image = GetComponent<Image>();
      m_sfxPlayer = GameManager.sfxPlayer;
   }

   void Start()
   {
      m_hasCrown = GameManager.gameSettings.frogKing;   

      m_image.enabled = m_hasCrown;
   }

   void Update()
   {
      m_elapsedTime += Time.deltaTime;

      if (m_elapsedTime < m_minTime)
      {
         return;
      }

      if (!m_crownStateChanged && (m_hasCrown != GameManager.gameSettings.frogKing))
      {
         m_crownStateChanged = true;
            
         if (!m_hasCrown && GameManager.gameSettings.frogKing)
         {
            m_image.enabled = true;
         
            m_animator.Play(WIN);
            
            m_sfxPlayer.Play(game.SfxId.CrownWin);

            for (int i = 0, c = m_inkLeaks.Length; i < c; ++i)
            {
               m_inkLeaks[i].SetActive(true);

               Animator animator = m_inkLeaks[i].GetComponent<Animator>();
               // Passing normalized time 0 restarts the state even if it is already playing.
               animator.Play(INK_DISAPPEAR, 0, 0f);
            }
         }
         else
         {
            m_animator.Play(LOSE);
            
            m_sfxPlayer.Play(game.SfxId.CrownLose);
         }

         m_hasCrown = GameManager.gameSettings.frogKing;
      }   
   }
}
