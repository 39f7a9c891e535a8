internal interface WaveBase
{
	// Restart the wave when the next index is selected
	void	Restart();
	
	void	Cheat();
	
	// Text to be displayed (for gui) ex: "Wave 1/3"
	string	GetText(int wave);
	
	int		GetMaxEnemies();
	
	/// <summary>
	/// The controller advances only when this returns true and no enemies remain queued.
	/// </summary>
	bool	Done();
	
	// All the startup stuff for a wave is fired here
	void	Start();
	
	void	End();
	
	// Internal workings
	bool 	GetNextEnemy(ref WaveEnemySpawnData data);
	
	/// <summary>
	/// True when the wave has no enemies left to hand out; GetNextEnemy returning false alone does
	/// not end the wave.
	/// </summary>
	bool	WaveEmpty();
	void 	AddRulePercentalEnemy(short enemyType, float percent);
	void	AddRuleEnemyAtPosition(short enemyType, int position);
	/// <summary>
	/// The round argument is the round the rule is tied to; wave 2 passes 0.
	/// </summary>
	void	AddRuleMiniBossAtPosition(short enemyType, int position, int round);
	void	AddRuleBindObjectToEnemy(int position, int round, DropTypes type);
	void 	GenerateSpawnList();
}
