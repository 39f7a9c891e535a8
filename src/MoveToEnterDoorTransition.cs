/*
 * Consumes the CompletedWalkIn flag: the first update that sees it set clears it and fires, so
 * each completion yields one transition.
 */
using UnityEngine;

public class MoveToEnterDoorTransition : FSMTransition
{
	public MoveToEnterDoorTransition(string fromState, string toState) : base(fromState,toState)
	{
	}

	public override void Startup ()
	{
	}
	
	public override bool Update(float timeDelta)
	{
		if (myEnemyKnowledge.CompletedWalkIn)
		{
			myEnemyKnowledge.CompletedWalkIn = false;
			return true;
		}
		return false;
	}
}
