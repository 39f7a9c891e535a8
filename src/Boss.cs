/*
 * Drives the boss enemy. Init builds a state machine with spawn, idle, spit, spew and death
 * states, a pool for spit projectiles, a larva pool and the spawner for extra enemies. The states
 * call back into Spit, SpitTarget, Spew and SpewDone. Update ticks the machine and the projectile
 * pool only while the boss is not dead, and ticks the larvae every frame. Init must run before
 * Restart, Spawn or Update, because those methods use the objects it creates. Alive stays true
 * until the boss and every spawned larva are dead.
 */
using UnityEngine;

public class Boss : BossBase {

	/// <summary>
	/// Pool of spit projectiles; Init adds one instance, so every spit relaunches that same object.
	/// </summary>
	private BossSpitProjectile.Controller projectileController = new BossSpitProjectile.Controller();
	public GameObject ProjectileSystem;

	public GameObject Larva;
	LarvaeController larvaeController;

	private FSMMachine fsm;
	private EnemyStatus enemyStatus;
	private AudioManager audioManager;
	private FSMEnemyKnowledge knowledge;
	
	AddSpawnController addSpawnController;
	PlayerInformation player;

	/// <summary>
	/// Counts consecutive hits taken while knowledge.SawPlayer is false; a hit while it is true
	/// resets the count to zero.
	/// </summary>
	int invisibleHitCount;
	/// <summary>
	/// When the count reaches this cap, two extra enemies spawn and a new cap is rolled.
	/// </summary>
	int invisibleHitCap;

	private Vector3 startPos;

	public override void Awake()
	{
		base.Awake();
		// Stored so Spawn can put the boss back where the scene placed it.
		startPos = transform.position;
		animation.Play("idle");
	}

	public override void Init () 
	{
		addSpawnController = FindObjectOfType(typeof(AddSpawnController)) as AddSpawnController;
		addSpawnController.Initialize();

		player = LevelSpawnController.PlayerInformationInstance;

		fsm = new FSMMachine();
		knowledge = new FSMEnemyKnowledge();
		larvaeController = new LarvaeController(Larva);
		knowledge.HitSound = "BossHit";
		knowledge.IsBoss = true;
		animation["idle"].layer = 0;
		animation["idle"].wrapMode = WrapMode.Loop;
		fsm.Setup(gameObject, knowledge);

		fsm.AddState("Spawn", new BossSpawnState());
		fsm.AddState("Idle", new BossIdleState());
		fsm.AddState("SpitAttack", new BossSpitAttackState());
		fsm.AddState("SpewAttack", new BossSpewLarvaState());
		fsm.AddState("Death", new DeathState());
			
		// Since there are two transitions to spew, having a random lower bound will block the transition
		TransitionBlockade fromIdle = new TransitionBlockade("Idle", "SpewAttack", new TransitionBlockade.BlockDelegate(CanSpewlarva), new RandomIntervalTransition("Idle", "SpewAttack", 5, 8f) );
		// Two blockades are built, one for each source state; each pairs the CanSpewlarva check
		// with a random-interval transition given 5 and 8.
		TransitionBlockade fromSpit = new TransitionBlockade("SpitAttack", "SpewAttack", new TransitionBlockade.BlockDelegate(CanSpewlarva), new RandomIntervalTransition("SpitAttack", "SpewAttack", 5f, 8f) );

		fsm.AddTransition("Spawn", new HasSpawnedTransition("Spawn", "Idle") );
		// Idle state
		fsm.AddTransition("Idle", new BossSeePlayerTransition("Idle", "SpitAttack") );
		fsm.AddTransition("Idle", fromIdle );
		// Spit Attack
		fsm.AddTransition("SpitAttack", new BossNotSeePlayerTransition("SpitAttack", "Idle") );
		fsm.AddTransition("SpitAttack", fromSpit);
		// Spew attack
		fsm.AddTransition("SpewAttack", new BossHasSpewedAll("SpewAttack", "Idle") );
		
		// With a single pooled projectile, ActivateNext always wraps back to index 0.
		projectileController.Add(Instantiate(ProjectileSystem) as GameObject);

		enemyStatus = GetComponent<EnemyStatus>();
		enemyStatus.Initialize();

		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
	}

