/*
 * Runs the enemy waves of a level from FixedUpdate. Once Init has succeeded and neither the story
 * nor the loading screen is shown, it starts the wave picked by the level's global wave counter.
 * It then pulls enemies from the current Wave on a randomized timer and activates them through the
 * enemy manager. An enemy that cannot be activated goes into a ring-buffer queue, which is drained
 * first on each step. When the wave reports it is empty, NextWave advances once the wave is done
 * and the queue is empty: it drops large health, resets the kill display and saves progress.
 */
using UnityEngine;

public class WaveController : MonoBehaviour
{
	private bool _initialized = false;
	
	private bool _alive = false;
	private	bool _goToNextWave = false;
	
	/// <summary>
	/// Built by GenerateWaves with ten entries, the last being the boss wave; _currentWave indexes
	/// it and wraps to 0 after the boss.
	/// </summary>
	private Wave [] _waves;
	private int _currentWave = 0;
	
	/// <summary>
	/// Ring buffer of 20 enemies waiting to be activated: _queueStart is the head, _queuedEnemies
	/// the count, and new entries go at (_queueStart + _queuedEnemies) modulo its length.
	/// </summary>
	private WaveEnemySpawnData[] _enemyQueue;
	private int	_queueStart = 0;
	private int _queuedEnemies = 0;
	
	/// <summary>
	/// Most enemies active at once; both direct spawning and queue draining stop at this count.
	/// </summary>
	private int _enemyCap = 6;
	private int	_kills = 0;
	
	private float _spawnTimer = 0.0f;
	
	private WaveEnemySpawnData _enemyData = new WaveEnemySpawnData();
	
	
	private bool _shouldDropLargeHealth = true;
	
	private WaveUIHandler	uiHandler = new WaveUIHandler();
	
	/// <summary>
	/// Extra kills added to the shown maximum by AddOneToMaxText; cleared at every new wave.
	/// </summary>
	private int	_maxChange = 0;
	
	/////
	private EnemyManager		_enemyManager   = null;
	private PlayerInformation	_playerInformation   = null;
	private DropManager			_dropManager  = null;
	private LevelGlobalSettings _levelGlobalSettings = null;
	public  GameObject			boss;
	
	public float spawnMin = 3.5f;
	public float spawnMax = 4.5f;
	
	public void Awake()
	{
	}
	
	public bool Init()
	{
		if(!_initialized)
		{
			_enemyManager 		= LevelSpawnController.EnemyManagerInstance;
			// Marks ready only when the enemy manager exists; the waves are generated only then.
			_initialized		= _enemyManager != null;
			
			_playerInformation 	= LevelSpawnController.PlayerInformationInstance;
			_dropManager		= LevelSpawnController.DropManagerInstance;
			
			uiHandler.Init();
			
			_levelGlobalSettings = LevelSpawnController.GlobalLevelInstance;
			
			_initialized		= _initialized && GenerateWaves();
		}
		
		// Runs even when initialization failed; Reset returns at once if no waves were built.
		Reset();
		
		return _initialized;
	}
	
	public void Reset()
	{
		if (_waves == null)
			return;
		
		// The global counter keeps counting past the last wave, so it is wrapped: a counter of 12
		// with 10 waves starts at index 2.
		_currentWave	= _levelGlobalSettings.CurrentWave % _waves.Length;
		_kills			= 0;
		
		_alive 			= false;
		_goToNextWave	= false;
		_spawnTimer		= 0.0f;
		
		_queueStart		= 0;
		_queuedEnemies	= 0;
		
		_shouldDropLargeHealth	= true;
		
		_maxChange	= 0;
		
		foreach (Wave wave in _waves)
			wave.Restart();
		
		uiHandler.Restart();
	}
	
	public void Restart()
	{
		Reset();
	}	
	
	public void Start()
	{
	}
	
	public void StartWaves()
	{
		if(_initialized == false)
			return;
		
		Reset();

		_alive = true;
		
		Wave	wave = _waves[_currentWave];
		wave.Start();
		
		// GetText receives a one-based wave number.
		uiHandler.SetText(wave.GetText(_levelGlobalSettings.CurrentWave + 1));						
		uiHandler.SetKilledText(_kills, wave.GetMaxEnemies());							
	}
	
	public void Cheat()
	{
	}
	
