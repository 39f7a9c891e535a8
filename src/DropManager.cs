/*
 * Pools pickup objects and decides when defeated enemies drop them. Start builds MaxActive objects
 * per drop type plus four single special items, then calls Restart to clear all state. Drop rolls
 * against a rate that is compared with the share of successful drops in the current wave, and
 * takes item types from a list holding five of each type in random order. FixedUpdate lowers the
 * rate at each wave change, and every 30 seconds offers ammo if the player has none.
 */
using UnityEngine;

public class DropManager : MonoBehaviour
{
    /// <summary>
    /// Per-type cap on drops shown at once; a drop of a type that is already full is skipped.
    /// </summary>
    private const int MaxActive = 5;

    public GameObject dropLargeHealth;
    public GameObject key;
    public GameObject[] drops;

	public int[] DropTypesInWaves;
	int[] dropList;

    public float DropRateStart;
	public float dropRateWave;
    public Transform DropPosLargeHealth;
    public Transform DropPosGlock;
    public Transform DropPosRifle;
    public Transform DropPosKey;

    /// <summary>
    /// currentActive[t] counts the low slots of type t that are in use; the next drop of that type
    /// takes slot currentActive[t].
    /// </summary>
    private int[] currentActive = new int[(int)DropTypes.Count];
    private Drop[,] dropItems = new Drop[(int)DropTypes.Count, MaxActive];
    private Drop largeHealthPack = new Drop();
    private Drop dropAmmoRifle = new Drop();
    private Drop dropAmmoGlock = new Drop();
    private Drop dropKey = new Drop();

    private float dropRate;
    private int currentWave;
    private int droppedItems;
	private int currentDropped;
	private int dropTries;
    private int failedDrops;
    private int dropModifier;
	private float spawnExtraTimer;

    PlayerInformation playerInformation;
	LevelGlobalSettings globalSettings;

    void Awake()
    {
        playerInformation = LevelSpawnController.PlayerInformationInstance;
        globalSettings = LevelSpawnController.GlobalLevelInstance;
    }

    // Use this for initialization
    void Start()
    {
        for (int j = 0; j < (int)DropTypes.Count; j++)
        {
            for (int i = 0; i < MaxActive; i++)
            {
                dropItems[j, i] = new Drop();
                dropItems[j, i].Init((GameObject)Object.Instantiate(drops[j]), (DropTypes)j, i);
            }
            currentActive[j] = 0;
        }

        largeHealthPack.Init((GameObject)Object.Instantiate(dropLargeHealth), DropTypes.LargeHealth, 0);
        // The special ammo items reuse the regular ammo prefabs but are tagged with their own
        // special types.
        dropAmmoRifle.Init((GameObject)Object.Instantiate(drops[(int)DropTypes.AmmoRifle]), DropTypes.DropRifleSpecial, 0);
        dropAmmoGlock.Init((GameObject)Object.Instantiate(drops[(int)DropTypes.AmmoGlock]), DropTypes.DropGlockSpecial, 0);
        dropKey.Init((GameObject)Object.Instantiate(key), DropTypes.DropKey, 0);

        Restart();
    }

    public void Restart()
    {
		// The first extra-ammo check comes 30 seconds after a restart.
		spawnExtraTimer = 30.0f;
	    currentDropped = 0;
        dropTries = 0;
        failedDrops = 0;
        dropModifier = 0;
        dropRate = DropRateStart;
        GenerateNewDropList();

        for (int i = 0; i < currentActive.Length; i++)
        {
            currentActive[i] = 0;
        }

        InactivateAmmoGlock();
        InactivateAmmoRifle();
        InactivateKey();
        InactivateLargeHealth();

        for (int i = 0; i < (int)DropTypes.Count; i++)
        {
            for (int j = 0; j < MaxActive; j++)
            {
                InactivateItem(i, j);
            }
        }

        currentWave = 0;
    }

	void GenerateNewDropList()
	{
		// Every type gets five entries. The list is sized once, to the sum of the stocks, and
		// reused afterwards.
		int[] dropStock = new int[(int)DropTypes.Count];
		for (int i = 0; i < dropStock.Length; i++)
		{
			dropStock[i] = 5;
		}

		if (dropList == null)
		{
			int size = 0;
			for (int i = 0; i < dropStock.Length; i++)
			{
				size += dropStock[i];
			}

			dropList = new int[size];
		}

		for (int i = 0; i < dropList.Length; i++)
		{
		    int failCount = 0;
			// The starting pick, 0 to 8, is folded into the type range. If that type is used up,
			// the loop walks forward to the next type with stock, wrapping at the end. Example
			// with 4 types and stocks {0,2,0,1}: a roll of 6 gives 2, which is empty, so the pick
			// steps to 3.
			int drop = Random.Range(0, 9);
			drop %= dropStock.Length;
		    while (dropStock[drop] <= 0 && failCount++ <= dropStock.Length)
		    {
		        drop = (drop + 1) % dropStock.Length;
		    }

		    dropStock[drop]--;
			dropList[i] = drop;
		}

		// Resets the read position so that Drop starts from the new list's first entry.
		droppedItems = 0;
	}

    public void RestartWaves()
    {
        // Sets a fixed rate of 70 rather than DropRateStart.
        dropRate = 70;
		currentDropped = 0;
        dropTries = 0;
		GenerateNewDropList();
	}

