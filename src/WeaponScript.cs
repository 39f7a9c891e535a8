/*
 * Drives one weapon model's animations, sounds and effects. BringInWeapon activates it and plays
 * show; BringOutWeapon plays hide, and FixedUpdate deactivates the object once that animation
 * stops. After SetDeath, FixedUpdate no longer loops idle. FireMainGun spawns a bullet only when
 * the bullet manager allows it, and ReloadComplete and FireComplete report what WeaponContainer
 * checks before firing.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour
{	
	public AudioSource			reloadSound;
	public AudioSource			emptySound;
	public AudioSource			fireSound;
	public Animation 			GlockExtra;
    public ParticleEmitter 		fireEmitter;
    public PlayerInformation.Weapon 	type;
	public Transform			DummyTransform;
	
	public GameObject			MuzzleFlash;
 	
 	private Animation 			weaponAnimation;
	private BulletManager 		bulletManager;
	
	private float				waitForAnimComplete	= 0.0f;
	
	private bool				bringOut 			= false;
	private bool				death 				= false;

	private float				muzzleTime			= 0.0f;
	
	public float fireWaitTimer = 0;
	public bool	Penetration = false;
	
	public void Init()
	{
		bulletManager	= LevelSpawnController.BulletManagerInstance;
		
		// Must run before Restart or any animation call, since it fetches the Animation component.
		weaponAnimation	= gameObject.animation;
		
		Restart();
	}
	
	public void Restart()
	{
		bringOut	= false;
		death		= false;
		
		weaponAnimation.Stop();
		
		// Leaves the weapon inactive until BringInWeapon.
		gameObject.SetActiveRecursively(false);
	}
	
	public void FireMainGun()
	{
		if(LevelSpawnController.BulletManagerInstance.OkToSpawn() == true)
		{			 			
			if(MuzzleFlash != null)
			{
			    MuzzleFlash.SetActiveRecursively(true);
			    // The flash stays visible for 0.1 seconds; FixedUpdate hides it.
			    muzzleTime			= 0.1f;
			}
			
			fireEmitter.Emit();
			
			if(GlockExtra != null)
			{
				GlockExtra.gameObject.SetActiveRecursively(true);
				GlockExtra.Play();
			}
			
			bulletManager.SpawnBullet((int)type);
			// Hands this weapon's fireWaitTimer to the bullet manager's SpawnTimer after each
			// bullet.
			bulletManager.SpawnTimer	= fireWaitTimer;
 			
 			weaponAnimation.CrossFade("shoot", 0.1f);
 			fireSound.Play();
		}
	}
	
	public void BringInWeapon()
	{
		gameObject.SetActiveRecursively(true);
		
		if(MuzzleFlash != null)
		    MuzzleFlash.SetActiveRecursively(false);
		
		if(GlockExtra != null)
			GlockExtra.gameObject.SetActiveRecursively(false);
		
		weaponAnimation.Play("show", PlayMode.StopAll);
	}
	
	public void BringOutWeapon()
	{
		// Don't fade out if this weapon isn't currently activated.
		if(gameObject.active == false)
			return;
		
		if(GlockExtra != null)
			GlockExtra.gameObject.SetActiveRecursively(false);
		
		bringOut = true;
		
		// Cross-fades from a running animation, otherwise starts hide on its own.
		if(weaponAnimation.isPlaying)
			weaponAnimation.CrossFade("hide", 0.1f);
		else
			weaponAnimation.Play("hide", PlayMode.StopAll);
	}
	
	public void SetReload()
	{
		reloadSound.Play();
 		weaponAnimation.CrossFade("reload", 0.3f);
	}
	
	public void EmptyClip()
	{
		if(emptySound.isPlaying == false)
 		    emptySound.Play();
	}
	
	public void SetDeath()
	{
		death = true;
 
		if(weaponAnimation.isPlaying)
 			weaponAnimation.CrossFade("death", 0.1f);
		else
			weaponAnimation.Play("death", PlayMode.StopAll);
	}
	
	public bool ReloadComplete()
	{
		return weaponAnimation.IsPlaying("reload") == false;
	}
	
	public bool FireComplete()
	{
		return LevelSpawnController.BulletManagerInstance.OkToSpawn();
	}
	
 	void FixedUpdate()
	{
		if(MuzzleFlash != null && MuzzleFlash.active == true)
		{
			// Counts the flash down by fixed steps and hides it at or below zero.
			if((muzzleTime -= Time.fixedDeltaTime) <= 0)
    			MuzzleFlash.SetActiveRecursively(false);
		}
		
		// While dying or being put away, idle is not replayed; a put-away weapon is deactivated
		// once hide has stopped playing.
		if(death == true || bringOut == true)
		{
			if(bringOut == true)
			{
				if(weaponAnimation.isPlaying == false)
				{
					bringOut 						= false;

					if(GlockExtra != null)
						GlockExtra.gameObject.SetActiveRecursively(false);

					gameObject.SetActiveRecursively(false);
				}
			}
			
			return;
		}
		
	    // At any other time the weapon falls back to idle whenever nothing is playing.
	    if(weaponAnimation.isPlaying == false)
 			weaponAnimation.Play("idle", PlayMode.StopAll);
	}
}
