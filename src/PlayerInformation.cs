/*
 * Tracks the player's health, score, key, claimed weapons and active weapon, and passes firing,
 * reloading, switching, pickups and damage on to per-weapon containers. Init builds the
 * containers, finds the cameras and UI helpers, records the starting transforms and then calls
 * Restart. Restart either copies values from SaveData or resets to defaults, activates the current
 * gun and snaps the player and cameras back to the start. Touch gestures, device buttons in Update
 * and trigger callbacks feed actions in. FixedUpdate counts down the switch cooldown, plays the
 * death camera, and advances messages, hit effects and auto-aim.
 */
using UnityEngine;

public class PlayerInformation : MonoBehaviour
{
	/// <summary>
	/// Seconds after a switch during which ChangeWeapon(int) is ignored; FixedUpdate counts it
	/// down.
	/// </summary>
	const float ChangeTime = 0.5f;

	public enum Weapon
	{
		Glock = 0,
		Rifle,
		Count,
	}

	/// <summary>
	/// Indexed by (int)Weapon; LoadWeaponry fills the Glock and Rifle slots, loops stop at
	/// Weapon.Count, and Restart skips null entries.
	/// </summary>
	public WeaponContainer[] container = new WeaponContainer[3];
	/// <summary>
	/// Holds the item last touched in OnTriggerEnter, so AddHealth can inactivate the small health
	/// pack the player is standing on.
	/// </summary>
	private ListObject listObject;

	//current state, used for save game
	SafeInt claimedWeapons = new SafeInt();
	/// <summary>
	/// Bit mask where bit n means weapon n is claimed: Glock only is 1, Glock plus Rifle is 3.
	/// </summary>
	public int ClaimedWeapons
	{
		get { return claimedWeapons.Value; }
		set { claimedWeapons.Value = value; }
	}
	public Weapon currentWeapon;
	/// <summary>
	/// Index of the weapon before the last switch, or -1 when there is none; ActivateGun and Fire
	/// both test for -1.
	/// </summary>
	public int previousWeapon = 0;

	private CameraRotation cameraRotation = new CameraRotation();
	SafeInt currentHealth = new SafeInt();
	public int CurrentHealth
	{
		get { return currentHealth.Value; }
		set { currentHealth.Value = value; }
	}
	SafeInt currentScore = new SafeInt();
	public int CurrentScore
	{
		get { return currentScore.Value; }
		set { currentScore.Value = value; }
	}
	SafeInt key = new SafeInt();
	public int Key
	{
		get { return key.Value; }
		set { key.Value = value; }
	}

	public AudioSource pickupSound;
	/// <summary>
	/// Set by RoomTrigger to the name of the trigger object the player last entered.
	/// </summary>
	public string InRoom = string.Empty;
	/// <summary>
	/// Limits the "YOU NEED A KEY" message to once per visit to a safe trigger; OnTriggerExit sets
	/// it back.
	/// </summary>
	bool displaySafeMessage = true;

	private EZGuiMessageHandler pickupHandler;
	private EZGuiMessageHandler hitHandler;
	private PlayerHitEffects hitEffects;
	
	private LevelGlobalSettings globalSettings;
	private DropManager dropManager;
	private AudioManager audioManager;
	private AudioSource playerAudioSource;

	public AutoAim autoAim;

	public Transform WeaponDummy;
	public Transform HitBox;
	public Camera mainCamera, crosshairCamera;
	public SpriteText ScoreText;
	
	//variables to display border
	public bool GunHasBeenSwitched = false;
	public bool HasReloaded = false;
	public bool CannotFire = false;
	public bool HasFired = false;
	public bool UpdateWeaponInfo = false;
	
	//talking 
	public bool PlayerSpoke = false;
	public string frase;

	bool canChangeWeapon = false; 
	/// <summary>
	/// Starts at 0, so the first FixedUpdate already enables switching.
	/// </summary>
	float changeWeaponTimer = 0f;
	
	/// <summary>
	/// Captured once in Init; SyncCameras restores them on every restart.
	/// </summary>
	Vector3 startPosition;
	Quaternion startRotation;
	Vector3 startPositionMainCam;
	Quaternion startRotationMainCam;
	Vector3 startPositionCrossCam;
	Quaternion startRotationCrossCam;

