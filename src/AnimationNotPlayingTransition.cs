/// <summary>
/// Negates the base check, so it fires while the named animation, or with no name any animation,
/// isn't playing.
/// </summary>
public class AnimationNotPlayingTransition : AnimationPlayingTransition
{
    public AnimationNotPlayingTransition(string fromState, string toState, string animation) 
        : base(fromState, toState, animation)
    {
    }

    public override bool Update(float timeDelta)
    {
        return !base.Update(timeDelta);
    }
}
