/// <summary>
/// Evaluates the wrapped transition only on updates where the callback returns true; otherwise it
/// reports false without updating the wrapped transition, so that transition's state does not
/// advance.
/// </summary>
public class TransitionBlockade : FSMTransition
{
	FSMTransition transition;
	BlockDelegate blockCallback;
	public delegate bool BlockDelegate();
	
	public TransitionBlockade(string fromState, string toState, BlockDelegate block, FSMTransition transition) : base(fromState, toState)
	{
		this.blockCallback = block;
		this.transition = transition;
	}
	
	public override bool Update(float timeDelta)
	{
		if (blockCallback())
		{
			return transition.Update(timeDelta);
		}
		return false;
	}
}
