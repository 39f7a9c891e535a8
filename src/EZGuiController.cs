/*
 * Runs the in-game HUD. Awake hooks up the pause, reload and cheat buttons and builds one weapon
 * display for each of the two weapon slots. Each frame, Update polls one-shot flags on the player
 * information (weapon switched, reloaded, fired, spoke) and clears each flag after reading it, so
 * every event is handled once. Update also caches the ammo counts and sets textHasChanged.
 * FixedUpdate then writes the ammo text and moves the ammo icon beside it, so a change seen in
 * Update appears on the next fixed step.
 */
using UnityEngine;
 
public class EZGuiController : MonoBehaviour 
{
	PlayerInformation playerInformation = null;
	
	public EZJoystick[] joysticks;
	
	int previousHealth = 0;
	int previousWeapon = 0;
	
	int currentAmmo = 0;
	int currentClip = 0;
	
	bool textHasChanged = false;
	
	bool playerSpoke = false;
	
	float fraseTimer = 0.0f;
	
	EZGuiContentLoader contentLoader = null;
	
	/// <summary>
	/// Indexed by weapon number, and only slots 0 and 1 are filled, so the player's currentWeapon
	/// must be 0 or 1.
	/// </summary>
	SingleWeaponGui[] weaponGuis = new SingleWeaponGui[2];	// Weapons
	
	class SingleWeaponGui
	{
		private UIButton weaponIcon;
		private UIButton weaponCrosshair;
		public UIButton ammoIcon;
		
		public SingleWeaponGui()
		{
			
		}
		
		public void Set(UIButton icon, UIButton crosshair, UIButton bulletIcon)
		{
			weaponIcon = icon;
			weaponCrosshair = crosshair;
			ammoIcon = bulletIcon;
		}
		
		/// <summary>
		/// The ammo icon is hidden whatever status is. The weapon icon stops taking input while it
		/// is hidden.
		/// </summary>
		public void Hide(bool status)
		{
			weaponIcon.Hide(status);
			weaponCrosshair.Hide(status);
			ammoIcon.Hide(true);
			weaponIcon.controlIsEnabled = !status;
		}
	}
	
	
	void OnApplicationPause()
	{
		return;
	}
	
	void Awake()
	{
		 iPhoneSettings.screenCanDarken = false;
		
		GUI.enabled = false;
		
		textHasChanged = true;
		
		playerInformation = LevelSpawnController.PlayerInformationInstance;
		
		contentLoader = LevelSpawnController.EZContentLoader;
		
		// Each container is switched off and then on recursively, which leaves the container and
		// all its children active.
		contentLoader.TopContainer.gameObject.SetActiveRecursively(false);
		contentLoader.TopContainer.gameObject.SetActiveRecursively(true);
		contentLoader.BottomContainer.gameObject.SetActiveRecursively(false);
		contentLoader.BottomContainer.gameObject.SetActiveRecursively(true);

		
		// The health bar starts full. Update rescales it as health / 100.
		contentLoader.ProgressBar.Value = 1.0f;
		
		contentLoader.PauseButton.AddInputDelegate(PressedStartButton);
		
		playerSpoke = false;
		
		fraseTimer = 0.0f;
		
		contentLoader.PlayerFraseText.Hide(true);
		
		// Reload taps go straight to the player information's handler, not through this class.
		contentLoader.ReloadButton.AddInputDelegate(playerInformation.ButtonInput);
		
		UIButton cheatButton = GameObject.Find("CheatButton").GetComponent<UIButton>();
		
		cheatButton.AddInputDelegate(CheatClicked);
		
		// weaponGuis
		
		int currentWeapon = (int)playerInformation.currentWeapon;
		
		// previousWeapon starts as the other slot: current 0 gives 1, and current 1 gives 0.
		previousWeapon = (currentWeapon == 0) ? 1 : 0;
		
        weaponGuis[previousWeapon] = new SingleWeaponGui();
        // Both entries share crosshair 0. The previous entry is hidden first and the current one
        // shown after, so the shared crosshair ends up visible; reversing the two calls would
        // leave it hidden.
        weaponGuis[previousWeapon].Set(contentLoader.WeaponIcons[previousWeapon].transform.FindChild("Image").gameObject.GetComponent<UIButton>(),
					contentLoader.WeaponCrosshair[0], 
						contentLoader.WeaponAmmo[previousWeapon]);
		
		weaponGuis[previousWeapon].Hide(true);
		
		weaponGuis[currentWeapon] = new SingleWeaponGui();
        weaponGuis[currentWeapon].Set(contentLoader.WeaponIcons[currentWeapon].transform.FindChild("Image").gameObject.GetComponent<UIButton>(),
					contentLoader.WeaponCrosshair[0], 
						contentLoader.WeaponAmmo[currentWeapon]);
		
		weaponGuis[currentWeapon].Hide(false);
		
		// From here on, previousWeapon tracks the weapon on screen, so the next switch knows which
		// entry to hide.
		previousWeapon = currentWeapon;
		
		currentAmmo = playerInformation.GetCurrentAmmo();
		currentClip = playerInformation.GetCurrentClip();
	}
	
