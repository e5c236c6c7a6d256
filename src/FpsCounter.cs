using UnityEngine;

/// <summary>
/// Frames per second, counted over the last full second of unscaled time.
/// </summary>
[AddComponentMenu("Game/Fps Counter")]
public class FpsCounter : MonoBehaviour
{
    private float m_fps;
    private float m_time;
    private int m_frames;

    public float fps
    {
        get { return m_fps; }
    }

    private void Update()
    {
        ++m_frames;
        m_time += Time.unscaledDeltaTime;
        if (m_time >= 1.0f)
        {
            m_fps = m_frames / m_time;
            m_frames = 0;
            m_time = 0.0f;
        }
    }
}
