using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches the Button on its object between clickable and not.
/// </summary>
[AddComponentMenu("GameUI/Toggle Button")]
public class ToggleButton : MonoBehaviour
{
    private Button m_button;

    public void SetEnabled(bool isEnabled)
    {
        // Looked up here, since this may be called before Awake of an inactive object.
        if (m_button == null)
        {
            m_button = GetComponent<Button>();
        }

        m_button.interactable = isEnabled;
    }
}
