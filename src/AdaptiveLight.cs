using UnityEngine;

/// <summary>
/// The player's glow (m_glow), shown only while the saved lighting setting is on.
/// </summary>
[AddComponentMenu("Game/Adaptive Light")]
public class AdaptiveLight : MonoBehaviour
{
    public Renderer m_glow;

    public void EnableLight()
    {
        SavegameManager savegameManager = FindObjectOfType<SavegameManager>();
        m_glow.enabled = savegameManager != null && savegameManager.gameSettings.lighting;
    }

    public void DisableLight()
    {
        m_glow.enabled = false;
    }
}
