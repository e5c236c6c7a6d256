using UnityEngine;

using game;

/// <summary>
/// Gives the Renderer on its object the high or the low material for the current quality level.
/// </summary>
[AddComponentMenu("Game/Adaptive Material")]
public class AdaptiveMaterial : MonoBehaviour
{
    public Material m_highMaterial;
    public Material m_lowMaterial;

    public void UpdateMaterial()
    {
        Renderer renderer = GetComponent<Renderer>();
        if (renderer != null)
        {
            bool high = QualitySettings.GetQualityLevel() == (int)Quality.High;
            renderer.material = high ? m_highMaterial : m_lowMaterial;
        }
    }

    private void Start()
    {
        UpdateMaterial();
    }
}
