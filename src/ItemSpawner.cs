/// <summary>
/// Spawns pooled items by energy type. Start creates one pool for each ItemInfo that has a prefab.
/// Spawn uses the first ItemInfo whose type matches, takes an object from that entry's pool, resets
/// it and places it at the given position with z set to 0. It logs a warning when the pool has no
/// object to give.
/// </summary>
[UnityEngine.AddComponentMenu("Game/Item Spawner")]
public class ItemSpawner : UnityEngine.MonoBehaviour
{
	//
	// Settings
	//
	[System.Serializable]
	public class ItemInfo
	{
		public UnityEngine.GameObject prefab;
		public game.EnergyType energyType;
		/// <summary>
		/// The pool key. CreatePools assigns it at Start.
		/// </summary>
		public string name { get; set; }
	}

	public ItemInfo[] m_items;
	public int m_initialPoolCapacity = 4;
	public int m_maxPoolObjects = 16;

	private GameObjectPool m_pool;
	private int m_nextPoolId = 1;

	//
    // Methods
    //
    public void Spawn(game.EnergyType energyType, UnityEngine.Vector3 position)
    {
	    int count = m_items.Length;
	    for (int i = 0; i < count; ++i)
        {
            // The first matching entry wins. If no entry matches, nothing is spawned and nothing
            // is logged.
            if (m_items[i].energyType == energyType)
            {
				UnityEngine.GameObject poolObject = m_pool.GetGameObject(m_items[i].name);

				if (poolObject)
				{
					Item item = poolObject.GetComponent<Item>();

					if (item)
					{
						item.ResetState();

						// position is a struct parameter, so setting z changes only this local
						// copy.
						position.z = 0.0f;

						poolObject.transform.position = position;
					}
				}
				else
				{
					game.Log.Warning("No more items in pool!");
				}

                break;
            }
        }
    }

    //
    // MonoBehaviour
    //
    void Start()
    {
		m_pool = GetComponent<GameObjectPool>();
	    CreatePools(ref m_items);
    }

	void CreatePools(ref ItemInfo[] infos)
	{
		UnityEngine.Transform parentTransform = transform;

		int length = infos.Length;
		for (int i = 0; i < length; i++)
		{
			ItemInfo info = infos[i];

			if (info.prefab != null)
			{
				// The running id counts only entries that have a prefab; for example, entries
				// [none, A, B] give the keys "1_A" and "2_B". Two entries with the same prefab
				// still get distinct keys.
				info.name = m_nextPoolId + "_" + info.prefab.name;
				m_pool.CreatePool(info.prefab, info.name, parentTransform, m_initialPoolCapacity, m_maxPoolObjects);
				m_nextPoolId++;
			}
		}
	}
}
