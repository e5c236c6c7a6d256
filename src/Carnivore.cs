/*
 * Plant that opens when a living player enters its trigger. Update closes it once the player moves
 * beyond m_closingDistance, as long as it is not eating. Eat and Close are public. The spit
 * animation plays on layer 1 the first time OnOpenIdleAnimationBegin runs after each opening. The
 * state returns to Closed only in OnCloseAnimationEnd, so the plant cannot reopen until that has
 * run.
 */
using game;
using UnityEngine;

[AddComponentMenu("Game/Carnivore")]
public class Carnivore : MonoBehaviour
{
    public float m_closingDistance = 2.0f;

    private Transform m_transform;
    private Animator m_animator;
    private PlayerControl m_playerControl;
    /// <summary>
    /// Cleared as soon as Update closes the plant, which ends isOpen before the close animation has
    /// finished.
    /// </summary>
    private bool m_inside;
    private bool m_eating;
    private bool m_spat;
    private State m_state;

    private enum State
    {
        Closed,
        Open
    }

    private readonly int OPEN_ANIM = Animator.StringToHash("Open");
    private readonly int CLOSE_ANIM = Animator.StringToHash("Close");
    private readonly int EAT_ANIM = Animator.StringToHash("Eat");
    private readonly int SPIT_ANIM = Animator.StringToHash("Spit");
    private readonly int SPIT_IDLE_ANIM = Animator.StringToHash("Idle");
    
    /// <summary>
    /// True only while the state is Open and Update has not yet closed the plant because the player
    /// moved away.
    /// </summary>
    public bool isOpen
    {
        get
        {
            return m_inside && m_state == State.Open;
        }
    }

    public Vector2 position
    {
        get
        {
            return m_transform.position;
        }
    }

    public void Eat()
    {
        m_animator.Play(EAT_ANIM);
        // Restarts layer 1 from its idle state at time zero, alongside the eat animation on the
        // base layer.
        m_animator.Play(SPIT_IDLE_ANIM, 1, 0.0f);
        m_eating = true;
        GameManager.sfxPlayer.Play(SfxId.PlantEat, m_transform.position);
    }

    public void Close()
    {
        m_animator.Play(CLOSE_ANIM);
        GameManager.sfxPlayer.Play(SfxId.PlantClose, m_transform.position);
    }

    private void Awake()
	{
        m_transform = transform;
        m_animator = GetComponent<Animator>();
	}

    private void Start()
    {
        m_playerControl = GameManager.playerControl;
    }

	private void Update()
	{
        if (m_inside && m_state == State.Open && !m_eating)
        {
            Vector2 pos = m_transform.position;
            // Compares squared distances; the default distance of 2.0 becomes a threshold of 4.
            if ((pos - m_playerControl.position).sqrMagnitude > m_closingDistance * m_closingDistance)
            {
                m_inside = false;
                Close();
            }
        }
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only a closed plant reacts, so entering while it is open or closing does nothing.
        if (m_state == State.Closed && 
            !m_playerControl.isDyingOrDead && 
            other.CompareTag(GameTags.player))
        {
            m_animator.Play(OPEN_ANIM);
            m_state = State.Open;
            m_inside = true;
            GameManager.sfxPlayer.Play(SfxId.PlantOpen, m_transform.position);
        }
    }

    private void OnCloseAnimationEnd(Collider2D other)
    {
        m_state = State.Closed;
        // Clearing this lets the next opening spit again.
        m_spat = false;
    }

    private void OnOpenIdleAnimationBegin()
    {
        if (!m_spat)
        {
            m_animator.Play(SPIT_ANIM, 1, 0.0f);
            m_spat = true;
        }
    }
}
