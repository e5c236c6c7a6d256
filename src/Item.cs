/// <summary>
/// A collectible fire or water item. When something tagged as the player enters its trigger, it
/// passes its type and position to PlayerControl, plays the consume animation and marks itself
/// consumed. When the consume animation ends, ItemAnimationEvents calls ReleaseItem, which returns
/// the item to its pool or destroys it if it has no PoolObject. ResetState prepares a pooled
/// instance for reuse, and Splash spawns a splash effect and then releases the item.
/// </summary>
[UnityEngine.AddComponentMenu("Game/Item")]
public class Item : UnityEngine.MonoBehaviour
{
    //
    // Settings
    //
    public game.EnergyType m_energyType;

    //
    // Attributes
    //
    public game.EnergyType energyType
    {
        get { return m_energyType; }
    }

    UnityEngine.Transform m_transform;
    UnityEngine.Animator m_animator;
    UnityEngine.Rigidbody2D m_rigidbody;

    PoolObject m_poolObject;

    readonly static int IDLE_ANIM = UnityEngine.Animator.StringToHash("Idle");
    readonly static int CONSUME_ANIM = UnityEngine.Animator.StringToHash("Consume");

    float m_speed;
    bool m_consumed;

    //
    // Methods
    //
    public void ResetState()
    {
        m_animator.Play(IDLE_ANIM);
        // Physics is switched back on so a reused item moves under simulation again.
        m_rigidbody.isKinematic = false;
        // Clearing the flag lets a reused item be picked up again.
        m_consumed = false;
    }

    public void Splash()
    {
        UnityEngine.Vector3 pos = m_transform.position;

        GameManager.splashSpawner.Spawn(pos);

        if (m_energyType == game.EnergyType.Fire)
        {
            // Only fire items play the hiss; water splashes are silent.
            GameManager.sfxPlayer.Play(game.SfxId.ItemFireHiss, pos);
        }

        ReleaseItem();
    }

    //
    // MonoBehaviour methods
    //
    void Awake()
    {
        m_transform = transform;
        m_animator = GetComponentInChildren<UnityEngine.Animator>();
        m_rigidbody = GetComponent<UnityEngine.Rigidbody2D>();
    }

    void Start()
    {
        ItemAnimationEvents events = GetComponentInChildren<ItemAnimationEvents>();

        if (events)
        {
            // The subscription is made in Start and removed in OnDestroy, so the two stay paired.
            events.m_consumeEnd += ReleaseItem;
        }

        m_poolObject = GetComponent<PoolObject>();
    }

    void OnDestroy()
    {
        ItemAnimationEvents events = GetComponentInChildren<ItemAnimationEvents>();

        if (events)
        {
            events.m_consumeEnd -= ReleaseItem;
        }
    }

    void OnTriggerEnter2D(UnityEngine.Collider2D other)
    {
        // The consumed flag stops repeated trigger contacts from counting twice while the consume
        // animation plays.
        if (!m_consumed && other.CompareTag(game.GameTags.player))
        {
            PlayerControl player = GameManager.playerControl;

            // A dying or dead player does not collect the item, and it stays available.
            if (!player.isDyingOrDead)
            {
                player.PickUpItem(m_energyType, m_transform.position);

                m_animator.Play(CONSUME_ANIM);
                m_consumed = true;
            }
        }
    }

    void ReleaseItem()
    {
        // The lookup is repeated here in case ReleaseItem runs before Start has cached the
        // component.
        if (m_poolObject == null)
        {
            m_poolObject = GetComponent<PoolObject>();
        }

        if (m_poolObject)
        {
            m_poolObject.isAvailableForReuse = true;
        }
        else
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
