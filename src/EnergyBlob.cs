/*
 * Moves an object from a start to a target over a duration with ease-out-sine, plus a vertical arc
 * of curveFactor * sin(pi * t). The arc is zero at both ends and peaks halfway. Once normalized
 * time reaches 1, the next Update raises m_targetReached and disables the object. Activate
 * re-enables it and restarts the flight. A duration of zero or less jumps straight to the end.
 */
using UnityEngine;


[AddComponentMenu("Game/Energy Blob")]
public class EnergyBlob : MonoBehaviour
{
   // Delegates.
   public delegate void EventCallback();

   // Callbacks.
   public event EventCallback m_targetReached;
   
   // Duration of the spawning animation/movement.
   private float m_duration = 1.0f;

   // Cached Transform component.
   private Transform m_transform;
   
   // Start position.
   private Vector2 m_startPosition;
   
   // Target position.
   private Vector2 m_targetPosition;

   // Duration control.
   private float m_elapsed;

   // Normalized value of elapsed time.
   private float m_value;

   // Value between (0.0, 1.0]. Tiny values produce a short flat curve.
   private float m_curveFactor;
   
   public void Activate(Vector2 startPosition, Vector2 targetPosition, float curveFactor, float duration)
   {
      gameObject.SetActive(true);
   
      m_transform.position = startPosition;
      m_startPosition = startPosition;
      m_targetPosition = targetPosition;

      m_curveFactor = curveFactor;
      
      m_duration = duration;
      
      // Starting at 1 when duration is not positive keeps Update from dividing by it.
      if (m_duration > 0f)
      {
         m_elapsed = 0f;
         m_value = 0f;
      }
      else
      {
         m_elapsed = 0f;
         m_value = 1f;
      }
   }
   
   private void Deactivate()
   {
      if (m_targetReached != null) 
      {
         m_targetReached();
      }
      
      gameObject.SetActive(false);
   }

   private void Awake()
   {
      m_transform = transform;
   }

   private void Update()
   {
      if (m_value < 1f)
      {
         m_elapsed += Time.deltaTime;
         m_value = Mathf.Clamp01(m_elapsed/m_duration);
      }
      else
      {
         // The position update below still runs this frame, leaving the blob exactly on the
         // target.
         Deactivate();
      }
      
      Vector3 p = m_transform.position;
      p.x = game.Tween.EaseOutSine(m_startPosition.x, m_targetPosition.x, m_value);
      p.y = game.Tween.EaseOutSine(m_startPosition.y, m_targetPosition.y, m_value);
      // For example, curveFactor 0.4 lifts the blob by 0.4 at value 0.5 and by 0 at both ends.
      p.y += m_curveFactor * Mathf.Sin(Mathf.PI*m_value);

      m_transform.position = p;
   }
}
