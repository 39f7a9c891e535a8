/*
 * Fires once the SpewedAll flag is set and the named animation has stopped, then clears the flag
 * so each set fires once.
 */
using UnityEngine;

public class BossHasSpewedAll : FSMTransition
{
	public BossHasSpewedAll(string fromState, string toState) : base(fromState,toState)
	{
	}
	
	public override bool Update (float dt)
	{
		if (myEnemyKnowledge.SpewedAll && !gameObject.animation.IsPlaying("larvspy"))
		{
			myEnemyKnowledge.SpewedAll = false;
			return true;
		}
		return false;
	}
}
