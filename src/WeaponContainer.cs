/*
 * Wraps one weapon's GameObject and WeaponScript together with its ammo state: rounds in the clip,
 * a reserve capped at MaxAmmo and a refill amount per drop. InitAmmo records starting values that
 * Restart restores, and Init must run before any call that reaches the script. Once the script
 * allows a shot, Fire casts a ray from the main camera toward the auto-aim crosshair. With an
 * empty clip it calls ReloadWeapon instead.
 */
using UnityEngine;

public class WeaponContainer
{
	
	public class AmmoInfo
	{
		public int AddEachDrop		= 0;
		public int MaxAmmo			= 0;
		public int ClipSize			= 0;
		
		/// <summary>
		/// Clip and reserve live in SafeInt and are read and written only through the properties
		/// below.
		/// </summary>
		private SafeInt currentClip	= new SafeInt();
		private SafeInt currentAmmo	= new SafeInt();
		
		public void SetStartValues(int clip, int current, int clipSize, int maxAmmo, int addEachDrop)
		{
			CurrentClip	= clip;
			CurrentAmmo	= current;
			
			ClipSize	= clipSize;
			MaxAmmo		= maxAmmo;
			AddEachDrop = addEachDrop;
		}
		
		public int CurrentClip
		{
			get	{ return currentClip.Value;	}
			set	{ currentClip.Value	= value;}
		}
		
		public int CurrentAmmo
		{
			get	{ return currentAmmo.Value;	}
			set	{ currentAmmo.Value = value;}
		}
		
		public int TotalAmmo()
		{
			return CurrentAmmo  +  CurrentClip;
		}
	}
	
	public WeaponScript activeGunScript;
	public AmmoInfo		Ammo	 			= new AmmoInfo();
	public PlayerInformation	playerInformation	= null;
	public GameObject	ThisObject			= null;
	public string		PickupText;
	
	private Ray				ray;
	
	/// <summary>
	/// Values from the last InitAmmo, reapplied by Restart; both 0 if InitAmmo never ran.
	/// </summary>
	private int startClip 	= 0;
	private int	startCurrent= 0;
	
	public void Init(GameObject go, PlayerInformation playerInfo)
	{
		activeGunScript = go.GetComponent<WeaponScript>();
		activeGunScript.Init();
		playerInformation = playerInfo;
		ThisObject = go;
	}
	
	public void Restart()
	{
		Ammo.CurrentClip	= startClip;
		Ammo.CurrentAmmo	= startCurrent;
		
		activeGunScript.Restart();
	}
	
	public void InitAmmo(int clip, int current, int clipSize, int maxAmmo, int addEachDrop, string pickupText)
	{
		startClip	= clip;
		startCurrent= current;
		
		Ammo.SetStartValues(clip, current, clipSize, maxAmmo, addEachDrop);
		PickupText	= pickupText;
	}
	
	public void Activate()
	{
		activeGunScript.BringInWeapon();
	}
	
	public void SetInactive()
	{
		activeGunScript.BringOutWeapon();
	}
	
	public void LoseAmmo()
	{
		// Clamped so the clip does not stay below zero.
		Ammo.CurrentClip--;
		
		if (Ammo.CurrentClip <= 0)
			Ammo.CurrentClip = 0;
	}
	
	public bool AddDrop()
	{
		// With a full reserve, a drop only refills the clip to ClipSize; the result is false when
		// clip and reserve are both already full.
		if (Ammo.CurrentAmmo >= Ammo.MaxAmmo)
		{
			if (Ammo.CurrentClip != Ammo.ClipSize)
			{
				Ammo.CurrentClip = Ammo.ClipSize;
				return true;
			}
			
			return false;
		}
		
		Ammo.CurrentAmmo += Ammo.AddEachDrop;
		// Clamped: a reserve of 55 with 10 per drop and a maximum of 60 ends at 60.
		if (Ammo.CurrentAmmo > Ammo.MaxAmmo)
			Ammo.CurrentAmmo = Ammo.MaxAmmo;

		return true;
	}
	
	public void Fire()
	{
		if (Ammo.CurrentClip > 0)
		{
			// A shot needs the reload animation finished and the bullet manager ready to spawn.
			if (activeGunScript.ReloadComplete() && activeGunScript.FireComplete())
			{
				playerInformation.HasFired = true;
				
				Vector3 crosspos 	= playerInformation.autoAim.GetCrosshairPosition();
				Vector3 shootdir	= crosspos - playerInformation.mainCamera.transform.position;
				
				ray.origin			= playerInformation.mainCamera.transform.position;
				ray.direction		= shootdir.normalized;
				
				activeGunScript.FireMainGun();
				
				// Penetrating weapons pass the ray to HitAll, others to HitSomething.
				if(activeGunScript.Penetration)
					playerInformation.autoAim.HitAll(ray);
				else
					playerInformation.autoAim.HitSomething(ray);
			}
		}
		else
		{			
			ReloadWeapon();
		}
	}
	
	public void ReloadWeapon()
	{
		// No reload happens while the reload animation is playing, and none with a full clip.
		if(activeGunScript.ReloadComplete() == false)
			return;
		
		int ammo 	= Ammo.CurrentAmmo;
		int clip 	= Ammo.ClipSize;
		
		if(clip == Ammo.CurrentClip)
			return;
		
		// A reserve equal to what the clip lacks takes the partial branch: 4 reserve for a clip of
		// 6 out of 10 gives a clip of 10 and a reserve of 0.
		if(ammo - (clip - Ammo.CurrentClip) > 0)
		{
			// Takes from the reserve only what the clip lacks.
			ammo -= clip - Ammo.CurrentClip;
			
			Ammo.CurrentAmmo = ammo;
			Ammo.CurrentClip = clip;
			
			playerInformation.HasReloaded 	= true;
			// Only this branch clears CannotFire.
			playerInformation.CannotFire 	= false;
			activeGunScript.SetReload();
		}
		else if (ammo > 0)
		{
			// Adds whatever remains in the reserve to the rounds already in the clip.
			Ammo.CurrentClip += ammo;
			Ammo.CurrentAmmo = 0;
			
			playerInformation.HasReloaded 	= true;
			activeGunScript.SetReload();
		}
		else
		{
			// With neither a full refill nor any reserve left, only the empty sound plays.
			activeGunScript.EmptyClip();
		}
	}
	
	public void SetDeath()
	{
		activeGunScript.SetDeath();
	}
};