	ZombieCabinFPC fpc;
	AndroidInputManager androidInputManager;
	XperiaPlay xperiaPlay;
	bool playerIsDead = false;

	public static int GetWeaponFlag(Weapon type)
	{
		// Maps a weapon index to its bit: Glock (0) gives 1, Rifle (1) gives 2.
		return ((int)Mathf.Pow(2, (int)type));
	}

	public bool HaveWeapon(Weapon type)
	{
		return ((ClaimedWeapons & GetWeaponFlag(type)) != 0);
	}

	/// <summary>
	/// LoadWeaponry has to run before Restart, because Restart and GetDataFromSave index the
	/// containers it creates.
	/// </summary>
	public void Init()
	{
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		xperiaPlay = androidInputManager.XperiaPlayInstace;

		ClaimedWeapons = GetWeaponFlag(Weapon.Glock);
		LoadWeaponry();
		
		globalSettings = LevelSpawnController.GlobalLevelInstance;
		dropManager = LevelSpawnController.DropManagerInstance;

		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;
		crosshairCamera = GameObject.Find("CrosshairCamera").camera;

		pickupHandler = new EZGuiMessageHandler();
		// Pickup messages sit on the left (negative x) and hit messages on the right.
		pickupHandler.Init(3, new Vector3(-13.9f, -18f, -9.09f), false);
		
		hitHandler = new EZGuiMessageHandler();
		hitHandler.Init(3, new Vector3(13.9f, -18f, -9.09f), true);

		hitEffects = new PlayerHitEffects();
		hitEffects.Init();

		autoAim = new AutoAim();
		autoAim.Init(crosshairCamera, mainCamera, this.gameObject.transform);
		
		autoAim.SetCrosshair(LevelSpawnController.EZContentLoader.WeaponCrosshair[0], 	HitBox.transform, WeaponDummy);
		ScoreText = LevelSpawnController.EZContentLoader.ScoreText;
		
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
		GameObject audioObject = GameObject.FindGameObjectWithTag("Player");
		playerAudioSource = audioObject.audio;

		startPosition = this.gameObject.transform.position;
		startRotation = this.gameObject.transform.rotation;
		startPositionMainCam = mainCamera.transform.position;
		startRotationMainCam = mainCamera.transform.rotation;
		startPositionCrossCam = crosshairCamera.transform.position;
		startRotationCrossCam = crosshairCamera.transform.rotation;
		
		fpc = this.gameObject.GetComponentInChildren<ZombieCabinFPC>();

		Restart();
	}
	
	/// <summary>
	/// Starts from Glock only, so a loaded save can replace the mask; without a save every field
	/// and container falls back to its default.
	/// </summary>
	public void Restart()
	{
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		xperiaPlay = androidInputManager.XperiaPlayInstace;

		ClaimedWeapons = GetWeaponFlag(Weapon.Glock);
		if(SaveData.SaveOK())
		{
			GetDataFromSave();
		}
		else
		{
			Key = 0;
			CurrentScore = 0;
			currentWeapon = Weapon.Glock;
			ClaimedWeapons = GetWeaponFlag(Weapon.Glock);
			// With -1, ActivateGun does not deactivate any other gun.
			previousWeapon = -1;
			foreach(WeaponContainer weapon in container)
			{
				if(weapon != null)
					weapon.Restart();
			}
		}

		if(fpc != null)
			fpc.Reset();

		crosshairCamera.enabled = true;

		ActivateGun();
		
		globalSettings.PlayerIsDead = false;
		playerIsDead = false;
		GunHasBeenSwitched = true;
		CannotFire = false;
		HasFired = false;
		HasReloaded = false;
		UpdateWeaponInfo = false;
		
		PlayerSpoke = false;
		
		// Replaces any health read from the save, so every restart begins at 100.
		CurrentHealth = 100;

		SetWeaponDamage();
		UpdateScore();

		if(pickupHandler != null)
		{
			pickupHandler.Restart();
		}
		
		if(hitHandler != null)
		{
			hitHandler.Restart();
		}
		
		if(hitEffects != null)
		{
			hitEffects.Restart();
		}

		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		playerObject.active = true;
		// Runs once now, and the flag makes FixedUpdate run it again on the next physics step,
		// which also clears playerIsDead.
		SyncCameras();
		syncCameras = true;
	}

