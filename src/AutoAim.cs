/*
 * Resolves shots by raycast and steers a crosshair toward the enemy last hit. A head or body hit
 * locks that enemy as the Aim target. Each fixed step, AutoFixedUpdate then drops the target on a
 * blocked line-of-sight check or after 3 seconds without a shot, and Aim.FixedUpdate moves the hit
 * box toward the target and eases the crosshair after it. Init creates the Aim, and SetCrosshair
 * must supply the hit box, weapon dummy and crosshair before any update or reset.
 */
using UnityEngine;

public class AutoAim
{
	private Aim myAim;
	private Ray ray;
	private RaycastHit rayCastHit;
	private int WeaponDmg;
	/// <summary>
	/// Layer mask passed to every raycast here.
	/// </summary>
	private int layerMaskHitZombie = 768;
	private int range = 400;

	//Checks every second if player can hit target
	private float calcVisible = 1;
	//Reset aim after x seconds
	private float resetAim = 3;

	public void Init(Camera myCamera, Camera targetCamera, Transform playerTransform){

		ray = new Ray(new Vector3(0,0,0), new Vector3(0,0,0));
		rayCastHit= new RaycastHit();			
		myAim = new Aim();
		myAim.Init(myCamera, targetCamera, playerTransform);
	}

	public Vector3 GetCrosshairPosition()
	{
		return myAim.GetCurrentAim();
	}

	public void SetCrosshair(UIButton button, Transform hitBox, Transform weaponDummy)
	{
		myAim.SetCrosshair(button, hitBox, weaponDummy);
	}

	public void SetWeaponDamage(int damage, int criticalChance)
	{
		myAim.SetDamage(damage, criticalChance);
	}

	public void Reset()
	{
		myAim.ResetAim();
	}

	public void Restart()
	{
		myAim.Restart();
	}

	private class Follower 
	{
		public GameObject Current;
	
		public void Set(GameObject currentFollower, int currentObjId) 
		{
			GameObjectID = currentObjId;
			Current = currentFollower;
		}

		public int GameObjectID { get; private set; }
	}

	public void HitSomething(Ray ray)
	{

		// Every shot restarts the 3-second window before the aim lock is released.
		resetAim = 3;

		bool isHit = Physics.Raycast(ray, out rayCastHit, range, layerMaskHitZombie);
			
		if(isHit)
		{
			HandleHit(rayCastHit);
		}
	}
	public void HitAll(Ray ray)
	{
		resetAim = 3;
		
		// Unlike HitSomething, every collider along the ray is handled, so one shot can hit
		// several enemies.
		RaycastHit[] readHits = Physics.RaycastAll(ray, range, layerMaskHitZombie);
		if(readHits == null)
		{
			return;
		}

		foreach(RaycastHit hit in readHits)
		{
			HandleHit(hit);
		}
	}

	private void HandleHit(RaycastHit hit)
	{
		// Tag "H" goes to head handling and "Enemy" to body handling.
		if(hit.collider.tag == "H")
		{
			myAim.HitHead(hit.collider.gameObject, hit.point);
		}
		else if(hit.collider.tag == "Enemy")
		{
			myAim.HitBody(hit.collider.gameObject, hit.point);
		}
		else if(hit.collider.transform.name == "moosehead_ny" && !LevelSpawnController.GlobalLevelInstance.MooseHeadUsed && LevelSpawnController.PlayerInformationInstance.currentWeapon == PlayerInformation.Weapon.Rifle)
		{
			// The flag is set before the drop, so the moose head gives rifle ammo only once, half
			// a unit below its position.
			LevelSpawnController.GlobalLevelInstance.MooseHeadUsed = true;
			Vector3 pos = hit.transform.position;
			pos.y -= 0.5f;
			LevelSpawnController.DropManagerInstance.ForceDrop(DropTypes.AmmoRifle, pos);
		}
		
	}

