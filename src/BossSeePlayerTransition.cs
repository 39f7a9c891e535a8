/*
 * Casts a horizontal ray from a fixed height of 1.8 toward the player, on layer 8 within 25 units,
 * then stores the hit result in SawPlayer and returns it.
 */
using UnityEngine;

public class BossSeePlayerTransition : FSMTransition
{
	private Transform playerTransform;
	private BossViewArea[] areas;
	private int layerMask = 1 << 8;
	
	public BossSeePlayerTransition(string fromState, string toState) : base(fromState,toState)
	{
		
	}
	
	public override void Startup ()
	{
		// Startup must run before Update, which reads this cached transform.
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	public override bool Update (float timeDelta)
	{
		if (myEnemyKnowledge.IsDead ||!myEnemyKnowledge.HasSpawned)
		{
			// SawPlayer keeps its last value on this path.
			return false;
		}
		Vector3 pPos = playerTransform.position;
		Vector3 mPos = gameObject.transform.position;
		mPos.y = 1.8f;
		Vector3 vecToPlayerWorld = pPos - mPos;
		vecToPlayerWorld.y = 0.0f;
		bool saw = false;
		if (vecToPlayerWorld.magnitude > 0.0f)
		{
			saw = LevelSpawnController.NavigationInstance.Collision(mPos, vecToPlayerWorld.normalized, 25.0f, layerMask);
		}
		myEnemyKnowledge.SawPlayer = saw;
		return saw;
	}
}
