/// <summary>
/// Fires whenever the base sight check returns false, including while dead or not yet spawned.
/// </summary>
public class BossNotSeePlayerTransition : BossSeePlayerTransition
{
	public BossNotSeePlayerTransition(string fromState, string toState) : base(fromState, toState)
	{
		
	}
	public override bool Update (float timeDelta)
	{
		return !base.Update (timeDelta);
	}
}
