/*
 * A boss spit projectile that can be pooled. ShootProjectile places it, gives its rigidbody a
 * velocity and starts the travel particles. A trigger hit on the player while the projectile is
 * armed deals 20 damage, plays the hit particles and raises CollisionEvent. The nested Controller
 * owns the pool: Add subscribes to each projectile's event, ActivateNext hands out projectiles
 * round-robin, and ProjectileCollision marks the hit projectile dead and hides its model. The
 * hitOnce flag arms a projectile on launch and disarms it on a hit or on Restart.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossSpitProjectile : MonoBehaviour {

	public const float speed = 11f;
	public GameObject TravelParticleSystem;
	public GameObject HitParticleSystem;
	public GameObject Model;
	/// <summary>
	/// Multiplier that the controller sets before each launch; ActivateNextTarget raises it for
	/// farther targets.
	/// </summary>
	public float SpeedScale = 1f;

	/// <summary>
	/// True while disarmed; OnTriggerEnter only deals damage when it is false.
	/// </summary>
	private bool hitOnce;
	private PlayerInformation player;
	private delegate void CollisionDelegate(GameObject gameObject);
	private event CollisionDelegate CollisionEvent;

	/// <summary>
	/// The horizontal launch direction, passed to TakeDamage as the direction of the hit.
	/// </summary>
	private Vector3 shootDirection;

	// Use this for initialization
	void Start () {
		player = LevelSpawnController.PlayerInformationInstance;
	}

	public void Restart()
	{
		hitOnce = true;
		TravelParticleSystem.particleEmitter.renderer.enabled = false;
		HitParticleSystem.particleEmitter.renderer.enabled = false;
		TravelParticleSystem.particleEmitter.emit = false;
		HitParticleSystem.particleEmitter.emit = false;
	}

	public void ShootProjectile(Vector3 startPosition, Vector3 shootDirection)
	{
		shootDirection.Normalize();
		gameObject.transform.position = startPosition;
		// Velocity is also multiplied by the rigidbody mass. Example: mass 1 and SpeedScale 1.5
		// give 11 × 1.5 = 16.5 units per second.
		Vector3 velocity = gameObject.rigidbody.mass * shootDirection * (speed * SpeedScale);
		gameObject.rigidbody.velocity = velocity;
		TravelParticleSystem.particleEmitter.renderer.enabled = true;
		TravelParticleSystem.particleEmitter.emit = true;

		// Removing the vertical part keeps the model's orientation and the damage direction
		// horizontal.
		shootDirection.y = 0f;
		shootDirection.Normalize();
		// Points the model's forward axis straight down, with its up axis along the horizontal
		// flight direction.
		transform.LookAt(transform.position + new Vector3(0f, -1f, 0f), shootDirection);

		this.shootDirection = shootDirection;

		// The projectile is armed only after its position and velocity are set.
		hitOnce = false;
	}

	void OnCollisionEnter(Collision collision)
	{
	}

	void Collide()
	{
		hitOnce = true;
		TravelParticleSystem.particleEmitter.emit = false;
		HitParticleSystem.particleEmitter.renderer.enabled = true;

		// Emit() releases a single burst; continuous emission is then left off so the hit effect
		// does not keep streaming.
		HitParticleSystem.particleEmitter.Emit();
		HitParticleSystem.particleEmitter.emit = false;

		if (CollisionEvent != null)
		{
			CollisionEvent(gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// A projectile damages the player at most once per launch.
		if (!hitOnce)
		{
			if (other.tag == "Player")
			{
				player.TakeDamage(20, shootDirection);
				Collide();
			}
		}
	}

	public class Controller
	{
		/// <summary>
		/// Index of the next projectile to launch; it wraps around the list.
		/// </summary>
		private int current = 0;
		private List<ProjectileContainer> list = new List<ProjectileContainer>();

		public Controller()
		{
		}

		public void Restart()
		{
			for (int i=0; i<list.Count; i++)
			{
				if (list[i].Projectile != null)
				{
					list[i].Restart();
					EnableModel(list[i].Projectile, false);
				}
			}

		}

		public void Add(GameObject projectile)
		{
			ProjectileContainer newContainer = new ProjectileContainer();
			newContainer.Projectile = projectile;
			newContainer.IsAlive = false;
			list.Add(newContainer);
			EnableModel(projectile, false);

			BossSpitProjectile spit = projectile.GetComponent<BossSpitProjectile>();
			// Every hit reaches the controller through this event, and ProjectileCollision finds
			// the matching container by reference.
			spit.CollisionEvent += new CollisionDelegate(ProjectileCollision);
		}

		void EnableModel(GameObject gameObject, bool enable)
		{
			gameObject.GetComponent<BossSpitProjectile>().Model.renderer.enabled = enable;
		}

		void ProjectileCollision(GameObject gameObject)
		{
			for (int i=0; i<list.Count; i++)
			{
				if (list[i].Projectile == gameObject)
				{
					list[i].IsAlive = false;
					// Starts a 2-second timer, which Update counts down while the projectile is
					// not alive.
					list[i].GurgleTimer = 2f;
					EnableModel(gameObject, false);
					break;
				}
			}
		}

		/// <summary>
		/// Turns a target point into a launch direction and a speed scale. Beyond 8 units the scale
		/// grows linearly and caps at 2 from 12 units on. The vertical component becomes
		/// (min(distance, 5.5)/10)². Example: a target 12 units away gives s = 4/8 + 1 = 1.5 and y
		/// = 0.55² = 0.3025 before normalizing.
		/// </summary>
		public void ActivateNextTarget(Vector3 start, Vector3 target)
		{
			float distance = (target - start).magnitude;
			Vector3 direction = (target - start).normalized;

			float s = 1f;
			if (distance > 8f)
			{
				s = Mathf.Min(4, distance - 8) / 8f + 1f;
			}

			distance = Mathf.Min(5.5f, distance)/10f;
			distance *= distance;
			direction.y = distance;
			direction.Normalize();

			ActivateNext(start, direction, s);
		}

		public void ActivateNext(Vector3 start, Vector3 shootDirection, float speedScale)
		{
			// With an empty pool, nothing is fired.
			if (list.Count == 0)
				return;

			ProjectileContainer container = list[current];
			GameObject spitProjectile = (container.Projectile);
			
			container.IsAlive = true;
			EnableModel(spitProjectile, true);
			BossSpitProjectile spitObject = spitProjectile.GetComponent<BossSpitProjectile>();
			spitObject.SpeedScale = speedScale;
			spitObject.ShootProjectile(start, shootDirection);
			// The next call takes the following projectile, even if that one is still in flight.
			current = (current + 1) % list.Count;
		}
		
		public void Update(float dt)
		{
			foreach (ProjectileContainer container in list)
			{
				if (container.IsAlive == false)
				{
					// The timer clamps at zero instead of going negative.
					container.GurgleTimer = Mathf.Max(0f, container.GurgleTimer - dt);
					if (container.GurgleTimer == 0f)
					{
					}
				}
			}
		} 
		
		public class ProjectileContainer
		{
			public GameObject Projectile;
			public bool IsAlive;
			public float GurgleTimer;
			
			public ProjectileContainer()
			{
			}

			public void Restart()
			{
				IsAlive = false;
				GurgleTimer = 2f;
				// The implicit bool of a UnityEngine.Object is false for null or destroyed
				// objects, so those are skipped.
				if (Projectile)
				{
					Projectile.GetComponent<BossSpitProjectile>().Restart();
				}
			}
		}
	}
}
