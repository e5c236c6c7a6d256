/*
 * Moves the player through Idle, Fly, Die and Dead. Fly must be called to start flying; after that
 * Update eases the player to its horizontal target, watches energy and turns input into a pending
 * fire request, while FixedUpdate applies that request as an upward force and clamps vertical
 * speed. Explode or Eat start dying: they swap the normal colliders for a sized dying collider and
 * raise the dying callbacks. Animation events and the splash timer then lead to Dead, which
 * deactivates the object and raises the died callbacks.
 */
using UnityEngine;

using game;

[AddComponentMenu("Game/Player Control")]
public class PlayerControl : MonoBehaviour
{
	public ExplodingFrog m_explodingFrog;
    public GameObject m_crown;
	public Waterdrops m_waterdrops;

	/// <summary>
	/// Shapes of the dying collider: the dragon values serve OutOfWater and TouchedThorns deaths,
	/// the frog values OutOfFire and TouchedSwamps, as chosen in SetPlayerDying.
	/// </summary>
	public Vector2 m_dragonColliderCenter = new Vector2(-0.15f, -0.10f);
	public float m_dragonColliderRadius = 0.45f;

	public Vector2 m_frogColliderCenter = new Vector2(0f, 0.7f);
	public float m_frogColliderRadius = 0.75f;

	/// <summary>
	/// Sorting order given to the sprite when the splash starts.
	/// </summary>
	public int m_splashSortingOrder = 4;

	#region Animator handles
	private readonly int FIRE_START_ANIM = Animator.StringToHash("FireStart");
	private readonly int FIRE_ANIM = Animator.StringToHash("Fire");
	private readonly int EAT_ANIM = Animator.StringToHash("Eat");
	private readonly int EXPLODE_ANIM = Animator.StringToHash("Explode");
	private readonly int EAT_FALL_ANIM = Animator.StringToHash("EatFall");
	private readonly int EXPLODE_FALL_ANIM = Animator.StringToHash("ExplodeFall");
	private readonly int SPLASH_ANIM = Animator.StringToHash("Splash");
	#endregion


	/// <summary>
	/// Fallback countdown for the splash: once Splash has run, Update in the Die state subtracts
	/// frame time and calls OnSplashAnimationEnd after one second.
	/// </summary>
	private float m_splashTime = 1.0f;
    #region Delegates
    public delegate void ActionCallback();
    public delegate void ItemPickUpCallback(EnergyType energyType, Vector2 position);

    /// <summary>
    /// The delegates are multicast; each is invoked only when at least one callback is registered.
    /// </summary>
    private ActionCallback m_playerDyingCallback;
    public void AddPlayerDyingCallback(ActionCallback callback)
    {
        m_playerDyingCallback += callback;
    }
    public void RemovePlayerDyingCallback(ActionCallback callback)
    {
        m_playerDyingCallback -= callback;
    }

    private ActionCallback m_playerDiedCallback;
    public void AddPlayerDiedCallback(ActionCallback callback)
    {
        m_playerDiedCallback += callback;
    }
    public void RemovePlayerDiedCallback(ActionCallback callback)
    {
        m_playerDiedCallback -= callback;
    }

    private ItemPickUpCallback m_itemPickUpCallback;
    public void AddItemPickUpCallback(ItemPickUpCallback callback)
    {
        m_itemPickUpCallback += callback;
    }
    public void RemoveItemPickUpCallback(ItemPickUpCallback callback)
    {
        m_itemPickUpCallback -= callback;
    }
    #endregion
    

    #region Fields
    private Transform m_transform;
	private SpriteRenderer m_spriteRenderer;
	private Rigidbody2D m_rigidbody;
	private Animator m_animator;
	private GameInput m_gameInput;
	private SfxPlayer m_sfx;
	private EnergyManager m_energyManager;
    private AdaptiveLight m_adaptiveLight;
    private PlayerBalancing m_playerBalancing;
    private Collider2D[] m_colliders;
	private CircleCollider2D m_dyingCollider;
    
    /// <summary>
    /// Start and target x of the eased entry move; m_transitionTime runs from 0 to 1 in Update.
    /// </summary>
    private float m_startPositionX;
    private float m_targetPositionX;
    private float m_transitionTime;

    /// <summary>
    /// Counts the impulses applied so far; it is only incremented, and it ramps the upward force in
    /// FixedUpdate.
    /// </summary>
    private int m_tapCount;