	private bool syncCameras = false;
	private void SyncCameras()
	{
		syncCameras = false;
		this.gameObject.transform.position = startPosition;
		this.gameObject.transform.rotation = startRotation;
		mainCamera.transform.position = startPositionMainCam;
		mainCamera.transform.rotation = startRotationMainCam;
		crosshairCamera.transform.position = startPositionCrossCam;
		crosshairCamera.transform.rotation = startRotationCrossCam;
		
		// A fresh CameraRotation drops any progress of the death camera.
		cameraRotation = new CameraRotation();
		autoAim.Restart();
	}
	
	public void StoreDataInSave()
	{
		SaveData.claimedWeapons = ClaimedWeapons;
		SaveData.playerHealth = CurrentHealth;
		SaveData.playerScore = CurrentScore;
		SaveData.playerKey = Key;
		SaveData.playerCurrentWeapon = (int)currentWeapon;
		SaveData.playerPreviousWeapon = previousWeapon;

		if(SaveData.playerTotalAmmos == null)
			SaveData.playerTotalAmmos = new int[(int)Weapon.Count];
		for(int i = 0; i < (int)Weapon.Count; ++i)
			SaveData.playerTotalAmmos[i] = container[i].Ammo.TotalAmmo();
	}

	private void GetDataFromSave()
	{
		if(!SaveData.SaveOK())
			return;

		ClaimedWeapons = SaveData.claimedWeapons;
		CurrentHealth = SaveData.playerHealth;
		CurrentScore = SaveData.playerScore;
		Key = SaveData.playerKey;
		currentWeapon = (Weapon)SaveData.playerCurrentWeapon;
		previousWeapon = SaveData.playerPreviousWeapon;

		for(int i = 0; i < (int)Weapon.Count; ++i)
		{
			int ammoSum = SaveData.playerTotalAmmos[i];
			// Fills the clip first: with ClipSize 8, a total of 20 gives clip 8 and reserve 12,
			// and a total of 5 gives clip 5 and reserve 0.
			int clip = System.Math.Min(ammoSum, container[i].Ammo.ClipSize);
			int ammo = ammoSum - clip;
			container[i].Ammo.CurrentAmmo = ammo;
			container[i].Ammo.CurrentClip = clip;
		}
	}

	private void LoadWeaponry()
	{
		//init ammo counters
		container[(int)Weapon.Glock] = new WeaponContainer();
		container[(int)Weapon.Glock].InitAmmo(17, 17, 17, 120, 25, "9MM X25");
		container[(int)Weapon.Rifle] = new WeaponContainer();
		container[(int)Weapon.Rifle].InitAmmo(8, 0, 8, 60, 12, "RIFLE X12");

		//init weapon containers
		GameObject[] weaponModels = GameObject.FindGameObjectsWithTag("Weapon");
		for(int i = 0; i < weaponModels.Length; ++i)
		{
			int type = 0;
			if(weaponModels[i].name == "Gun01")
			{
				type = (int)Weapon.Glock;
			}
			else
			{
				type = (int)Weapon.Rifle;
			}
			container[type].Init(weaponModels[i], this);
		}
	}

	private void ActivateGun()
	{
		container[(int)currentWeapon].Activate();
		if(previousWeapon != -1)
			container[previousWeapon].SetInactive();
	}

	public void SetWeaponDamage()
	{
		if(currentWeapon == Weapon.Glock)
		{
			autoAim.SetWeaponDamage(30, 5);
		}
		else if(currentWeapon == Weapon.Rifle)
		{
			autoAim.SetWeaponDamage(80, 20);
		}
	}
	
	/// <summary>
	/// Direction is +1 or -1. Steps through the other weapons in that direction, wrapping around,
	/// and switches to the first claimed one. C# % can return a negative value, which is why the
	/// index is corrected: from Glock (0) with -1, (0 - 1) % 2 is -1, plus 2 gives Rifle (1).
	/// </summary>
	public void ChangeWeapon(int direction)
	{
		if(canChangeWeapon == false)
			return;
		
		for(int i = 1; i < (int)Weapon.Count; ++i)
		{
			int weaponIndex = ((int)currentWeapon + (i * direction)) % (int)Weapon.Count;
			if(weaponIndex < 0)
				weaponIndex += (int)Weapon.Count;

			if(HaveWeapon((Weapon)weaponIndex)) 
			{
				ChangeWeapon((Weapon)weaponIndex);
				break;
			}
			
		}
	}
	
