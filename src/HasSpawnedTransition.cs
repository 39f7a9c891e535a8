/*
 * Fires on every update for as long as the enemy's HasSpawned flag is set.
 */
using UnityEngine;

public class HasSpawnedTransition : FSMTransition
{
	public HasSpawnedTransition(string fromState, string toState) : base(fromState,toState)
	{
	}

	public override bool Update(float timeDelta)
	{
		return myEnemyKnowledge.HasSpawned;
	}
}