	public void AddOneToMaxText()
	{
		// Pre-increments, so each call raises the shown maximum by one more than before.
		uiHandler.SetKilledText(_kills, _waves[_currentWave].GetMaxEnemies() + ++_maxChange);
	}
	
	public void NextWave()
	{
		Wave	wave = _waves[_currentWave];
		
		// When this returns early, _goToNextWave stays set, so FixedUpdate drains the queue and
		// retries on the next step.
		if(wave.Done() == false || _queuedEnemies > 0)
			return;
		
		wave.End();
		
		if (_shouldDropLargeHealth)
		{
			_dropManager.SpawnLargeHealth();
		}
		
		_kills		= 0;
		
		_maxChange = 0;
		
		_levelGlobalSettings.MooseHeadUsed = false;
		
		// Wrapping to 0 after the boss wave starts a new round below and restarts the drop
		// manager's waves.
		_currentWave = (_currentWave + 1) % _waves.Length;

		wave = _waves[_currentWave];
		wave.Start();
		
		uiHandler.SetKilledText(_kills, wave.GetMaxEnemies());
		// The counter is incremented first and shown one-based: a counter of 3 becomes 4 and
		// displays wave 5.
		uiHandler.SetText(wave.GetText(++_levelGlobalSettings.CurrentWave + 1));
	
		if (_currentWave == 0)
		{
			_levelGlobalSettings.CurrentRound++;
			_dropManager.RestartWaves();
		}
		
					
		// Saves only past the first wave and only when the counter differs from the saved wave.
		if((_levelGlobalSettings.CurrentWave > 0) && (SaveData.levelCurrentWave != _levelGlobalSettings.CurrentWave))
		{
			_playerInformation.StoreDataInSave();
			_levelGlobalSettings.StoreDataInSave();
			SaveData.Save();
		}
		
		_goToNextWave = false;
	}
	
	public bool GenerateWaves()
	{
		const int kMaxWaves			= 10;
		const int kMaxEnemiesInWave	= 20;
		
		_enemyQueue	= new WaveEnemySpawnData[kMaxEnemiesInWave];
		_waves		= new Wave[kMaxWaves];
		
		// Creates nine regular waves; index 9 is filled below with a BossWave.
		for (int iii = 0; iii < kMaxWaves - 1; iii++)
			_waves[iii] = new Wave(kMaxEnemiesInWave);
		
		// Wave 0 - Tutorial
		_waves[0].AddRulePercentalEnemy(0, 45);
		_waves[0].AddRulePercentalEnemy(1, 45);
		_waves[0].AddRulePercentalEnemy(2, 10);
		
		// Wave 1
		_waves[1].AddRulePercentalEnemy(0, 40);
		_waves[1].AddRulePercentalEnemy(1, 40);
		_waves[1].AddRulePercentalEnemy(2, 20);
		
		// Wave 2 - Key + Mini Boss
		_waves[2].AddRulePercentalEnemy(0, 35);
		_waves[2].AddRulePercentalEnemy(1, 35);
		_waves[2].AddRulePercentalEnemy(2, 30);
		// Puts a type 4 mini boss at position 19 in round 0 and binds the key drop to that same
		// position.
		_waves[2].AddRuleMiniBossAtPosition(4, 19, 0);
		_waves[2].AddRuleBindObjectToEnemy(19, 0, DropTypes.DropKey);
		
		// Wave 3
		_waves[3].AddRulePercentalEnemy(0, 25);
		_waves[3].AddRulePercentalEnemy(1, 25);
		_waves[3].AddRulePercentalEnemy(2, 40);
		_waves[3].AddRulePercentalEnemy(3, 10);

		// Wave 4
		_waves[4].AddRulePercentalEnemy(0, 20);
		_waves[4].AddRulePercentalEnemy(1, 20);
		_waves[4].AddRulePercentalEnemy(2, 40);
		_waves[4].AddRulePercentalEnemy(3, 20);
		
		// Wave 5
		_waves[5].AddRulePercentalEnemy(0, 15);
		_waves[5].AddRulePercentalEnemy(1, 15);
		_waves[5].AddRulePercentalEnemy(2, 40);
		_waves[5].AddRulePercentalEnemy(3, 30);
		
		// Wave 6
		_waves[6].AddRulePercentalEnemy(0, 15);
		_waves[6].AddRulePercentalEnemy(1, 15);
		_waves[6].AddRulePercentalEnemy(2, 30);
		_waves[6].AddRulePercentalEnemy(3, 30);
		_waves[6].AddRulePercentalEnemy(4, 10);

		// Wave 7
		_waves[7].AddRulePercentalEnemy(0, 15);
		_waves[7].AddRulePercentalEnemy(1, 15);
		_waves[7].AddRulePercentalEnemy(2, 20);
		_waves[7].AddRulePercentalEnemy(3, 30);
		_waves[7].AddRulePercentalEnemy(4, 20);
		
		// Wave 8
		_waves[8].AddRulePercentalEnemy(0, 15);
		_waves[8].AddRulePercentalEnemy(1, 15);
		_waves[8].AddRulePercentalEnemy(2, 15);
		_waves[8].AddRulePercentalEnemy(3, 30);
		_waves[8].AddRulePercentalEnemy(4, 25);
		
		// Wave 9 - Boss
		_waves[9]	= new BossWave(boss);
		
		return true;
	}
	
