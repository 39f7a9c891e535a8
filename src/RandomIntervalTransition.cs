using UnityEngine;

/// <summary>
/// After timeMin seconds, fires with a chance that grows until timeMax, where it always fires.
/// </summary>
public class RandomIntervalTransition : FSMTransition
{
	private float timeMin;
	private float timeMax;
	
	private float timeElapsed;
	
	public RandomIntervalTransition(string fromState, string toState, float timemin, float timemax) : base(fromState, toState)
	{
		timeMin = timemin;
		timeMax = timemax;
		
		// The timer starts at zero so the minimum wait counts from construction.
		Restart();
	}
	
	public override void Restart()
	{
		timeElapsed = 0;
	}
	
	/// <summary>
	/// Enables a random chance for a transition after a certain amount of time has passed
	/// </summary>
	/// <returns>
	/// True if the AI has earned a transition
	/// </returns>
	/// <param name='timeDelta'>
	/// Time delta.
	/// </param>
	public override bool Update(float timeDelta)
	{
		timeElapsed += timeDelta;
		
		// Time interval to support the transitions has passed
		if (timeElapsed >= timeMin)
		{
			// Figure out the delta between the timeMax and timeMin to evaluate
			// the probability of the transition occuring
			float delta = timeMax - timeMin;
			// Subtract the time min from the time elapsed to gear the probability towards the minimum indefinitely
			float deltaComp = timeElapsed - timeMin;
			// Example with min 2, max 4 and 3 seconds elapsed: deltaComp 1, percentage 0.5,
			// adjusted 0.25. The roll in [0, 0.5) passes about half the time. At 4 seconds
			// adjusted is 0 and the roll always passes.
			float percentage = deltaComp / delta;
			
			// Share magnitude adjusted against the material we subtracted
			float adjustedPercentage = (deltaComp - deltaComp * percentage) / delta;
			
			// Roll the dice to move states!
			if (Random.Range(0.0f, percentage) >= adjustedPercentage)
			{
				// The wait restarts after a successful roll, so each firing requires a fresh
				// minimum interval.
				timeElapsed = 0.0f;
				return true;
			}
		}
		
		return false;
	}
}