    /// <summary>
    /// m_breatheFire is a request set in Update or Fly and consumed by the next FixedUpdate; the
    /// next two flags track the current climb until vertical velocity turns negative.
    /// </summary>
    private bool m_breatheFire;
    private bool m_isBreathingFire;
    private bool m_reachedApex;
    private bool m_playingSplash;
	
	private bool m_controllable;
	
	private State m_state;
	private CauseOfDeath m_causeOfDeath;
    #endregion // Fields
    
    #region MonoBehaviour
	private void Awake()
	{
		m_transform = transform;
		m_rigidbody = rigidbody2D;
		m_animator = GetComponent<Animator>();

		m_spriteRenderer = GetComponent<SpriteRenderer>();
		m_spriteRenderer.enabled = false; // this will be enabled when we start flying.

        m_adaptiveLight = GetComponentInChildren<AdaptiveLight>();
        m_colliders = GetComponents<Collider2D>();
        SetLight(false);

		// Add dynamic collider we'll need it when the player dies.
		m_dyingCollider = gameObject.AddComponent<CircleCollider2D>();
		// Zero radius and disabled until SetPlayerDying sizes it for the cause of death.
		m_dyingCollider.radius = 0.0f;
		m_dyingCollider.center = Vector2.zero;
		m_dyingCollider.enabled = false;
    }

	private void Start()
	{
        m_gameInput = GameManager.gameInput;
        m_sfx = GameManager.sfxPlayer;
        m_energyManager = GameManager.energyManager;
        m_playerBalancing = GameManager.playerBalancing;

        m_startPositionX = m_transform.position.x;

        PlayerCamera playerCamera = GameManager.playerCamera;
        Vector3 position = playerCamera.position;
        Vector2 cameraSize = playerCamera.bounds.size;
        // Left camera edge plus a share of the camera width; camera x 0, width 16 and offsetRatio
        // 0.23 give 0 - 8 + 3.68 = -4.32.
        m_targetPositionX = position.x - (cameraSize.x * 0.5f) + cameraSize.x * m_playerBalancing.offsetRatio;

		m_state = State.Idle;
        m_causeOfDeath = CauseOfDeath.None;
    }
    
    private void Update()
	{
        // While not controllable, none of Update runs: no entry easing, no energy checks, no
        // splash timer. FixedUpdate is not gated.
        if (!m_controllable)
        {
            return;
        }

		if (m_state == State.Fly)
		{
			if (m_transitionTime < 1.0f)
			{
				// At 0.2 per second the move takes five seconds; Clamp01 makes the last step land
				// exactly on the target.
				m_transitionTime = Mathf.Clamp01(m_transitionTime + Time.deltaTime * 0.2f);
				Vector3 position = m_transform.position;
				position.x = Tween.EaseInOutSine(m_startPositionX, m_targetPositionX, m_transitionTime);
				m_transform.position = position;
			}

            // Water is checked first, so with both energies empty the cause is OutOfWater and the
            // player explodes.
            if (!m_energyManager.hasWaterEnergy)
            {
				m_causeOfDeath = CauseOfDeath.OutOfWater;
                Explode();
            }
            else if (!m_energyManager.hasFireEnergy)
            {
				m_causeOfDeath = CauseOfDeath.OutOfFire;
                Eat();
            }
            else if (!m_breatheFire && m_gameInput.actionKeyDown && m_energyManager.hasFireEnergy)
            {
                m_breatheFire = true;
                m_rigidbody.isKinematic = false;
            }
		}
		else if (m_state == State.Die)
		{
			if (m_playingSplash)
			{
				m_splashTime -= Time.deltaTime;
				if (m_splashTime < 0.0f)
				{
					OnSplashAnimationEnd();
				}
			}
		}
	}

