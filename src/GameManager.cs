/*
 * Acts as the scene-wide hub: on Awake it records itself as the single static instance, loads
 * saved data, optionally logs in to play services, then locates or creates each manager, spawner
 * and balancing component and caches the references. Other code reaches those objects through the
 * static properties, which all read s_instance, so they work only after this Awake has run.
 * Settings and achievements are not cached but read through the savegame manager on each access.
 * When the object is destroyed, the savegame is written back.
 */
using game;
using UnityEngine;

[AddComponentMenu("Game/Game Manager")]
public class GameManager : MonoBehaviour
{
	public GameObject m_locaManagerPrefab; // will be instantiated (if required)
	public GameObject m_maestroPrefab; // will be instantiated (if required)
	public GameObject m_qualityManagerPrefab;

	/// <summary>
	/// Public fields are serialized and set in the inspector rather than looked up in Awake; they
	/// are exposed as playerParallax and barrierParallax.
	/// </summary>
	public ParallaxMeta m_playerParallax;
	public ParallaxMeta m_barrierParallax;

	/// <summary>
	/// Set in Awake; every static accessor dereferences it without a null check.
	/// </summary>
	static GameManager s_instance;
	
	// Game components and managers
	AdManager m_adManager;
	BarrierSpawner m_barrierSpawner;
	BubbleSpawner m_bubbleSpawner;
	CollectedItemSpawner m_collectedItemSpawner;
	EnergyManager m_energyManager;
	GameInput m_gameInput;
	GameState m_gameState;
	ItemManager m_itemManager;
	ItemSpawner m_itemSpawner;
	LocaManager m_locaManager;
	Maestro m_maestro;
	Parallax m_parallax;
	PlayerCamera m_playerCamera;
	PlayerControl m_playerControl;
	PlayServices m_playServices;
	SavegameManager m_savegameManager;
	ScoreManager m_scoreManager;
	SfxManager m_sfxManager;
	SfxPlayer m_sfxPlayer;
	ShootingStarSpawner m_shootingStarSpawner;
	SplashSpawner m_splashSpawner;

	// Balancing
	BarrierBalancing m_barrierBalancing;
	BubbleBalancing m_bubbleBalancing;
	ChainBalancing m_chainBalancing;
	EnergyBalancing m_energyBalancing;
	ParallaxBalancing m_parallaxBalancing;
	PlayerBalancing m_playerBalancing;

	public static GameManager instance
	{
		get
		{
			return s_instance;
		}
	}
	
	/// <summary>
	/// Reads through the savegame manager on each call, so it reflects whatever Load produced.
	/// </summary>
	public static game.AchievementCollection achievements
	{
		get
		{
			return s_instance.m_savegameManager.achievements;
		}
	}
	
	public static AdManager adManager
	{
		get
		{
			return (s_instance.m_adManager);
		}
	}
	
	public static ParallaxMeta barrierParallax
	{
		get
		{
			return (s_instance.m_barrierParallax);
		}
	}
	
	public static BarrierSpawner barrierSpawner
	{
		get
		{
			return (s_instance.m_barrierSpawner);
		}
	}
	
	public static BubbleSpawner bubbleSpawner
	{
		get
		{
			return (s_instance.m_bubbleSpawner);
		}
	}
	
	public static CollectedItemSpawner collectedItemSpawner
	{
		get
		{
			return (s_instance.m_collectedItemSpawner);
		}
	}
	
	public static EnergyManager energyManager
	{
		get
		{
			return (s_instance.m_energyManager);
		}
	}
	
	public static GameInput gameInput
	{
		get
		{
			return (s_instance.m_gameInput);
		}
	}
	
	/// <summary>
	/// Like achievements, this is not cached; it reads the settings object held by the savegame
	/// manager.
	/// </summary>
	public static game.GameSettings gameSettings
	{
		get
		{
			return (s_instance.m_savegameManager.gameSettings);
		}
	}
	
	public static GameState gameState
	{
		get
		{
			return (s_instance.m_gameState);
		}
	}
	
	public static ItemManager itemManager
	{
		get
		{
			return (s_instance.m_itemManager);
		}
	}

	public static ItemSpawner itemSpawner
	{
		get
		{
			return (s_instance.m_itemSpawner);
		}
	}

	public static LocaManager locaManager
	{
		get
		{
			return (s_instance.m_locaManager);
		}
	}
	
	public static Maestro maestro
	{
		get
		{
			return (s_instance.m_maestro);
		}
	}
	
	public static Parallax parallax
	{
		get
		{
			return (s_instance.m_parallax);
		}
	}
	
	public static PlayerCamera playerCamera
	{
		get
		{
			return (s_instance.m_playerCamera);
		}
	}
	
	public static PlayerControl playerControl
	{
		get
		{
			return (s_instance.m_playerControl);
		}
	}
	
	public static ParallaxMeta playerParallax
	{
		get
		{
			return (s_instance.m_playerParallax);
		}
	}
	
	public static PlayServices playServices
	{
		get
		{
			return (s_instance.m_playServices);
		}
	}
	
	public static ScoreManager scoreManager
	{
		get
		{
			return (s_instance.m_scoreManager);
		}
	}
	
	public static SfxManager sfxManager
	{
		get
		{
			return (s_instance.m_sfxManager);
		}
	}
	
