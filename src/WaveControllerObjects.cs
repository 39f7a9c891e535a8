/*
 * Holds the plain data the wave system passes around: one enemy to spawn and the percentage,
 * position and item rules a wave is built from. It also runs the on-screen wave banner and kill
 * counter, whose banner fades in and out on fixed timers driven by Update.
 */
using UnityEngine;

public struct WaveEnemySpawnData
{
    public bool 		miniBoss;
    public int 			enemyType;
    public DropTypes 	itemType;
 
    /// <summary>
    /// An enemyType of -1 marks that no enemy is chosen.
    /// </summary>
    public void Reset()
    {
    	miniBoss	= false;
    	enemyType	= -1;
    	itemType	= DropTypes.None;
    }
};

public struct WaveRuleEnemyPercent
{
    public	short 	type;
    public	float	percent;
 
 	public WaveRuleEnemyPercent(short enemyType, float percent)
 	{
 		 type		= enemyType;
 		 this.percent	= percent;
 	}
 	
 	/// <summary>
 	/// Orders rules by ascending percent in the shape of a Comparison delegate; equal percents
 	/// compare as 0.
 	/// </summary>
 	public static int	Compare(WaveRuleEnemyPercent a, WaveRuleEnemyPercent b)
 	{
 		if (a.percent < b.percent)
 			return -1;
 		else if (a.percent > b.percent)
 			return 1;
 		
 		return 0;
 	}
};

public struct WaveRuleEnemyPosition
{
	public bool		miniBoss;
    public short	type;
    public int		position;
    public int 		round;
 
 	public WaveRuleEnemyPosition(bool miniBoss, short enemyType, int position, int round)
 	{
 		this.miniBoss		= miniBoss;
 		this.type 			= enemyType;
 		this.position 		= position;
 		this.round			= round;
 	}   
};

public struct WaveRuleItem
{
	public DropTypes 	type;
    public int		position;
    public int 		round;
 
 	public WaveRuleItem(DropTypes type, int position, int round)
 	{
 		this.type 			= type;
 		this.position 		= position;
 		this.round			= round;
 	}
};
 
public class WaveUIHandler
{
	private enum State
	{
		Idle,
		FadeIn,
		FadeOut
	};
	
	private SpriteText					waveText;
	private SpriteText					waveTotalKilled;

	private Color	startColor;
	private float	alpha;
	
	private float		fadeTimer	= 0.0f;
	
	private State	state		= State.Idle;	
	
	public void Init()
	{
		waveText		= LevelSpawnController.EZContentLoader.WaveText;
		waveTotalKilled	= LevelSpawnController.EZContentLoader.WaveTotalKilled;
	}
	
	public void Restart()
	{
		state = State.Idle;
		waveText.Hide(true);
		// Shows a maximum of 20 until the next SetKilledText call.
		waveTotalKilled.Text = "KILLS\n0/20";
	}
	
	public void SetKilledText(int kills, int maxKills)
	{
		waveTotalKilled.Text = "KILLS\n" + kills + "/" + maxKills;
	}
	
	public void SetText(string text)
	{
		state = State.FadeIn;
		waveText.Hide(false);
		
		alpha		= 0.0f;
		
		// Keeps the text's own colour and drives only its alpha during the fade.
		startColor  = waveText.color;
		startColor.a = alpha;
		
		waveText.SetColor(startColor);
		
		fadeTimer	= 0.0f;
		
		waveText.Text = text;
	}
	
	public void Update(float timeDelta)
	{
		switch(state)
		{
			case State.Idle:break;
			case State.FadeIn:
			
				fadeTimer	+= timeDelta;
				
				// At 2.5 seconds alpha is 1.25, giving a colour alpha of 1.0.
				alpha		= fadeTimer / 2.0f;
				
				startColor.a = alpha * 0.8f;
				
				waveText.SetColor(startColor);
				
				
				if(fadeTimer > 2.5f)
				{
					state		= State.FadeOut;
					// Sets fadeTimer back to exactly 2.5 so fade-out starts from colour alpha 1.0
					// whatever the overshoot.
					fadeTimer	-= fadeTimer - 2.5f;
				}
				break;
			
			case State.FadeOut:
			
				// Counts down from 2.5 to 0 over another 2.5 seconds, then hides the text.
				fadeTimer	-= timeDelta;
				
				alpha		= fadeTimer / 2.0f;
				
				startColor.a = alpha * 0.8f;
				
				waveText.SetColor(startColor);
				
				if(fadeTimer <= 0)
				{
					waveText.Hide(true);
					fadeTimer	= 0.0f;
					state		= State.Idle;
				}
				break;
		}
	}
};
