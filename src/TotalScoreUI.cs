/*
 * Writes a given score into the assigned UI Text as decimal digits.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("GameUI/Total Score UI")]
public class TotalScoreUI : MonoBehaviour
{
    public Text m_value;

    public void SetValue(int value)
    {
        m_value.text = value.ToString();
    }
}