	public void AutoFixedUpdate(float timeDelta)
	{
		if(myAim.hasTarget)
		{
			
			calcVisible -= timeDelta;
			
			// Line of sight is tested once per second of fixed time, along the path StillValid
			// saved from player to target.
			if(calcVisible < 0)
			{
				calcVisible = 1;
				ray.origin = myAim.playerTransform.position;
				ray.direction = myAim.savedTargetPath;
				if(Physics.Raycast(ray, out rayCastHit, range, layerMaskHitZombie))
				{
					//Target hit level (wall)
					if(rayCastHit.collider.tag == "Level")
					{						
						myAim.ResetAim();
					}
				}					
			}
			
			resetAim -= timeDelta;
			
			// resetAim is not refilled here, so after a release it stays negative until the next
			// shot sets it back to 3.
			if(resetAim < 0)
			{
				myAim.ResetAim();
			}
		}
		
		myAim.FixedUpdate(timeDelta);
	
	}

	/// <summary>
	/// Holds the locked target and moves the world-space hitBox toward it. The crosshair is placed
	/// by projecting hitBox through targetCamera to screen space, then back into world space
	/// through myCamera.
	/// </summary>
	private class Aim
	{
		public Vector3 savedTargetPath;
		public Transform playerTransform;
		public UIButton Crosshair;
		public bool hasTarget;
		
		private Vector3 startPositionDummy;
		private Quaternion startRotationDummy;
		private int damage;
		private int criticalChance;
		
		
		private bool currentIsBody;
		private EnemyHitBody hitBody;
		private EnemyHitHead hitHead;
		private Vector3 currentAutoPosition;
		private Vector3 savedAim;
		private Vector3 toCrossHairPosition;
		private GameObject target;
		private Camera myCamera, targetCamera;
		private Transform hitBox;
		private Transform weaponDummy;
		private EnemyStatus enemyStatus;
		
		
		public void Init(Camera myCamera, Camera targetCamera, Transform playerTransform)
		{
			target = null;
			this.myCamera = myCamera;
			this.targetCamera = targetCamera;
			this.playerTransform = playerTransform;
			
			currentIsBody = true;
			hasTarget = false;
		}

		public void Restart()
		{
			target = null;
			currentIsBody = false;
			hasTarget = false;
			ResetAim();
			if(weaponDummy != null) {
				weaponDummy.transform.position = startPositionDummy;
				weaponDummy.transform.rotation = startRotationDummy;
			}
		}
		
		public void SetDamage(int damage, int criticalChance)
		{
			this.damage = damage;
			this.criticalChance = criticalChance;		
		}
		
		public void HitHead(GameObject currentTarget, Vector3 hitPoint)
		{
			hasTarget = true;
			target = currentTarget;
			hitHead = target.GetComponent<EnemyHitHead>();
			hitHead.EvaluateHit(damage, criticalChance, hitPoint);
			enemyStatus = hitHead.enemyStatus;
		
			currentIsBody = false;
		}
		
		public void HitBody(GameObject currentTarget, Vector3 hitPoint)
		{
			hasTarget = true;
			target = currentTarget;
			hitBody = target.GetComponent<EnemyHitBody>();
			hitBody.EvaluateHit(damage, criticalChance, hitPoint);
			enemyStatus = hitBody.enemyStatus;
		
			currentIsBody = true;
		}
	
		public void HitSomething(GameObject currentTarget, Vector3 hitPoint)
		{
			target = currentTarget;
			EvaluateTarget(hitPoint);
		}
		private void EvaluateTarget(Vector3 hitPoint)
		{
					
			hasTarget = true;
			if(target.GetComponent<EnemyHitBody>() != null)
			{
				hitBody = target.GetComponent<EnemyHitBody>();
				hitBody.EvaluateHit(damage, criticalChance, hitPoint);
				enemyStatus = hitBody.enemyStatus;
			
				currentIsBody = true;
			}
	
			else if(target.GetComponent<EnemyHitHead>() != null)
			{
				hitHead = target.GetComponent<EnemyHitHead>();
				hitHead.EvaluateHit(damage, criticalChance, hitPoint);
				enemyStatus = hitHead.enemyStatus;
		
				currentIsBody = false;
			}
		}
	
