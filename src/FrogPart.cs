using UnityEngine;

/// <summary>
/// One piece of the exploding frog; BottomZone makes it splash when it reaches the water.
/// </summary>
[AddComponentMenu("Game/Frog Part")]
public class FrogPart : MonoBehaviour
{
    public void Splash()
    {
        GameManager.splashSpawner.Spawn(transform.position);
        gameObject.SetActive(false);
    }
}
