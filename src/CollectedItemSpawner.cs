/*
 * Creates one object pool per configured item type and spawns pooled collect effects on request.
 * Start takes the GameObjectPool on the same object and registers a pool for every entry that has
 * a prefab. Each pool is named from a running counter plus the prefab name, so two entries sharing
 * a prefab still get distinct pools. Spawn uses the first entry whose energy type matches, takes
 * an object from that pool and activates its CollectedItem; an exhausted pool only logs a warning.
 */
using UnityEngine;


[AddComponentMenu("Game/Collected Item Spawner")]
public class CollectedItemSpawner : MonoBehaviour
{
   [System.Serializable]
   public class ItemInfo
   {
      public GameObject prefab;
      public game.EnergyType energyType;
      /// <summary>
      /// Set by CreatePools; an entry without a prefab keeps no name and gets no pool.
      /// </summary>
      public string name { get; set; } 
   }
   public ItemInfo[] m_collectedItems;

   private GameObjectPool m_pool;

   public int m_initialPoolCapacity = 4;
   public int m_maxPoolObjects = 16;

   private int m_nextPoolId = 1;
   
   public void Spawn(game.EnergyType energyType, Vector3 startPosition, Vector3 targetPosition, float verticalDirection)
   {
      // Only the first entry with a matching energy type is used; if none match, nothing is
      // spawned.
      int count = m_collectedItems.Length;
      for (int i = 0; i < count; i++)
      {
         ItemInfo itemInfo = m_collectedItems[i];
         if (itemInfo.energyType == energyType)
         {
            // Gets an object from the pool.
            GameObject go = m_pool.GetGameObject(itemInfo.name);
            if (go)
            {
               CollectedItem collectedItem = go.GetComponent<CollectedItem>();
               if (collectedItem)
               {
                  // The Vector3 positions are converted to Vector2 here, so z is dropped.
                  collectedItem.Activate(startPosition, targetPosition);
               }
            }
            else
            {
               game.Log.Warning("No more items in pool!");
            }

            break;
         }
      }
   }
   
   void Start()
   {
      m_pool = GetComponent<GameObjectPool>();
   
      CreatePools(ref m_collectedItems);
   }

   private void CreatePools(ref ItemInfo[] infos)
   {
      Transform root = transform;

      int count = infos.Length;
      for (int i = 0; i < count; i++)
      {
         ItemInfo info = infos[i];
         if (info.prefab != null)
         {
            // For example, id 1 with a prefab named "Drop" gives the pool name "1_Drop".
            info.name = string.Format("{0}_{1}", m_nextPoolId, info.prefab.name);
            
            // Each pool starts with m_initialPoolCapacity objects and is capped at
            // m_maxPoolObjects.
            m_pool.CreatePool(info.prefab, info.name, root, m_initialPoolCapacity, m_maxPoolObjects, null);

            m_nextPoolId++;
         }
      }
   }
}