		public void AimTowardsTarget()
		{

			Vector3 newAim;
				
			if(currentIsBody) {
				// aim for chest, not feet
				newAim = hitBody.centerRigid.bounds.center + new Vector3(0,0.4f,0);
			}
			else {
				// aim for mouth
				newAim = hitHead.centerRigid.bounds.center;
			}
			
			// An inactive or dead target drops the lock before any aiming.
			if(!target.active || enemyStatus.IsDead()) {
				ResetAim();
				return;
			}
			
			if(StillValid(newAim))
			{
				currentAutoPosition = newAim;
				// Inside 0.2 units the hit box holds still. Outside it, the hit box moves a
				// fraction fixedDeltaTime*1.5 of the gap per step, about 3% at a 0.02 step.
				const float deadZone = 0.2f;
				if((currentAutoPosition - hitBox.position).magnitude > deadZone) {
					hitBox.position = Vector3.Lerp(hitBox.position, currentAutoPosition, Time.fixedDeltaTime*1.5f);
					Vector3 crosshairPosition = targetCamera.WorldToScreenPoint(hitBox.position);

					crosshairPosition = myCamera.ScreenToWorldPoint(crosshairPosition);
					toCrossHairPosition = crosshairPosition;
					
				}
			}
			else
			{
				ResetAim();
			}
			
		}
	
		/// <summary>
		/// Accepts an aim point only within 25 degrees of the player's forward. Valid points are
		/// stored in savedTargetPath for the line-of-sight ray.
		/// </summary>
		private bool StillValid(Vector3 aimPoint)
		{
			Vector3 forward = this.playerTransform.forward;
			Vector3 toAimPoint = (aimPoint - playerTransform.position);
			
			float angle = Vector3.Angle(forward, toAimPoint);
			
			if(angle > 25)
			{
				return false;
			}

			hasTarget = true;
			savedTargetPath = toAimPoint; 
			
			return true;
		}
	
		public void SetCrosshair(UIButton button, Transform hitBox, Transform weaponDummy)
		{
			Crosshair = button;
			this.weaponDummy = weaponDummy;
			this.hitBox = hitBox;
			startPositionDummy = weaponDummy.transform.position;
			startRotationDummy = weaponDummy.transform.rotation;

			// The hit box's rest spot is two units opposite the weapon dummy's forward axis.
			// ResetAim returns it there.
			hitBox.position = (weaponDummy.position - weaponDummy.forward*2);
			currentAutoPosition = hitBox.position;
			
			Vector3 crosshairPosition = targetCamera.WorldToScreenPoint(hitBox.position);
			
			crosshairPosition = myCamera.ScreenToWorldPoint(crosshairPosition);
			Crosshair.transform.position = crosshairPosition;
						
			// savedAim is the rest crosshair position that ResetAim restores.
			savedAim = crosshairPosition;
			toCrossHairPosition = crosshairPosition;
		}
		
		public void FixedUpdate(float timeDelta)
		{
			if(target != null)
			{
				if(enemyStatus.IsDead())
				{
					ResetAim();
					return;
				}
				
				AimTowardsTarget();
			}
			
			// The crosshair moves fixedDeltaTime of the way to its goal each step, so it trails
			// the hit box.
			Crosshair.transform.position = Vector3.Lerp(Crosshair.transform.position, toCrossHairPosition, Time.fixedDeltaTime*1f);
		
		}
		
		
		/// <summary>
		/// Clears the lock and sends both hit box and crosshair back to their rest positions. It
		/// needs SetCrosshair to have run.
		/// </summary>
		public void ResetAim()
		{
			target = null;
			toCrossHairPosition = savedAim;
			hitBox.position = (weaponDummy.position - weaponDummy.forward*2);
			currentAutoPosition = hitBox.position;
			hasTarget = false;
		}
		public Vector3 GetCurrentAim()
		{
			return hitBox.transform.position;
		}
	}
	
	
}
