/*
 * Plays the collect effect: two waves of energy blobs fly from a start point to a target, and then
 * the item is released. Awake builds two copies of every blob prefab as inactive children and
 * picks the fire or water indicator from the EnergyManager. Activate places the item and resets
 * both wave counters without launching anything. Update then launches one blob per wave each time
 * that wave's timer runs out. When the first blob of wave 1 arrives, the indicator is shown. When
 * the last blob of wave 2 arrives, the item goes back to its pool.
 */
using UnityEngine;

using System.Collections.Generic;

[AddComponentMenu("Game/Collected Item")]
public class CollectedItem : MonoBehaviour
{
   
   /// <summary>
   /// Fire selects the fire indicator in Awake; any other value selects the water indicator.
   /// </summary>
   public game.EnergyType m_energyType = game.EnergyType.Water;

   public float m_duration = 1.0f;
   /// <summary>
   /// Countdown loaded into wave 1's timer by Activate; with 0, wave 1 launches on the first
   /// Update.
   /// </summary>
   public float m_startDelay1;

   /// <summary>
   /// Arc heights handed to the blobs of wave 1 and wave 2 respectively.
   /// </summary>
   public float m_curveFactor1 = 0.4f;  
   public float m_curveFactor2 = 0.25f;    
   
   public float m_startDelay2 = 0.2f;

   /// <summary>
   /// Each prefab is instantiated twice in Awake, once per wave, and must carry an EnergyBlob
   /// component.
   /// </summary>
   public GameObject[] m_blobPrefabs;

   /// <summary>
   /// Seconds between consecutive launches within wave 1 and within wave 2.
   /// </summary>
   public float m_timeOffset1 = 0.2f;
   public float m_timeOffset2 = 0.2f;

   /// <summary>
   /// If both flags are false, Update releases the item on its first frame.
   /// </summary>
   public bool m_animate1 = true;   
   public bool m_animate2 = true;   
        
   private Transform    m_transform;
   private PoolObject   m_poolObject;

   private Vector2      m_targetPosition;

   private EnergyIndicator  m_energyIndicator;

   private List<EnergyBlob> m_blobs1;
   private List<EnergyBlob> m_blobs2;

   /// <summary>
   /// Per-wave state: index of the next blob to launch and the countdown to that launch.
   /// </summary>
   private int   m_index1;
   private int   m_index2;
   private float m_timer1;
   private float m_timer2;
   
   /// <summary>
   /// Must run after Awake, because it writes through the cached transform.
   /// </summary>
   public void Activate(Vector2 startPosition, Vector2 targetPosition)
   {
      m_transform.position = startPosition;
      
      m_targetPosition = targetPosition;
      
      m_index1 = 0;
      m_index2 = 0;

      m_timer1 = m_startDelay1;
      m_timer2 = m_startDelay2;
   }
   
   /// <summary>
   /// The PoolObject is looked up lazily on first use; without one, the object is destroyed instead
   /// of recycled.
   /// </summary>
   private void Deactivate()
   {
      if (m_poolObject == null)
      {
         m_poolObject = GetComponent<PoolObject>();
      }
      
      if (m_poolObject)
      {
         m_poolObject.isAvailableForReuse = true;
      }
      else
      {
         Destroy(gameObject);
      }
   }

   private void Awake()
   {
      m_transform = transform;
      int count = m_blobPrefabs.Length;

      m_blobs1 = new List<EnergyBlob>(count);
      for (int i = 0; i < count; i++)
      {
         GameObject go = Instantiate(m_blobPrefabs[i]) as GameObject;
         go.transform.parent = m_transform;
         go.SetActive(false);
         EnergyBlob blob = go.GetComponent<EnergyBlob>();
         m_blobs1.Add(blob);

         // Only the first blob of wave 1 is subscribed, so the indicator is shown when that blob
         // lands.
         if (i == 0)
         {
            blob.m_targetReached += OnFirstBlobReachedTarget;
         }
      }

      m_blobs2 = new List<EnergyBlob>(count);
      for (int i = 0; i < count; i++)
      {
         GameObject go = Instantiate(m_blobPrefabs[i]) as GameObject;
         go.transform.parent = m_transform;
         go.SetActive(false);
         EnergyBlob blob = go.GetComponent<EnergyBlob>();
         m_blobs2.Add(blob);

         // Only the last blob of wave 2 is subscribed, so its arrival is what releases the item.
         if (i == (count - 1))
         {
            blob.m_targetReached += OnLastBlobReachedTarget;
         }
      }

      // Assumes an EnergyManager exists in the scene.
      EnergyManager energyManager = FindObjectOfType<EnergyManager>();
      if (m_energyType == game.EnergyType.Fire)
      {
         m_energyIndicator = energyManager.fireEnergyIndicator;
      }
      else
      {
         m_energyIndicator = energyManager.waterEnergyIndicator;
      }
      game.Debugger.Assert(m_energyIndicator != null);
   }
   
   private void OnFirstBlobReachedTarget()
   {
      m_energyIndicator.Show();
   }

   private void OnLastBlobReachedTarget()
   {
      Deactivate();
   }
   
   private void Update()
   {
      if (m_animate1)
      {
         if (m_timer1 <= 0f)
         {
            // Once every blob of the wave is launched, the timer stays at or below zero and the
            // wave stays idle.
            if (m_index1 < m_blobs1.Count)
            {
               m_blobs1[m_index1].Activate(m_transform.position, m_targetPosition, m_curveFactor1, m_duration);
               m_index1++;
               
               m_timer1 = m_timeOffset1;
            }
         }
         else
         {
            // The timer only counts down while positive. For example, with delay 0 and offset 0.2,
            // blob 0 launches on the first frame and each later blob about 0.2 s after the
            // previous one.
            m_timer1 -= Time.deltaTime;
         }
      }

      if (m_animate2)
      {
         if (m_timer2 <= 0f)
         {
            if (m_index2 < m_blobs2.Count)
            {
               m_blobs2[m_index2].Activate(m_transform.position, m_targetPosition, m_curveFactor2, m_duration);
               m_index2++;

               m_timer2 = m_timeOffset2;
            }
         }
         else
         {
            m_timer2 -= Time.deltaTime;
         }
      }

      if (!m_animate1 && !m_animate2)
      {
         Deactivate();
      }
   }
}
