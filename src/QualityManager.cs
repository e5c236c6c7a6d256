using UnityEngine;

using game;

[AddComponentMenu("Game/Quality Manager")]
public class QualityManager : MonoBehaviour
{
    private int m_qualityLevelCount;

    public int m_androidTargetFrameRate = -1;
    public int m_iPhoneTargetFrameRate = -1;
    public int m_standaloneTargetFrameRate = 60;

	public Quality quality
	{
		// The level index is cast directly, so Quality values must match the order of Unity's
		// quality levels.
		get { return (Quality)QualitySettings.GetQualityLevel(); }
		set
		{
            // With 2 levels, any value above 1 becomes 1. Passing false skips expensive changes
            // such as antialiasing.
            int qualityLevel = Mathf.Clamp((int)value, 0, m_qualityLevelCount - 1);
			QualitySettings.SetQualityLevel(qualityLevel, false);
		}
	}

	void Awake ()
    {
        // We use this check once to let us know about changes to Unity's quality settings.
        // If these values change, please update Quality.cs !
        m_qualityLevelCount = QualitySettings.names.Length;
        Debugger.Assert(m_qualityLevelCount == 2);
    }
	
	// Use this for initialization
	void Start ()
    {
        // A value of -1 leaves the frame rate at the platform default.
        if (Application.platform == RuntimePlatform.Android)
            Application.targetFrameRate = m_androidTargetFrameRate;
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            Application.targetFrameRate = m_iPhoneTargetFrameRate;
        else
            Application.targetFrameRate = m_standaloneTargetFrameRate;
        
        // Disable v-sync to match waterdrops etc to the same speed.
        QualitySettings.vSyncCount = 0;
		
		// Antialiasing at runtime crashes too often 
		QualitySettings.antiAliasing = 0;
	}
}
