using UnityEngine;


/// <summary>
/// Sits as a full-height trigger just left of the camera and recycles anything that leaves it on
/// the far side.
/// </summary>
[AddComponentMenu("Game/Collector")]
public class Collector : MonoBehaviour
{
   private PlayerCamera m_playerCamera;

   private Bounds m_cameraBounds;

   private void Start()
   {
      m_playerCamera = GameManager.playerCamera;
      m_cameraBounds = m_playerCamera.bounds;

      // Initializes the collector collider.
      BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
      Vector2 boxSize = boxCollider2D.size;
      boxSize.y = m_cameraBounds.size.y;
      boxCollider2D.size = boxSize;

      // Places the collector just left of the camera view.
      Vector2 cameraPosition = m_playerCamera.transform.position;
      // Shifts left by half the view width plus half the box width, so the box's right edge
      // touches the view's left edge.
      cameraPosition.x -= (m_cameraBounds.size.x * 0.5f + boxSize.x * 0.5f); 
      transform.position = cameraPosition;
   }

   /// <summary>
   /// Exit rather than enter is used, so objects are recycled only once fully past the collector.
   /// </summary>
   private void OnTriggerExit2D(Collider2D other)
   {
      if (other.CompareTag(game.GameTags.item) || other.CompareTag(game.GameTags.bubble))
      {
         // Deactivates a slot item or bubble.
         PoolObject po = other.GetComponent<PoolObject>();
         if (po)
         {
            po.isAvailableForReuse = true;
         }
      }
      else if (other.CompareTag(game.GameTags.barrier))
      {
         PoolObject po = other.GetComponent<PoolObject>();
         if (po)
         {
            po.isAvailableForReuse = true;
         }
         else
         {
            // Since hazards are meant to stay around for the entire game we must somehow recycle them.
            Vector3 position = other.transform.position;
            position.x = m_playerCamera.transform.position.x;
            position.x += m_cameraBounds.size.x * Random.Range(1.5f, 3.0f);
            other.transform.position = position;
         }
      }
      else if (other.CompareTag(game.GameTags.startPlatform))
      {
         // Auto-deactivates the start platform.
         other.gameObject.SetActive(false);
      }
   }
}