    public void InactivateAmmoGlock()
    {   
        dropAmmoGlock.Inactivate();
    }

    public void InactivateAmmoRifle()
    {
        dropAmmoRifle.Inactivate();
    }

    public void InactivateKey()
    {
        dropKey.Inactivate();
    }

    public void InactivateLargeHealth()
    {
        largeHealthPack.Inactivate();
    }

    public void InactivateItem(int type, int index)
    {
        dropItems[type, index].Inactivate();
        // Frees the slots from the top down, so every slot from the count up is inactive when the
        // next drop takes it.
        while (currentActive[type] > 0 && !dropItems[type, currentActive[type] - 1].IsActive())
        {
            currentActive[type]--;
        }
    }

    /// <summary>
    /// Rolls 0..99 against dropRate plus 5 per increase above 1 plus dropModifier. For example,
    /// dropRate 50, increase 3 and modifier 20 give a threshold of 80, so 80 of the 100 rolls drop.
    /// The modifier grows by 10 on every call that passes the ratio test and clears on a successful
    /// drop.
    /// </summary>
    public void Drop(Vector3 dropPosition, int increase)
    {
        int roll = Random.Range(0, 100);
        // Percent of this wave's tries that dropped. For example, 3 drops in 10 tries gives 30;
        // with no tries the divisor is 1, so the result is 0.
        var dropPercent = (float) currentDropped/(float)Mathf.Max(1, dropTries) * 100f;
        if (dropPercent < dropRate)
        {
            dropModifier += 10;
        }
        
        int threshold = (int)dropRate + Mathf.Max(0,(increase - 1) * 5) + dropModifier;

        // Both the roll and the ratio must pass. Once the wave's drop share reaches dropRate, no
        // drop happens, whatever the roll.
        if (roll < threshold && dropPercent < dropRate)
        {
            currentDropped++;
            // When every list entry has been used, a new list is made before reading.
            if (droppedItems >= dropList.Length)
            {
				GenerateNewDropList();
            }
            int itemType = dropList[droppedItems];
            droppedItems++;
            dropModifier = 0;

            failedDrops = 0;

            // Rifle ammo becomes Glock ammo while the player lacks the rifle.
            if (itemType == (int)DropTypes.AmmoRifle &&
                !playerInformation.HaveWeapon(PlayerInformation.Weapon.Rifle))
            {
                itemType = (int)DropTypes.AmmoGlock;
            }

            // A full type shows nothing, but the try has already been counted as a success above.
            if (currentActive[itemType] < MaxActive)
            {
                dropItems[itemType, currentActive[itemType]++].Activate(dropPosition);
            }
        }
        else
        {
            failedDrops++;
        }

        dropTries++;
    }

    public void ForceDrop(DropTypes type, Vector3 position)
    {
        int itemType = (int)type;

        // The key uses its single object. Other types use the pooled slots, with the same
        // rifle-to-Glock swap and per-type cap as Drop.
        switch (itemType)
        {
            case (int) DropTypes.DropKey:
                dropKey.Activate(position);
                break;
            default:
                if (!playerInformation.HaveWeapon(PlayerInformation.Weapon.Rifle) &&
                    itemType == (int)DropTypes.AmmoRifle)
                {
                    itemType = (int)DropTypes.AmmoGlock;
                }

                if (currentActive[itemType] >= MaxActive)
                {
                    break;
                }
                
                dropItems[itemType, currentActive[itemType]++].Activate(position);
                break;
        }
    }

	public void SpawnExtraBullet()
	{
		if (LevelSpawnController.PlayerInformationInstance.NoAmmo())
		{
			// Eight of ten rolls, or every roll when the player lacks the rifle, choose Glock
			// ammo. Each special item is placed only if it is not already showing.
			int rand = Random.Range(0,10);

			if (rand < 8 || !playerInformation.HaveWeapon(PlayerInformation.Weapon.Rifle))
			{
				if (!dropAmmoGlock.IsActive())
				{
					dropAmmoGlock.Activate(DropPosGlock.position);
				}
			}
			else
			{
				if (!dropAmmoRifle.IsActive())
				{
					dropAmmoRifle.Activate(DropPosRifle.position);
				}
			}
		}		
	}

    public void SpawnKey()
    {
        if (!dropKey.IsActive())
        {
            dropKey.Activate(DropPosKey.position);
        }
    }

    public void SpawnLargeHealth()
    {
        if (!largeHealthPack.IsActive())
        {
            largeHealthPack.Activate(DropPosLargeHealth.position);
        }
    }

    public void FixedUpdate()
    {
		spawnExtraTimer -= Time.fixedDeltaTime;
		if (spawnExtraTimer < 0)
		{
			spawnExtraTimer = 30.0f;
			SpawnExtraBullet();
        }
        
        // On a wave change the counters reset and the rate falls by dropRateWave, but not below
        // 30. Example: rate 50 with dropRateWave 15 gives 35, then 30, and stays at 30.
        if (globalSettings.CurrentWave != currentWave)
        {
            currentWave = globalSettings.CurrentWave;
			currentDropped = 0;
	        dropTries = 0;
            dropModifier = 0;
            dropRate -= dropRateWave;

            dropRate = Mathf.Max(dropRate, 30);
        }
    }
}