	void CheatClicked(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			
		}
	}
	
	void DebugButtonClicked(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			
		}
	}
	
	void Update()
	{
		int currentHealth = playerInformation.GetCurrentHealth();
		
		// previousHealth starts at 0, so the first frame with any health runs this branch. For
		// example, health 75 sets the bar to 0.75 and replays the panel transition.
		if (previousHealth != currentHealth)
		{
			contentLoader.ProgressBar.Value = (float)currentHealth / 100.0f;
			
			contentLoader.ProgressBarPanel.StartTransition (UIPanelManager.SHOW_MODE.BringInForward);
		}
		
		previousHealth = currentHealth;
		
		// A switch and a reload in the same frame take only this branch. It rereads both counts
		// anyway, and the reload flag stays set until a frame without a switch.
		if (playerInformation.GunHasBeenSwitched == true)
		{
			playerInformation.GunHasBeenSwitched = false;
			
			textHasChanged = true;
			
			int currentWeapon = (int)playerInformation.currentWeapon;
			
			weaponGuis[previousWeapon].Hide(true);
			// The same hide-then-show order as in Awake keeps the shared crosshair visible.
			weaponGuis[currentWeapon].Hide(false);
			
			currentAmmo = playerInformation.GetCurrentAmmo();
			currentClip = playerInformation.GetCurrentClip();
			
			previousWeapon = currentWeapon;
		}
		else if (playerInformation.HasReloaded == true)
		{
			textHasChanged = true;
			playerInformation.HasReloaded = false;
			
			currentAmmo = playerInformation.GetCurrentAmmo();
			currentClip = playerInformation.GetCurrentClip();
		}
		
		// Firing rereads only the clip count; the reserve count keeps the value last read.
		if (playerInformation.HasFired == true)
		{
			textHasChanged = true;
			playerInformation.HasFired = false;
			
			currentClip = playerInformation.GetCurrentClip();
		}
		
		// A new phrase restarts the two-second display, even if one is already showing.
		if (playerInformation.PlayerSpoke == true)
		{
			playerInformation.PlayerSpoke = false;
			
			playerSpoke = true;
			
			fraseTimer = 0.0f;
			contentLoader.PlayerFraseText.Text = playerInformation.frase;
			
			contentLoader.PlayerFraseText.Hide(false);
		}
		
		if (playerSpoke == true)
		{
			fraseTimer += Time.deltaTime;
			
			// The phrase stays up until two seconds of frame time have built up, then it is
			// hidden.
			if (fraseTimer >= 2.0f)
			{
				playerSpoke = false;
				
				fraseTimer = 0.0f;
				
				contentLoader.PlayerFraseText.Hide(true);
			}
		}
	}
	
	void FixedUpdate()
	{
		if (textHasChanged == true)
		{
			textHasChanged = false;
			
			// Shows the clip count, then the reserve count, for example "12/48".
			contentLoader.ReloadText.Text = currentClip.ToString()+"/"+currentAmmo.ToString();
			
			Vector3 v = weaponGuis[(int)playerInformation.currentWeapon].ammoIcon.transform.position;
            // Puts the icon 0.5 units left of the text's x minus its width. For example, text at x
            // = 10 with width 3 puts the icon at 6.5.
            v.x = contentLoader.ReloadText.transform.position.x - contentLoader.ReloadText.TotalWidth - 0.5f;
			
			weaponGuis[(int)playerInformation.currentWeapon].ammoIcon.transform.position = v;
		}
		
		// This check runs after the text update, so counts refreshed here are written on the next
		// fixed step.
		if (playerInformation.UpdateWeaponInfo == true)
		{
			playerInformation.UpdateWeaponInfo = false;
			textHasChanged = true;
			
			currentAmmo = playerInformation.GetCurrentAmmo();
			currentClip = playerInformation.GetCurrentClip();
		}
	}
	
	void PressedStartButton(ref POINTER_INFO ptr)
	{
		// A tap or a release both count. The pause is only requested through the level's flag, and
		// nothing happens while the player is dead, the game-over screen shows, or the pause menu
		// is already up.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			if (LevelSpawnController.GlobalLevelInstance.PlayerIsDead == true || LevelSpawnController.GlobalLevelInstance.ShowGameOver == true)
			{
				// Do not show pause menu if player is dead or game is over
				return;
			}
			
			if (!LevelSpawnController.GlobalLevelInstance.PauseIsVisible)
			{
				LevelSpawnController.GlobalLevelInstance.PauseGame = true;
			}
		}
	}
}