    private void FixedUpdate()
    {
        if (m_breatheFire)
        {
            m_breatheFire = false;

            float tapCount = m_playerBalancing.m_upwardsForceTapCount;
            // t is the share of the ramp reached, read before the increment: with tap count 4 and
            // default balancing, the first impulse gives t 0 and force 60, the third gives t 0.5
            // and force 90, and the fifth onward t 1 and force 120.
            float t = tapCount <= 0.0f ? 1.0f : Mathf.Clamp(m_tapCount, 0.0f, tapCount) / tapCount;
            float upwardsForce = Mathf.Lerp(m_playerBalancing.initialUpwardsForce, m_playerBalancing.upwardsForce, t);

            m_rigidbody.AddForce(Vector2.up * upwardsForce);
            
            // Reduce velocity after half the arc.
            m_rigidbody.drag = m_playerBalancing.upwardsDrag * t;
			
            m_reachedApex = false;
            m_isBreathingFire = true;
            m_tapCount++;
			// m_tapCount is incremented first, so the impulse from Fly plays FireStart and each
			// later one plays Fire.
			m_animator.Play(m_tapCount >= 2 ? FIRE_ANIM : FIRE_START_ANIM, 0, 0.0f);
			m_sfx.Play(SfxId.PlayerAction, m_transform.position);

            // Each impulse costs energyCost.
            GameManager.energyManager.DecreaseEnergy(GameManager.energyBalancing.energyCost);	
        }
        else if (m_isBreathingFire && !m_reachedApex)
        {
            // At the apex drag is reset to zero, so the descent is not slowed.
            if (m_rigidbody.velocity.y < 0.0f)
            {
                m_isBreathingFire = false;
                m_reachedApex = true;
                m_rigidbody.drag = 0.0f;
            }
        }

		// While flying, speed is held between maxDiveSpeed and maxClimbSpeed; in other states only
		// the climb is capped, so a dying body falls without limit.
		if (m_state == State.Fly)
        {
            Vector2 velocity = m_rigidbody.velocity;
            velocity.y = Mathf.Clamp(velocity.y, m_playerBalancing.maxDiveSpeed, m_playerBalancing.maxClimbSpeed);
            m_rigidbody.velocity = velocity;
        }
        else
        {
            Vector2 velocity = m_rigidbody.velocity;
            if (velocity.y > m_playerBalancing.maxClimbSpeed)
            {
                velocity.y = m_playerBalancing.maxClimbSpeed;
                m_rigidbody.velocity = velocity;
            }
        }
    }
    #endregion // Monobehaviour

    #region State methods
    public bool isControllable
    {
        // Write-only; Update returns early while this is false.
        set { m_controllable = value; }
    }

	public bool isDead
	{
		get
		{
			return m_state == State.Dead;
		}
	}

    public bool isDyingOrDead
    {
        get
        {
            return (m_state == State.Die) || (m_state == State.Dead);
        }
    }

    public Vector2 position
    {
        get { return m_transform.position; }
    }

	public CauseOfDeath causeOfDeath
	{
		get { return m_causeOfDeath;  }
	}

	public void Fly()
	{
        // Setting m_breatheFire makes the next FixedUpdate apply the first impulse, which uses the
        // initial force and zero drag.
        m_rigidbody.isKinematic = false;
        m_spriteRenderer.enabled = true;
        m_crown.SetActive(true);
        SetLight(true);
        m_breatheFire = true;

		m_state = State.Fly;
    }

    public void OnHitTopZone()
    {
		// Only a flying player reacts, so the burst count grows once per death.
		if (m_state == State.Fly)
		{
			m_causeOfDeath = CauseOfDeath.TouchedThorns;
			Explode();

			// Achievement: Burst frog
			GameManager.achievements.IncreaseFrogBurstCount();
		}
    }

    public void OnHitBottomZone()
    {
		// A flying player is snapped to the ground line and eaten; a dying one splashes on its
		// first contact, with m_playingSplash blocking repeats.
		if (m_state == State.Fly)
		{
			m_transform.position = GetGroundPosition();
			m_causeOfDeath = CauseOfDeath.TouchedSwamps;
			Eat();
		}
		else if (m_state == State.Die)
		{
			if (!m_playingSplash)
			{
				Splash();
			}
		}
    }

	public void OnLeaveWater()
	{
		m_waterdrops.Show();
	}

    public void PickUpItem(EnergyType energyType, Vector2 itemPosition)
    {
		// Pickups are ignored unless flying.
		if (m_state == State.Fly)
        {
            if (m_itemPickUpCallback != null)
                m_itemPickUpCallback(energyType, itemPosition);
        }
    }

    #endregion // State methods


    #region Death
    private void Explode()
    {
		// The Fly guard lets a death start only once. Callers set m_causeOfDeath first, since
		// SetPlayerDying reads it; velocity is zeroed so the impulse does not add to earlier
		// motion.
		if (m_state == State.Fly)
        {
			m_state = State.Die;
            m_rigidbody.drag = 0.0f;
            m_breatheFire = false;
            m_isBreathingFire = false;
            m_reachedApex = true;
            m_rigidbody.velocity = Vector2.zero;
            m_rigidbody.AddForce(m_playerBalancing.m_explosionImpulse);

            m_animator.Play(EXPLODE_ANIM);
			m_sfx.Play(SfxId.PlayerDie, m_transform.position);

			SetPlayerDying();

			// Unity's bool conversion skips this when no ExplodingFrog is assigned.
			if (m_explodingFrog)
			{
				m_explodingFrog.Explode(m_transform.position);
			}
        }
    }

