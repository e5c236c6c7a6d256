/// <summary>
/// Makes a fish pop out of the water at random intervals during the intro. While the fish is below
/// water, Update counts down m_timer and then calls Appear. Animation callbacks drive the rest.
/// Appear-end marks the fish above water, idle-end counts loops and sends it down after
/// m_idleLoops, and disappear-end schedules the next appearance. OnIntroEnd sends a surfaced fish
/// away through Hide and deactivates it when that animation ends. stayHidden blocks new appearances
/// and sends a visible fish down.
/// </summary>
[UnityEngine.AddComponentMenu("Game/Intro Fish")]
public class IntroFish : UnityEngine.MonoBehaviour
{
    //
    // Settings
    //
    public float m_minAppearTime = 3.0f;
    public float m_maxAppearTime = 6.0f;
    public int m_idleLoops = 3;
    public float m_bottomOffset = 0.25f;

    //
    // Attributes
    //
    public bool stayHidden { private get; set; }

    UnityEngine.Transform m_transform;
    UnityEngine.Animator m_animator;

    readonly int FISH_APPEAR = UnityEngine.Animator.StringToHash("Appear");
    readonly int FISH_DISAPPEAR = UnityEngine.Animator.StringToHash("Disappear");
    readonly int FISH_HIDE = UnityEngine.Animator.StringToHash("Hide");
    readonly int WAVES_APPEAR = UnityEngine.Animator.StringToHash("Waves.WavesAppear");
    readonly int WAVES_DISAPPEAR = UnityEngine.Animator.StringToHash("Waves.WavesDisappear");

    /// <summary>
    /// The first appearance comes about one second after start.
    /// </summary>
    float m_timer = 1.0f;
    float m_bottomPosition;

    int m_loopCount;

    bool m_aboveWater;
    bool m_disappearing;
    bool m_introEnded;

    //
    // Methods
    //
    public void OnIntroEnd()
    {
        m_introEnded = true;
        m_timer = 0.0f;
    }

    //
    // MonoBehaviour
    //
    void Awake()
    {
        m_transform = transform;
        m_animator = GetComponent<UnityEngine.Animator>();
        stayHidden = false;
    }

    void Start()
    {
        m_bottomPosition = GameManager.playerCamera.bottomPosition.y;
    }

    void Update()
    {
        if (!m_aboveWater)
        {
            // A timer at zero or below means no countdown is running. Appear and OnIntroEnd both
            // zero it to stop appearances.
            if (!stayHidden && m_timer > 0.0f)
            {
                m_timer -= UnityEngine.Time.deltaTime;

                if (m_timer <= 0.0f)
                {
                    Appear();
                }
            }
        }
        else if (m_introEnded && !m_disappearing)
        {
            Hide();
        }
        else if (stayHidden && !m_disappearing)
        {
            Disappear();
        }
    }

    void SetPosition()
    {
        UnityEngine.Vector3 pos = m_transform.position;
        pos.y = m_bottomPosition + m_bottomOffset;

        m_transform.position = pos;
    }

    void OnAppearAnimationEnd()
    {
        m_aboveWater = true;
    }

    void OnIdleAnimationEnd()
    {
        m_loopCount++;

        // After the intro ends, idle loops no longer trigger Disappear, and Update's Hide path
        // takes over.
        if (!m_introEnded && m_loopCount >= m_idleLoops)
        {
            Disappear();
        }
    }

    void OnDisappearAnimationBegin()
    {
        GameManager.sfxPlayer.Play(game.SfxId.FishDisappear, m_transform.position);
    }

    void OnDisappearAnimationEnd()
    {
        m_aboveWater = false;
        m_disappearing = false;

        if (!m_introEnded)
        {
            // The next wait is a random float between the minimum and maximum appear times; for
            // example, between 3 and 6 seconds with the defaults.
            m_timer = UnityEngine.Random.Range(m_minAppearTime, m_maxAppearTime);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void Appear()
    {
        m_animator.Play(FISH_APPEAR);
        // The waves play on Animator layer 1 from their start, alongside the fish state on the
        // base layer.
        m_animator.Play(WAVES_APPEAR, 1, 0.0f);

        m_loopCount = 0;
        // Zeroing the timer keeps Update from counting again while the fish is out.
        m_timer = 0.0f;

        GameManager.sfxPlayer.Play(game.SfxId.FishAppear, m_transform.position);
    }

    void Disappear()
    {
        // The guard stops a second request from restarting the animation while the fish is already
        // going down.
        if (!m_disappearing)
        {
            m_animator.Play(FISH_DISAPPEAR);
            m_animator.Play(WAVES_DISAPPEAR, 1, 0.0f);
            m_disappearing = true;
        }
    }

    void Hide()
    {
        if (!m_disappearing)
        {
            m_animator.Play(FISH_HIDE);
            m_animator.Play(WAVES_DISAPPEAR, 1, 0.0f);
            m_disappearing = true;
        }
    }
}
