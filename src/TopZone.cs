using game;
using UnityEngine;

/// <summary>
/// Trigger at the top of the view, where the thorns are; the twin of BottomZone.
/// </summary>
[AddComponentMenu("Game/Top Zone")]
public class TopZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(GameTags.player))
        {
            GameManager.playerControl.OnHitTopZone();
        }
    }
}