	/// <summary>
	/// Switches even when the weapon is not claimed and during the cooldown; it also restarts the
	/// cooldown.
	/// </summary>
	public void ChangeWeapon(Weapon type)
	{
		canChangeWeapon = false;
		changeWeaponTimer = ChangeTime;
		previousWeapon = (int)currentWeapon;
		currentWeapon = type;
		ActivateGun();
		SetWeaponDamage();
		GunHasBeenSwitched = true;
	}

	/// <summary>
	/// Records that a drag or tap already acted during this touch, so the RELEASE does not reload a
	/// second time.
	/// </summary>
	bool fingerActionPerformed = false;

	public void ButtonInput(ref POINTER_INFO ptr)
	{
		if(playerIsDead == true)
			return;

		if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			float direction = ptr.devicePos.x - ptr.origPos.x;
			// Only a drag of more than 10 units counts; the sign of the horizontal movement picks
			// the direction. A long drag can call this on every DRAG event, and the cooldown
			// limits the switches.
			bool longDrag = (Vector3.Distance(ptr.origPos, ptr.devicePos) > 10f);
			if(longDrag)
			{
				if(direction < 0.0f)
					direction = -1f;
				else
					direction = 1f;
					
				ChangeWeapon((int)direction);
				fingerActionPerformed = true;
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ReloadWeapon();
			fingerActionPerformed = true;
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			if(fingerActionPerformed == false)
				ReloadWeapon();
			
			fingerActionPerformed = false;
		}
	}

	/// <summary>
	/// Sorts the hit into one of four directions for the hit effects, then applies the damage. The
	/// reference forward is turned -12 degrees about Y and flattened. If the flat source direction
	/// (-direction) lies within 60 degrees of that axis (|dot| &gt;= 0.5), the result is back when
	/// in front and forward when behind. Otherwise the angle from forward to the source, measured
	/// in XZ and wrapped into 0 to 2π, gives left up to π and right beyond it. Example: forward
	/// (1,0,0) and source (0,0,1) give π/2, so left.
	/// </summary>
	public void TakeDamage(int amountToLose, Vector3 direction)
	{
		if(CurrentHealth <= 0)
			return;

		// Normalizing only non-zero vectors keeps a zero direction from being divided by zero.
		if(direction.sqrMagnitude != 0.0f)
			direction.Normalize();

		Vector3 forward = Quaternion.AngleAxis(-12f, Vector3.up) * transform.forward;
		forward.y = 0f;
		if(forward.sqrMagnitude != 0.0f)
			forward.Normalize();

		direction.y = 0.0f;
		float dot = Vector3.Dot(forward, -direction);
		if(Mathf.Abs(dot) >= 0.5f)
		{
			if(dot > 0.0f)
				forward = Vector3.back;
			else
				forward = Vector3.forward;
		}
		else
		{
			float region1 = Mathf.Atan2(forward.z, forward.x);
			float region2 = Mathf.Atan2(-direction.z, -direction.x);
			if(region1 < 0.0f)
				region1 += Mathf.PI * 2.0f;
			if(region2 < 0.0f)
				region2 += Mathf.PI * 2.0f;
			region2 -= region1;
			if(region2 < 0.0f)
				region2 += Mathf.PI * 2.0f;
			if(region2 <= System.Math.PI)
				forward = Vector3.left;
			else
				forward = Vector3.right;
		}

		hitEffects.Hit(forward);
		iPhoneUtils.Vibrate();

		CurrentHealth -= amountToLose;
		if(CurrentHealth <= 0)
		{
			// Locks out input, hides the crosshair and starts the death camera; FixedUpdate raises
			// game over when that camera reports it is done.
			playerIsDead = true;
			container[(int)currentWeapon].SetDeath();
			crosshairCamera.enabled = false;

			cameraRotation.SetEndPosition(this.gameObject.transform, new Vector3(0f, 1f, 0f));

			audioManager.PlayPackage("PlayerDeath", playerAudioSource);
		}
		else
		{
			audioManager.PlayPackage("PlayerPain", playerAudioSource);
		}
	}
	
	public void UpdateScore()
	{
		string score = CurrentScore.ToString();
		// 1234 becomes "00001234"; scores longer than 8 digits are left as they are.
		score = score.PadLeft(8, '0');
		ScoreText.Text = "SCORE: " + score;
	}
	
