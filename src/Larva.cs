/*
 * Drives one larva spat by the boss. Initialize builds a state machine that moves from spawn to
 * path-following to attack, plus a death state, and stores the larva's pool index. Spawn activates
 * the larva and hands the owning LarvaeController to the attack state. Death switches states,
 * marks the larva not alive and drops a pickup chosen by the ListObject index. The controller sets
 * that index to 1 for a health drop and to 0 otherwise.
 */
using UnityEngine;

public class Larva : MonoBehaviour {
	
	private FSMMachine fsm;
	/// <summary>
	/// Set true by Spawn and false by Death; LarvaeController reads it to find free larvae and to
	/// count the living ones.
	/// </summary>
	private bool alive = false;
	
	private EnemyStatus enemyStatus;
	private ListObject listObject;
	public LarvaeController controller; 
	
	private LarvaFollowPathState followPathState;
	private LarvaAttackState attackState;
	private AudioManager audioManager;

	public void Show(bool show)
	{
		// Only renderers on this object are toggled, not renderers on its children.
		Renderer[] rend = gameObject.GetComponents<Renderer>();
		foreach (Renderer r in rend)
		{
			r.enabled = show;
		}
	}

	public void Awake()
	{
		Show(false);
	}

	public void Initialize(int index)
	{	
		fsm = new FSMMachine();
		FSMEnemyKnowledge knowledge = new FSMEnemyKnowledge();
		knowledge.IsBossSpawn = true;
		knowledge.EnemySpeed = 0.4f;
		knowledge.EnemyDamage = 50;
		knowledge.HitSound = "LarvaHit";
		fsm.Setup(gameObject, knowledge);
		followPathState = new LarvaFollowPathState();
		attackState = new LarvaAttackState();

		fsm.AddState("Spawn", new LarvaSpawn());
		fsm.AddState("FollowPath", followPathState);
		fsm.AddState("Attack", attackState);
		fsm.AddState("Death", new DeathState());
		
		// Sets the fsm to transit from Spawn to FollowPath state
		fsm.AddTransition("Spawn", new AnimationNotPlayingTransition("Spawn", "FollowPath", null));
		
		// Sets the fsm to transit from FollowPath to Attack state
		fsm.AddTransition("FollowPath", new AttackOrMoveTransition("FollowPath", "Attack"));
		
		// Sets the fsm to transit from attack to FollowPath state
		fsm.AddTransition("Attack", new AttackToMoveTransition("Attack", "FollowPath"));

		enemyStatus = GetComponent<EnemyStatus>();
		enemyStatus.Initialize();

		listObject = GetComponent<ListObject>();
		listObject.Index = index;

		// Stops the larva from physically colliding with the player.
		Physics.IgnoreCollision(gameObject.collider, LevelSpawnController.PlayerInformationInstance.collider);
	
		audioManager = LevelSpawnController.AudioManagerInstance;
	}
	
	public bool Alive
	{
		get { return alive; }
	}
	
	public void Spawn()
	{
		gameObject.SetActiveRecursively(true);
		// The controller field is assigned after Initialize has run, so it is handed to the attack
		// state here on every spawn.
		attackState.larvaController = controller;
		fsm.ChangeState("Spawn");
		alive = true;
		enemyStatus.RestartEnemy();
	}
	
	public void Start()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Vector3 direction = player.transform.position - transform.position;
		direction.y = 0f;
	}

	public void WasHit()
	{
		fsm.SetHit();
	}

	public void Death()
	{
		fsm.ChangeState("Death");	
		alive = false;
		// Turning the collider into a trigger lets objects pass through the dead larva.
		collider.isTrigger = true;

		// Index 0 drops one of two ammo types. Random.Range(0,100) gives 0 to 99, so values 0 to
		// 29 (30%) pick AmmoGlock. Index 1 drops health, and any other index drops nothing.
		if (listObject.Index == 0)
		{
			int i = Random.Range(0,100);
			if (i < 30)
			{
				LevelSpawnController.DropManagerInstance.ForceDrop(DropTypes.AmmoGlock, transform.position);
			} 
			else
			{
				LevelSpawnController.DropManagerInstance.ForceDrop(DropTypes.AmmoRifle, transform.position);
			}
		}
		else if (listObject.Index == 1)
		{
			LevelSpawnController.DropManagerInstance.ForceDrop(DropTypes.Health, transform.position);
		}
		audioManager.PlayPackage("LarvaDeath", audio);
	}
	
	public void Update()
	{
		float dt = Time.deltaTime;
		fsm.Update(dt);
	}
}
