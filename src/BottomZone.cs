/*
 * Trigger at the bottom of the play area. The player is reported to the player controller. Items
 * and frog parts splash if they have their component and are deactivated if not. Frog parts are
 * deactivated again when they leave.
 */
using game;
using UnityEngine;

[AddComponentMenu("Game/Bottom Zone")]
public class BottomZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(GameTags.player))
            GameManager.playerControl.OnHitBottomZone();
        else if (other.CompareTag(GameTags.item))
        {
            Item item = other.GetComponent<Item>();
            if (item)
                item.Splash();
            else
                other.gameObject.SetActive(false);
        }
        else if (other.CompareTag(GameTags.frog))
        {
            FrogPart frog = other.GetComponent<FrogPart>();
            if (frog)
                frog.Splash();
            else
                other.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only frog parts are handled on exit, so a frog part that splashed on entry is still
    /// deactivated once it leaves the zone.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag(GameTags.frog))
            other.gameObject.SetActive(false);
    }
}