	/// <summary>
	/// With an empty current weapon, pulling the trigger only switches: first back to the previous
	/// weapon if it has ammo, else to the next claimed weapon with ammo. If no weapon has ammo,
	/// nothing happens.
	/// </summary>
	public void Fire()
	{
		int totalAmmo = container[(int)currentWeapon].Ammo.TotalAmmo();
		if(totalAmmo == 0)
		{
			int prevWeaponTotalAmmo = 0;
			if(previousWeapon != -1)
				prevWeaponTotalAmmo = container[previousWeapon].Ammo.TotalAmmo();

			if(prevWeaponTotalAmmo == 0)
			{
				for(int i = 1; i < (int)Weapon.Count; ++i)
				{
					int weaponIndex = ((int)currentWeapon + i) % (int)Weapon.Count;
					if(HaveWeapon((Weapon)weaponIndex) && (container[weaponIndex].Ammo.TotalAmmo() > 0)) 
					{
						ChangeWeapon((Weapon)weaponIndex);
						break;
					}
				}
			}
			else
			{
				ChangeWeapon((Weapon)previousWeapon);
			}
		}
		else
		{
			container[(int)currentWeapon].Fire();
		}
	}
	
	public void ReloadWeapon()
	{
		container[(int)currentWeapon].ReloadWeapon();
	}
	
	public void LoseAmmo(int type)
	{
		container[type].LoseAmmo();
	}
	
	public int GetCurrentHealth()
	{
		return CurrentHealth;
	}
	
	public int GetCurrentAmmo()
	{
		return container[(int)currentWeapon].Ammo.CurrentAmmo;
	}
	
	public int GetCurrentClip()
	{
		return container[(int)currentWeapon].Ammo.CurrentClip;
	}
	
	public bool NoAmmo()
	{
		// Returns true only when every claimed weapon has a total of zero.
		for(int i = 0; i < (int)Weapon.Count; ++i)
			if(HaveWeapon((Weapon)i))
				if(container[i].Ammo.TotalAmmo() > 0)
					return false;
		return true;
	}
	
	//speak now
	public void SpeakFrase(string frase)
	{
		PlayerSpoke = true;
		this.frase = frase;
	}
	
	//sets a hit message
	public void AddMessageHit(string text)
	{
		hitHandler.AddMessage(text);
	}
	
	public void AddMessage(string text)
	{
		pickupHandler.AddMessage(text);
	}
	
	//custom weapon pick up
	public void AddSpecial(int type)
	{
		// Types that are not handled here are ignored.
		if(type == (int)DropTypes.Health || type == (int)DropTypes.LargeHealth)
		{
			AddHealth (type);
		}
		else if(type == (int)DropTypes.DropGlockSpecial)
		{
			// When AddDrop returns false, the drop stays in the world.
			if(container[(int)Weapon.Glock].AddDrop())
			{
				PickupSpecial("9MM X20");
				dropManager.InactivateAmmoGlock();
			}
		}
		else if(type == (int)DropTypes.DropRifleSpecial)
		{
			if(container[(int)Weapon.Rifle].AddDrop())
			{
				PickupSpecial("RIFLE X12");
				dropManager.InactivateAmmoRifle();
			}
		}
		else if(type == (int)DropTypes.DropKey)
		{
			PickupSpecial("KEY PICKED UP");
			// OnTriggerStay uses the key up when the rifle is claimed from the safe.
			Key = 1;
			dropManager.InactivateKey();
		}
	}
	
	//add the health to the player
	private void AddHealth(int type)
	{
		// At full health, packs are left in place. A small pack adds 30 and caps the result: 85
		// becomes 100.
		if(CurrentHealth < 100)
		{
			if(type == (int)DropTypes.Health)
			{
				CurrentHealth += 30;
				CurrentHealth = Mathf.Min(CurrentHealth, 100);
				PickupSpecial("SMALL HEALTH PACK");
				dropManager.InactivateItem(listObject.Type, listObject.Index);
			}
			else
			{
				CurrentHealth = 100; //set to full health
				PickupSpecial("LARGE HEALTH PACK");
				dropManager.InactivateLargeHealth();
			}
		}
	}
	
	//add a special item
	private void PickupSpecial(string itemText)
	{
		// Does not restart the sound if it is already playing.
		if(pickupSound.isPlaying == false)
		{
			pickupSound.Play();
		}
		
		UpdateWeaponInfo = true;
		pickupHandler.AddMessage(itemText);
	}
	
