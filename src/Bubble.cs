/*
 * A rising bubble that carries fire or water energy. Update lifts it by its climb speed, and drag
 * slows that speed towards a floor. When the player touches the bubble, the player picks up the
 * item. When a frog touches it, a loose item is spawned instead. Either way the bubble bursts only
 * once. OnTriggerStay2D flags an overlap with another bubble, and LateUpdate then pushes this
 * bubble away from its nearest neighbour. The end of the burst animation arrives through
 * BubbleAnimationEvents and hands the bubble back to its pool. ResetState must run before a pooled
 * bubble is reused, because nothing else clears the consumed flag.
 */
using System;
using UnityEngine;
using game;

[AddComponentMenu("Game/Bubble")]
public class Bubble : MonoBehaviour
{
    /// <summary>
    /// Decides both what the player picks up and what loose item is spawned when something other
    /// than the player bursts the bubble.
    /// </summary>
    public EnergyType m_energyType;
    /// <summary>
    /// Layers searched by SeparateBubbles for neighbouring bubbles.
    /// </summary>
    public LayerMask m_bubbleLayerMask;

    /// <summary>
    /// Child object names that Awake matches to find the bubble animator, the item animator and the
    /// item sprite.
    /// </summary>
    private const string BUBBLE_NAME = "Bubble";
    private const string FIRE_NAME = "Fire";
    private const string WATER_NAME = "Water";

    private static readonly int IDLE_ANIM = Animator.StringToHash("Idle");
    private static readonly int BURST_ANIM = Animator.StringToHash("Burst");
    private static readonly int CONSUME_ANIM = Animator.StringToHash("Consume");

    private Transform m_transform;
    private Animator m_bubbleAnimator;
    private Animator m_itemAnimator;
    private SpriteRenderer m_itemRenderer;
    private PoolObject m_poolObject;
    private float m_climbSpeed;
    private float m_minSpeed;
    private float m_drag;
    /// <summary>
    /// Set by the first Burst and cleared only by ResetState. While it is set, triggers are
    /// ignored, new separation requests are not raised and further bursts do nothing.
    /// </summary>
    private bool m_consumed;
    /// <summary>
    /// Raised by OnTriggerStay2D on overlap with another bubble. It is cleared only when a
    /// separation query finds no other collider, so separation keeps running each frame until then.
    /// </summary>
    private bool m_needsSeparation;

    /// <summary>
    /// Reused buffer for the separation query. It has four slots, so at most four colliders,
    /// including this bubble's own, are considered.
    /// </summary>
    private Collider2D[] m_collisionResults = new Collider2D[4];

    public EnergyType energyType
    {
        get
        {
            return m_energyType;
        }
    }

    public float climbSpeed
    {
        set
        {
            m_climbSpeed = value;
        }
    }

    public float minSpeed
    {
        set
        {
            m_minSpeed = value;
        }
    }

    public float drag
    {
        get
        {
            return m_drag;
        }

        set
        {
            m_drag = value;
        }
    }

    /// <summary>
    /// Puts a pooled bubble back to its idle look and makes it burstable again; BubbleSpawner calls
    /// it before giving each reused bubble a new speed and drag.
    /// </summary>
    public void ResetState()
    {
        m_bubbleAnimator.Play(IDLE_ANIM);
        m_itemAnimator.Play(IDLE_ANIM);
        m_itemRenderer.enabled = true;
        m_consumed = false;
    }

    /// <summary>
    /// Called with true, the item plays its consume animation. Called with false, a loose item of
    /// the same energy type is spawned here and the bubble's own item sprite is hidden so it is not
    /// shown twice.
    /// </summary>
    public void Burst(bool consumedByPlayer)
    {
        if (!m_consumed)
        {
            m_consumed = true;
            if (consumedByPlayer)
                m_itemAnimator.Play(CONSUME_ANIM);
            else
            {
                GameManager.itemSpawner.Spawn(m_energyType, m_transform.position);
                m_itemRenderer.enabled = false;
            }

            m_bubbleAnimator.Play(BURST_ANIM);
        }
    }

