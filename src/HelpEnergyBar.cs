/// <summary>
/// Fills an Image from empty to full over m_duration seconds on a cubic ease-in, and restarts from
/// empty every time the object is enabled.
/// </summary>
[UnityEngine.AddComponentMenu("Game/Help Energy Bar")]
public class HelpEnergyBar : UnityEngine.MonoBehaviour
{
    public  float m_duration = 1.0f;
    UnityEngine.UI.Image m_image;
    float m_tweenValue;

    void Awake()
    {
        m_image = GetComponent<UnityEngine.UI.Image>();
    }

    void OnEnable()
    {
        m_tweenValue = 0.0f;
    }

    void Update()
    {
        // Progress grows by deltaTime / m_duration and is clamped to [0, 1]; for example, a
        // duration of 2 at 60 fps adds about 0.0083 per frame.
        m_tweenValue = UnityEngine.Mathf.Clamp01(m_tweenValue + UnityEngine.Time.deltaTime * (1.0f / m_duration));
        float size = game.Tween.EaseInCubic(0.0f, 1.0f, m_tweenValue);

        m_image.fillAmount = size;
    }
}
