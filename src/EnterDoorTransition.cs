/*
 * Fires only while EnterDoor is false, then sets it and IsInside, so it keeps returning false
 * until that flag is cleared.
 */
using UnityEngine;

public class EnterDoorTransition : FSMTransition
{
	public EnterDoorTransition(string fromState, string toState) : base(fromState,toState)
	{
	}

	public override void Startup ()
	{
	}

	public override bool Update(float timeDelta)
	{
		if (!myEnemyKnowledge.EnterDoor)
		{
			myEnemyKnowledge.EnterDoor = true;
			myEnemyKnowledge.IsInside = true;
			return true;
		}
		return false;
	}
}