    private void Awake()
    {
        m_transform = transform;
        // Default speed with no drag; BubbleSpawner overwrites both with balancing values whenever
        // it takes a bubble from a pool.
        m_climbSpeed = UnityEngine.Random.Range(0.1f, 0.5f);
        m_drag = 0.0f;

        // If several children match a name, the last animator found wins, while the renderer
        // search below keeps the first match.
        Animator[] animators = GetComponentsInChildren<Animator>();
        foreach (Animator anim in animators)
        {
            if (anim.name == BUBBLE_NAME)
                m_bubbleAnimator = anim;
            else if (anim.name == FIRE_NAME || anim.name == WATER_NAME)
                m_itemAnimator = anim;
        }

        SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer.name == FIRE_NAME || renderer.name == WATER_NAME)
            {
                m_itemRenderer = renderer;
                break;
            }
        }
    }

	private void Start()
	{
        // Subscribes to the end of the burst animation; OnDestroy removes the same handler.
        BubbleAnimationEvents events = GetComponentInChildren<BubbleAnimationEvents>();
        if (events)
            events.m_endBurst += OnEndBubbleBurst;

        m_poolObject = GetComponent<PoolObject>();
	}

    private void OnDestroy()
    {
        BubbleAnimationEvents events = GetComponentInChildren<BubbleAnimationEvents>();
        if (events)
            events.m_endBurst -= OnEndBubbleBurst;
    }

	private void Update()
	{
        Vector3 position = m_transform.position;
        position.y += m_climbSpeed * Time.deltaTime;
        m_transform.position = position;

        // Speed decays in proportion to itself and stops at m_minSpeed. For example, speed 0.4,
        // drag 0.25 and deltaTime 0.02 give 0.4 - 0.4 * 0.25 * 0.02 = 0.398. A speed that is
        // already at or below the floor is left as it is.
        if (m_climbSpeed > m_minSpeed)
            m_climbSpeed = Mathf.Max(m_minSpeed, m_climbSpeed - m_climbSpeed * m_drag * Time.deltaTime);
	}

    private void LateUpdate()
    {
        if (m_needsSeparation)
            SeparateBubbles();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (m_consumed)
            return;

        if (other.CompareTag(GameTags.player))
        {
            PlayerControl playerControl = GameManager.playerControl;
            // Only a living player gets the item. A dying or dead player still bursts the bubble,
            // but with false, so the item is spawned loose instead.
            if (!playerControl.isDyingOrDead)
                playerControl.PickUpItem(m_energyType, m_transform.position);

            Burst(!playerControl.isDyingOrDead);
        }
        else if (other.CompareTag(GameTags.frog))
        {
            Burst(false);
            GameManager.sfxPlayer.Play(SfxId.BubblePop);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (m_consumed)
            return;

        if (other.CompareTag(GameTags.bubble))
            m_needsSeparation = true;
    }

    /// <summary>
    /// Runs when the burst animation ends. A pooled bubble is released by marking it reusable, and
    /// a bubble without PoolObject is destroyed.
    /// </summary>
    private void OnEndBubbleBurst()
    {
        // If m_poolObject is destroyed for some reason then we will get a missing object
        // exception, even though we were able to null check it...
        if (m_poolObject == null)
            m_poolObject = GetComponent<PoolObject>();

        if (m_poolObject)
            m_poolObject.isAvailableForReuse = true;
        else
            Destroy(gameObject);
    }

    private void SeparateBubbles()
    {
        // Any query that returns one hit or none means no neighbour, so the else branch below
        // clears the separation flag.
        int count = Physics2D.OverlapCircleNonAlloc(m_transform.position,
                                                    GameManager.bubbleBalancing.separationRadius,
                                                    m_collisionResults,
                                                    (int)m_bubbleLayerMask);

        Collider2D chosenCollider = null;
        float chosenMagnitude = float.PositiveInfinity;
        if (count > 1)
        {
            // Overlapping colliders include ourselves, so skip our own instance
            int instanceId = gameObject.GetInstanceID();
            for (int i = 0; i < count; ++i)
            {
                if (m_collisionResults[i].gameObject.GetInstanceID() != instanceId)
                {
                    // The nearest other bubble is chosen by squared distance, which avoids a
                    // square root.
                    float sqrMagnitude = (m_transform.position - m_collisionResults[i].transform.position).sqrMagnitude;
                    if (sqrMagnitude < chosenMagnitude)
                    {
                        chosenMagnitude = sqrMagnitude;
                        chosenCollider = m_collisionResults[i];
                    }
                }
            }

            if (chosenCollider != null)
            {
                // Use maximum among us as reduces snapping effect triggered when one of us has no drag
                Bubble otherBubble = chosenCollider.GetComponent<Bubble>();
                if (otherBubble)
                    drag = Mathf.Max(drag, otherBubble.drag);

                Vector2 myPos = m_transform.position;
                Vector2 othersPos = chosenCollider.transform.position;
                Vector2 direction = myPos - othersPos;
                // The vertical part is made non-negative, so separation never pushes a bubble
                // down; a bubble below its neighbour is pushed up as well.
                if (direction.y < 0.0f)
                    direction.y *= -1.0f;
                direction.Normalize();

                // Any x below 0.01, including every negative x, gets one extra unit sideways away
                // from the neighbour and is then renormalised. For example, (0, 1) with the
                // neighbour to the right becomes (-1, 1), about (-0.71, 0.71).
                if (direction.x < 0.01f)
                {
                    direction.x = myPos.x <= othersPos.x? direction.x - 1.0f : direction.x + 1.0f;
                    direction.Normalize();
                }

                // ~10% per second
                direction *= Time.deltaTime * 0.1f;

                Vector3 position = m_transform.position;
                position.x += direction.x;
                position.y += direction.y;
                m_transform.position = position;
            }
        }
        else
            m_needsSeparation = false;
    }
}