	public void AddKill()
	{
		Wave	wave	= _waves[_currentWave];
		_kills			= _kills + 1;
		
		uiHandler.SetKilledText(_kills, wave.GetMaxEnemies() + _maxChange);						
	}
		
	public Enemy SpawnEnemy(ref WaveEnemySpawnData enemyData)
	{
		// A mini boss is activated only onto an empty field; returning null makes the caller queue
		// it.
		if (enemyData.miniBoss && _enemyManager.ActiveEnemies() != 0)
			return null;
		
		Enemy	enemy	= _enemyManager.ActivateEnemy(enemyData.enemyType, enemyData.miniBoss);

		if (enemy != null)
		{
			if (enemyData.itemType != DropTypes.None)
				enemy.EquipDroppableItem(enemyData.itemType);
		}
		
		return enemy;
	}
	
	public void TrySpawnFromQueue()
	{
		// Drains from the head in order and stops at the first enemy that cannot be activated, so
		// later entries never go ahead of it.
		while	(	(_queuedEnemies > 0)
				&&	(_enemyManager.ActiveEnemies() < _enemyCap))
		{
			WaveEnemySpawnData	enemyData = _enemyQueue[_queueStart];
			Enemy				enemy = SpawnEnemy(ref enemyData);
			
			if (enemy == null)
				break;
			
			_queuedEnemies--;
			_queueStart 	= (_queueStart + 1) % _enemyQueue.Length;
		}
		
	}
	
	public void FixedUpdate()
	{
		// Until waves can start, nothing below runs.
		if (!_initialized || !_alive)
		{
			if (_initialized && !_levelGlobalSettings.ShowStory && !_levelGlobalSettings.ShowLoadingScreen)
				StartWaves();
			else
				return;
		}
		
		uiHandler.Update(Time.fixedDeltaTime);
		
		TrySpawnFromQueue();
		
		if (_goToNextWave)
		{
			NextWave();
			return;
		}
		
		Wave	waveInfo	= _waves[_currentWave % _waves.Length];
		
		_spawnTimer			-= Time.fixedDeltaTime;
		
		// Loops so one long step can release several enemies. Each pass adds spawnMin plus a 0 to
		// 0.99 fraction of the range: with 3.5, 4.5 and a roll of 50 the interval is 4.0 seconds.
		while(_spawnTimer <= 0)
		{
			_spawnTimer	+= spawnMin + (Random.Range(0, 100) * 0.01f) * (spawnMax - spawnMin);
			
			bool gotEnemy = waveInfo.GetNextEnemy(ref _enemyData);
			
			// The switch to the next wave happens on the following FixedUpdate.
			if(gotEnemy == false && waveInfo.WaveEmpty())
			{
				_spawnTimer		= 0.0f;
				_goToNextWave	= true;
				break;
			}
			
			// The timer was already pushed forward above, so skipping still lets the loop end.
			if (gotEnemy == false)
			{
				continue;
			}
			
			Enemy	enemy	= null;
			
			if (_enemyManager.ActiveEnemies() < _enemyCap)
			{
				enemy	= SpawnEnemy(ref _enemyData);
			}
			
			// Queued when the cap is reached or activation returned null.
			if(enemy == null)
			{
				_enemyQueue[(_queueStart + _queuedEnemies) % _enemyQueue.Length]	= _enemyData;
				_queuedEnemies++;
			}
		}
	}
}