	/// <summary>
	/// Item types 0 and 1 are used as weapon indices and add ammo to that container; higher types
	/// go to AddSpecial. A safe without key or rifle plays its sound and warns once per visit.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		//check if item
		if(other.tag == "Item")
		{
			//add the item and inactivate it
			listObject = other.gameObject.GetComponent<ListObject>();
			int type = listObject.Type;
			
			if(type <= 1)
			{
				if(container[type].AddDrop())
				{
					PickupSpecial(container[type].PickupText);
					dropManager.InactivateItem(listObject.Type, listObject.Index);
				}
			}
			else
				AddSpecial(type);
		}
		else if(other.tag == "Safe" && Key == 0 && !HaveWeapon(Weapon.Rifle))
		{
			LevelSpawnController.AudioControllerInstance.PlaySafeSound(false);
			
			Vector3 forwardXZ = new Vector3(this.transform.forward.x, 0.0f, this.transform.forward.z);
			// Vector3 converts to Vector2 by dropping z, so this tests -forward.x > 0.7: facing
			// within about 45 degrees of world -X.
			bool infront = Vector2.Dot(new Vector3(-1.0f, 0.0f, 0.0f), new Vector2(forwardXZ.x, forwardXZ.z)) > 0.7f;
			
			if(displaySafeMessage == true && infront == true)
			{
				pickupHandler.AddMessage("YOU NEED A KEY");
				displaySafeMessage = false;
			}
		}
	}
	
	/// <summary>
	/// Runs over several frames: the first call with a key starts opening the safe, and once it
	/// reports IsOpen the key is spent, the rifle bit is set and the player switches to it.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		if(other.tag == "Safe" && !HaveWeapon(Weapon.Rifle))
		{
			SafeOpenYourself safe = other.GetComponent<SafeOpenYourself>();
			
			Vector3 forwardXZ = new Vector3(this.transform.forward.x, 0.0f, this.transform.forward.z);
			bool infront = Vector2.Dot(new Vector3(-1.0f, 0.0f, 0.0f), new Vector2(forwardXZ.x, forwardXZ.z)) > 0.7f;
			
			if(infront && Key > 0)
			{
				if(safe.IsOpen) //give the rifle for free
				{
					Key = 0;
					ClaimedWeapons |= GetWeaponFlag(Weapon.Rifle);
					other.GetComponent<SafeOpenYourself>().Open();
					PickupSpecial("RIFLE CLAIMED");
					ChangeWeapon(Weapon.Rifle);
					safe.RemoveRifle();
				}
				else if(!safe.OpenSafe)
				{
					safe.Open();
				}
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		//set to display the note again if safe
		if(other.tag == "Safe")
		{
			displaySafeMessage = true;
		}
	}

	private void FixedUpdate()
	{
		if(canChangeWeapon == false)
		{
			// Inside FixedUpdate, Unity returns the fixed step for Time.deltaTime.
			changeWeaponTimer -= Time.deltaTime;
			if(changeWeaponTimer <= 0.0f)
			{
				canChangeWeapon = true;
			}
		}
		float deltaTime = Time.fixedDeltaTime;

		if(syncCameras == true)
		{
			playerIsDead = false;
			SyncCameras();
		}

		if(playerIsDead == true && cameraRotation.Update(this.gameObject.transform) == true)
		{
			//unsafe isn't it? what if the player dies before the game changes the level and pres back loads the previous saved game
			LevelSpawnController.GlobalLevelInstance.PlayerIsDead = true;
			LevelSpawnController.GlobalLevelInstance.ShowGameOver = true;
		}

		pickupHandler.UpdateMessages(deltaTime);
		hitHandler.UpdateMessages(deltaTime);
		hitEffects.Update();
		autoAim.AutoFixedUpdate(deltaTime);
	}

	private void Update()
	{
		// LShoulderDown switches to the next weapon and XUp reloads, but only when the manager
		// reports both flags.
		if (androidInputManager.IsXperiaPlay && androidInputManager.IsNavigationVisible)
		{
			if (xperiaPlay.LShoulderDown == true)
			{
				ChangeWeapon(1);
			}
			if (xperiaPlay.XUp == true)
			{
				ReloadWeapon();
			}
		}
	}
}