	public override void Restart()
	{
		// Dirty fix.
		if (gameObject.rigidbody != null)
		{
			gameObject.rigidbody.Sleep();
		}
		knowledge.HasSpawned = false;
		// Update skips the state machine while IsDead is set, so the boss stays inert until
		// something clears the flag after Spawn.
		knowledge.IsDead = true;

		invisibleHitCount = 0;
		// Integer Random.Range excludes its upper bound, so the cap is 4 or 5.
		invisibleHitCap = Random.Range(4, 6);

		enemyStatus.RestartEnemy();

		fsm.Restart();
		addSpawnController.Restart();
		larvaeController.Restart();
		projectileController.Restart();
		gameObject.SetActiveRecursively(false);
	}

	public void Spit(Vector3 direction)
	{
		Vector3 startPoint = gameObject.transform.position;
		// Projectiles start at a fixed height of 1.1, whatever the boss's own height.
		startPoint.y = 1.1f;
		projectileController.ActivateNext(startPoint, direction, 1f);
	}

	public void SpitTarget(Vector3 target)
	{
		Vector3 startPoint = gameObject.transform.position;
		startPoint.y = 1.1f;
		projectileController.ActivateNextTarget(startPoint, target);
	}

	public void SpewDone(float time)
	{
		larvaeController.SetTimer(time);
	}

	public bool CanSpewlarva()
	{
		return larvaeController.CanSpewLarva();
	}

	/// <summary>
	/// Returns false when every pooled larva is already alive, so the calling state can tell
	/// whether a larva was released.
	/// </summary>
	public bool Spew(Vector3 direction, bool dropHealth)
	{
		Vector3 startPoint = gameObject.transform.position;
		return larvaeController.SpawnLarva(startPoint, direction, dropHealth);
	}

	override public void Spawn()
	{
		gameObject.SetActiveRecursively(true);
		transform.position = startPos;
		animation.Play("idle");
		enemyStatus.RestartEnemy();
		fsm.ChangeState("Spawn");
	}

	override public bool Alive()
	{
		// Boss is dead and all larvae is dead then we're done here.
		return (!knowledge.IsDead || !larvaeController.AllLarvaDead()) ;
	}

	public void WasHit()
	{
		if (knowledge.SawPlayer)
		{
			invisibleHitCount = 0;
		}
		else
		{
			invisibleHitCount++;
		}

		// Example: with a cap of 5, five hits in a row without sight of the player spawn two adds,
		// reset the count to 0 and roll a new cap.
		if (invisibleHitCount >= invisibleHitCap)
		{
			// Random.Range(0,2) gives 0 or 1 as the first argument for each of the two adds,
			// placed using the player's current room.
			addSpawnController.SpawnEnemy(Random.Range(0,2), player.InRoom);
			addSpawnController.SpawnEnemy(Random.Range(0,2), player.InRoom);
			invisibleHitCount = 0;
			invisibleHitCap = Random.Range(4, 6);
		}

		fsm.SetHit();
	}

	public void Death()
	{
		fsm.ChangeState("Death");
		audioManager.PlayPackage("BossDeath", audio);

		LevelSpawnController.PlayerInformationInstance.SpeakFrase("GOT THAT BASTARD!");
	}

	public override void Update ()
	{
		float dt = Time.deltaTime;

		// While dead, the boss is deactivated only after every larva has also died; larvae update
		// in all cases so their living count stays current.
		if (!knowledge.IsDead)
		{
			fsm.Update(dt);
			projectileController.Update(dt);
		} 
		else if (!Alive())
		{
			gameObject.SetActiveRecursively(false);
		}
		larvaeController.Update(dt);

	}
}