    private void Eat()
    {
		// Same steps as Explode but with eatBeginImpulse, a zero vector by default, and no
		// exploding frog.
		if (m_state == State.Fly)
		{
			m_state = State.Die;
            m_rigidbody.drag = 0.0f;
			m_breatheFire = false;
			m_isBreathingFire = false;
			m_reachedApex = true;
			m_rigidbody.velocity = Vector2.zero;
            m_rigidbody.AddForce(m_playerBalancing.m_eatBeginImpulse);

            m_animator.Play(EAT_ANIM);
			m_sfx.Play(SfxId.PlayerDie, m_transform.position);

			SetPlayerDying();
		}
    }

    private void SetPlayerDying()
    {
        // Dying callbacks run before the light and colliders change.
        if (m_playerDyingCallback != null)
            m_playerDyingCallback();

        SetLight(false);
        for (int i = 0; i < m_colliders.Length; ++i)
        {
            m_colliders[i].enabled = false;
        }

		// With CauseOfDeath.None no case matches and the collider keeps its last size, zero at
		// first.
		switch (m_causeOfDeath)
		{
		case CauseOfDeath.OutOfWater:
		case CauseOfDeath.TouchedThorns:
			m_dyingCollider.center = m_dragonColliderCenter;
			m_dyingCollider.radius = m_dragonColliderRadius;
			break;

		case CauseOfDeath.OutOfFire:
		case CauseOfDeath.TouchedSwamps:
			m_dyingCollider.center = m_frogColliderCenter;
			m_dyingCollider.radius = m_frogColliderRadius;
			break;
		}
		m_dyingCollider.enabled = true;
    }


    private void Splash()
    {
		m_spriteRenderer.sortingOrder = m_splashSortingOrder;

		// Made kinematic and still, so the splash plays in place at the ground line.
		m_rigidbody.velocity = Vector2.zero;
		m_rigidbody.isKinematic = true;
        m_transform.position = GetGroundPosition();

		m_animator.Play(SPLASH_ANIM);
		m_sfx.Play(SfxId.WaterSplash, m_transform.position);

		// Starts the one-second fallback countdown in Update.
		m_playingSplash = true;
    }
    #endregion // Death


	/// <summary>
	/// Keeps x and z and sets y to the camera's bottom edge.
	/// </summary>
	Vector3 GetGroundPosition()
	{
		PlayerCamera camera = GameManager.playerCamera;
		Vector3 position = m_transform.position;
		position.y = camera.position.y - camera.bounds.extents.y;
		return position;
	}

	#region Animation events
	private void OnEatAnimationEnd()
	{
		// An OutOfFire death can happen mid-air, so the frog is released to fall with
		// eatEndImpulse; TouchedSwamps has already been snapped to the ground and splashes at
		// once.
		if (m_causeOfDeath == CauseOfDeath.OutOfFire)
		{
			m_rigidbody.isKinematic = false;
			m_rigidbody.AddForce(m_playerBalancing.eatEndImpulse);

			m_animator.Play(EAT_FALL_ANIM);
		}
		else
		{
            Splash();
		}
	}

	private void OnExplodeAnimationEnd()
	{
		m_animator.Play(EXPLODE_FALL_ANIM);
	}

	private void OnSplashAnimationEnd()
	{
		// Reached from the splash timer and possibly from an animation event as well; the Dead
		// check lets it run once. Deactivating the object stops further Update calls.
		if (m_state != State.Dead)
		{
			m_state = State.Dead;
			gameObject.SetActive(false);

			if (m_playerDiedCallback != null)
				m_playerDiedCallback();
		}
	}
	#endregion // Animation events

    private void SetLight(bool enabled)
    {
        // The light is an optional child found in Awake; without it nothing happens.
        if (m_adaptiveLight != null)
        {
            if (enabled)
            {
                m_adaptiveLight.EnableLight();
            }
            else
            {
                m_adaptiveLight.DisableLight();
            }
        }
    }

    /// <summary>
    /// Values follow the order of play: Idle until Fly, Fly until Explode or Eat, Die until the
    /// splash ends, then Dead.
    /// </summary>
    private enum State : int
    {
        Idle = 0,
        Fly,
		Die,
        Dead
    };
}
