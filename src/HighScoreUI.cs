/// <summary>
/// Shows a high-score number and plays the new-hiscore animation at most once in the component's
/// lifetime, because m_animationTriggered is never cleared.
/// </summary>
[UnityEngine.AddComponentMenu("GameUI/High Score UI")]
public class HighScoreUI : UnityEngine.MonoBehaviour
{
    public UnityEngine.UI.Text m_value;

    private UnityEngine.Animation m_animation;
    private bool m_animationTriggered;

	//
	// Methods
	//

    public void SetValue(int value)
    {
        m_value.text = value.ToString();
    }

    public void PlayAnimation()
    {
        if (!m_animationTriggered)
        {
            m_animationTriggered = true;
            // StopAll halts any other clip on this Animation before the hiscore clip plays.
            m_animation.Play("HiscoreGraphic_NewHiscore", UnityEngine.PlayMode.StopAll);
        }
    }

    //
    // MonoBehaviour methods
    //
    private void Awake()
    {
        m_animation = GetComponent<UnityEngine.Animation>();
    }
}
