using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Auto-scrolls the credits upward with eased speed, allows dragging with inertia, and fades out at
/// the end.
/// </summary>
[AddComponentMenu("Game/Credits Screen")]
public class CreditsScreen : MonoBehaviour
{
   // Normal scroll velocity in Y.
   public float m_maxScrollSpeed = 75f;

   // Smoothing time used to reach the normal scroll velocity.
   public float m_smoothTime = 1.0f;
   
   // Animation names.
   private int FADE_IN_ANIM  = Animator.StringToHash("FadeIn");
   private int FADE_OUT_ANIM = Animator.StringToHash("FadeOut");
   
   // The container of all the credits.
   public RectTransform m_credits;

   // The element at the bottom that indicates the end of the credits.
   public RectTransform m_theEnd;

   // The background that fog the game to make the credits more readable.
   public BackgroundFog m_background;

   // Artwork
   public Image[] m_artwork;
            
   // UI canvas.
   private Canvas m_canvas;
   
   // Notifies whenever credits gets hidden.
   private CreditsEndCallback m_creditsEndCallback;

   // Dragging.   
   private float  m_lastPointY;
   private float  m_lastDelta;
   private float  m_initialScrollPosition;
   private float  m_maxScroll;
   
   // Automatic scrolling and inertia
   private float m_currentScrollSpeed;
   private float m_currentVelocity;

   // True while the screen is fading out.
   private bool m_fadingOut;

   // True when the finger has touched the screen.
   private bool m_dragging;
   
   // True when a finger touch is about to be dragged.
   private bool m_firstPoint;
   
   // Next artwork to be displayed.
   private int m_artworkIndex;
 
   /// <summary>
   /// Listeners run after the fade-out finishes and the screen is deactivated.
   /// </summary>
   public delegate void CreditsEndCallback();

   // Adds/removes credits end callback.
   public void AddCreditsEndCallback(CreditsEndCallback callback)
   {
      m_creditsEndCallback += callback;
   }
   
   public void RemoveCreditsEndCallback(CreditsEndCallback callback)
   {
      m_creditsEndCallback -= callback;
   }

   // Shows credits screen.
   public void Show()
   {
      gameObject.SetActive(true);

      // Resets position.
      SetScrollPosition(m_initialScrollPosition);

      GetComponent<Animator>().Play(FADE_IN_ANIM);

      m_fadingOut = false;
      
      m_background.Show();

      m_firstPoint = true;
      m_currentScrollSpeed = 0f;

      // Artwork cycles: each show enables the next image by wrapping the index.
      if (m_artwork.Length > 0)
      {
         m_artwork[m_artworkIndex % m_artwork.Length].enabled = true;
      }
   }
   
   // Hides credits screen.
   public void Hide()
   {
      // Hiding an inactive screen does nothing, so the artwork index advances only once per shown
      // session.
      if (gameObject.activeSelf)
      {
         GetComponent<Animator>().Play(FADE_OUT_ANIM);

         m_background.Hide();
	
         m_fadingOut = true;
         
         if (m_artwork.Length > 0)
         {
            m_artwork[m_artworkIndex % m_artwork.Length].enabled = false;
            m_artworkIndex++;
         }
      }
   }

   private void Awake()
   {
      game.Debugger.Assert(m_credits != null);
      game.Debugger.Assert(m_theEnd != null);
      game.Debugger.Assert(m_background != null);
      
      m_canvas = FindObjectOfType<Canvas>();
      
      // Gets the scroll offset.
      m_initialScrollPosition = m_credits.localPosition.y;
      // The scroll distance to the end is the end marker's distance from the container origin.
      m_maxScroll = Mathf.Abs(m_theEnd.localPosition.y);

      // Adds drag event callbacks.
      ScreenDrag screenDrag = GetComponent<ScreenDrag>();
      screenDrag.OnDragBegin  = OnDragBegin;
      screenDrag.OnDragUpdate = OnDragUpdate;
      screenDrag.OnDragEnd    = OnDragEnd;
   }
   
   /// <summary>
   /// Scrolling runs in FixedUpdate so speed and smoothing use a fixed step.
   /// </summary>
   private void FixedUpdate()
   {
      if (!m_dragging)
      {
         // Auto-scrolling.
         float deltaMove = m_currentScrollSpeed * Time.fixedDeltaTime;
         SetScrollPosition(m_credits.localPosition.y + deltaMove);

         // Inertia.
         m_currentScrollSpeed = Mathf.SmoothDamp(m_currentScrollSpeed, 
            m_maxScrollSpeed, ref m_currentVelocity, m_smoothTime, Mathf.Infinity, Time.fixedDeltaTime);
      }      
   }
   
   private void Update()
   {
      // The end check is skipped during a fade-out so Hide is not called again every frame.
      if (!m_dragging && !m_fadingOut)
      {
         // We reached the end of the credits.
         if (Mathf.Abs(m_initialScrollPosition - m_credits.localPosition.y) > m_maxScroll)
         {
            Hide();
         }
      }
   }
   
   private void SetScrollPosition(float scrollPosition)
   {
      Vector3 position = m_credits.localPosition;
      position.y = scrollPosition;

      // Avoids overscroll.
      if (position.y < m_initialScrollPosition)
      {
         position.y = m_initialScrollPosition;

         // Stops scrolling while touching the top.
         m_currentScrollSpeed = 0f;
         m_currentVelocity = 0f;
      }

      m_credits.localPosition = position;
   }

   // Called when hide animation ends.
   private void OnEndFadeOut()
   {
      gameObject.SetActive(false);
      
      if (m_creditsEndCallback != null)
      {   
         m_creditsEndCallback();
      }
   }
   
   // Drag called when a touch begins.
   private void OnDragBegin(ScreenDrag screenDrag)
   {
      m_dragging = true;

      m_firstPoint = true;
      
      m_lastDelta = 0f;
   }
   
   // Drag called on every touch updates.
   private void OnDragUpdate(ScreenDrag screenDrag)
   {  
      // The first point after a drag begins only records the position, so the first delta is not a
      // jump.
      Vector2 point = RectTransformUtility.PixelAdjustPoint(screenDrag.screenPoint, m_credits, m_canvas);
      
      if (!m_firstPoint)
      {
         float deltaY = point.y - m_lastPointY;
         
         SetScrollPosition(m_credits.localPosition.y + deltaY);
            
         m_lastPointY = point.y;
         
         m_lastDelta = deltaY;

         // Updates scroll speed.
         m_currentScrollSpeed = m_lastDelta / Time.deltaTime;
      }
      else
      {
         m_firstPoint = false;
         m_lastPointY = point.y;
      }
   }

   // Drag called when a touch of the finger ends.
   private void OnDragEnd(ScreenDrag screenDrag)
   {
      m_dragging = false;
      
      m_currentScrollSpeed = m_lastDelta / Time.deltaTime;
   }
}
