/// <summary>
/// Fires while the owner's Animation component plays the stored clip name; a null or empty name
/// falls back to whether any clip is playing at all.
/// </summary>
public class AnimationPlayingTransition : FSMTransition
{
    private string animation;

    public AnimationPlayingTransition(string fromState, string toState, string animation)
        : base(fromState, toState)
    {
        this.animation = animation;
    }

    public override bool Update(float timeDelta)
    {
        if(animation == string.Empty || animation == null)
            return gameObject.animation.isPlaying;

        return gameObject.animation.IsPlaying(animation);
    }
}