	public static SfxPlayer sfxPlayer
	{
		get
		{
			return (s_instance.m_sfxPlayer);
		}
	}

	public static ShootingStarSpawner shootingStarSpawner
	{
		get
		{
			return (s_instance.m_shootingStarSpawner);
		}
	}

	public static SplashSpawner splashSpawner
	{
		get
		{
			return (s_instance.m_splashSpawner);
		}
	}

	public static BarrierBalancing barrierBalancing
	{
		get
		{
			return (s_instance.m_barrierBalancing);
		}
	}

	public static BubbleBalancing bubbleBalancing
	{
		get
		{
			return (s_instance.m_bubbleBalancing);
		}
	}

	public static ChainBalancing chainBalancing
	{
		get
		{
			return (s_instance.m_chainBalancing);
		}
	}

	public static EnergyBalancing energyBalancing
	{
		get
		{
			return (s_instance.m_energyBalancing);
		}
	}

	public static ParallaxBalancing parallaxBalancing
	{
		get
		{
			return (s_instance.m_parallaxBalancing);
		}
	}

	public static PlayerBalancing playerBalancing
	{
		get
		{
			return (s_instance.m_playerBalancing);
		}
	}

	void Awake()
	{
		// Awake assigns the singleton before anything else, so every static accessor below reads
		// s_instance and throws if used before this Awake runs or after a second instance
		// replaces it.
		Debugger.Assert(s_instance == null, "Another instance of GameManager already exists.");

		// 'this' is the only one that we allow
		s_instance = this;
		
		// Savegame manager and data
		m_savegameManager = GameHelper.AcquireComponent<SavegameManager>(this);
		// Loaded first because the autoLogin check below reads the saved settings.
		m_savegameManager.Load();

		// PlayServices
		m_playServices = GameHelper.AcquireComponent<PlayServices>(this);

		// Login runs only when the saved settings have autoLogin enabled.
		if (m_savegameManager.gameSettings.autoLogin)
		{
			m_playServices.Login(true);
		}

		// LocaManager
		m_locaManager = GameObject.FindObjectOfType<LocaManager>();
		// A LocaManager already in the scene is reused. Otherwise one is created from the prefab
		// and parented under this object, so it is destroyed along with the GameManager's
		// hierarchy.
		if (m_locaManager == null)
		{
			GameObject go = GameObject.Instantiate(m_locaManagerPrefab) as GameObject;
			go.transform.parent = this.transform;
			m_locaManager = go.GetComponent<LocaManager>();
		}
		
		// Maestro
		m_maestro = GameObject.FindObjectOfType<Maestro>();
		if (m_maestro == null)
		{
			GameObject go = GameObject.Instantiate(m_maestroPrefab) as GameObject;
			// Renaming drops the "(Clone)" suffix Unity appends. Unlike the LocaManager, this
			// object is not parented here, so it sits at the scene root.
			go.name = m_maestroPrefab.name;
			m_maestro = go.GetComponent<Maestro>();
		}

		// AdManager
		m_adManager = GameHelper.AcquireComponent<AdManager>(this);

		// GameManager children.
		m_barrierSpawner = GameObject.FindObjectOfType<BarrierSpawner>();
		// FindObjectOfType searches the whole scene and returns null when nothing matches, so any
		// of these references is null if the scene lacks that component.
		m_bubbleSpawner = GameObject.FindObjectOfType<BubbleSpawner>();
		m_collectedItemSpawner = GameObject.FindObjectOfType<CollectedItemSpawner>();
		// Components fetched with GetComponent must sit on the same GameObject as this manager.
		m_energyManager = this.GetComponent<EnergyManager>();
		m_gameInput = this.GetComponent<GameInput>();
		m_gameState = this.GetComponent<GameState>();
		m_itemManager = this.GetComponent<ItemManager>();
		m_itemSpawner = GameObject.FindObjectOfType<ItemSpawner>();
		m_parallax = GameObject.FindObjectOfType<Parallax>();
		m_playerCamera = GameObject.FindObjectOfType<PlayerCamera>();
		m_playerControl = GameObject.FindObjectOfType<PlayerControl>();
		m_scoreManager = this.GetComponent<ScoreManager>();
		// Sound components are searched on this object and its children.
		m_sfxManager = GetComponentInChildren<SfxManager>();
		m_sfxPlayer = GetComponentInChildren<SfxPlayer>();
		m_shootingStarSpawner = GameObject.FindObjectOfType<ShootingStarSpawner>();
		m_splashSpawner = GameObject.FindObjectOfType<SplashSpawner>();
		
		// Balancing
		m_barrierBalancing = GameObject.FindObjectOfType<BarrierBalancing>();
		// Balancing objects are found scene-wide once; ones added to the scene later are not
		// picked up.
		m_bubbleBalancing = GameObject.FindObjectOfType<BubbleBalancing>();
		m_chainBalancing = GameObject.FindObjectOfType<ChainBalancing>();
		m_energyBalancing = GameObject.FindObjectOfType<EnergyBalancing>();
		m_parallaxBalancing = GameObject.FindObjectOfType<ParallaxBalancing>();
		m_playerBalancing = GameObject.FindObjectOfType<PlayerBalancing>();
	}
	
	/// <summary>
	/// Persists the savegame whenever this manager is destroyed, such as on scene unload or quit.
	/// </summary>
	void OnDestroy()
	{
		m_savegameManager.Save();
	}
}
