/*
 * Builds and hands out the enemy list for one wave. Start fills the spawn slots in a fixed order:
 * position rules first, then percentage rules on random free slots, then item drops for the
 * current round. GetNextEnemy then returns the slots in index order. BossWave has one slot, which
 * Start marks as used, and it ends once the boss is dead and no enemies are active.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BossWave : Wave
{
    private BossBase boss;
    private GameObject bossInstance;

    /// <summary>
    /// The boss is instantiated and initialised when the wave is constructed, but it is spawned
    /// only in Start.
    /// </summary>
    public BossWave(GameObject boss) : base(1)
    {
        bossInstance = Object.Instantiate(boss) as GameObject;
        this.boss = bossInstance.GetComponent<BossBase>();
        this.boss.Init();
    }

    public override void Restart()
    {
        if (boss != null)
        {
            boss.Restart();
        }
    }

    public override bool Done()
    {
        return !boss.Alive() && base.Done();
    }

    public override void Start()
    {
        boss.Spawn();
        // Marks the single slot as handed out, so GetNextEnemy returns false for this wave.
        _enemyIndex = 1;
    }

    public override void End()
    {
    }

    public override string GetText(int wave)
    {
        return "BOSS STAGE";
    }
}

public class Wave
{
    // Maximum enemies in this wave
    protected int _nrEnemies = 0;
    // Enemies taken from list
    protected int _enemyIndex = 0;

    protected WaveEnemySpawnData[] _enemySpawnList;
    
    protected List<WaveRuleEnemyPercent> _rulesEnemyPercent = new List<WaveRuleEnemyPercent>();
    protected List<WaveRuleEnemyPosition> _rulesEnemyPosition = new List<WaveRuleEnemyPosition>();
    protected List<WaveRuleItem> _rulesItems = new List<WaveRuleItem>();
    private List<int> _miniBosses = new List<int>();

    // Spawn positions not yet assigned an enemy
    protected static List<int> _positionsLeftList = new List<int>();

    LevelGlobalSettings globalSettings;

    public Wave(int enemies)
    {
        _nrEnemies = enemies;
        _enemySpawnList = new WaveEnemySpawnData[enemies];

        globalSettings = LevelSpawnController.GlobalLevelInstance;
    }

    public virtual void Restart()
    {
    }

    public void Cheat()
    {
    }

    public virtual string GetText(int wave)
    {
        return "WAVE " + wave.ToString() + " START";
    }

    public int GetMaxEnemies()
    {
        return _nrEnemies;
    }

    public virtual bool Done()
    {
        return LevelSpawnController.EnemyManagerInstance.ActiveEnemies() == 0;
    }

    public virtual void Start()
    {
        GenerateSpawnList();

        _enemyIndex = 0;
    }

    public virtual void End()
    {
    }

    public bool GetNextEnemy(ref WaveEnemySpawnData data)
    {
        data.Reset();

        if (_enemySpawnList == null)
            return false;

        // _enemyIndex counts slots already handed out and is advanced before the read, so the
        // first call returns slot 0.
        if (_enemyIndex >= _nrEnemies)
            return false;

        _enemyIndex++;

        data = _enemySpawnList[_enemyIndex - 1];

        return true;
    }

    public bool WaveEmpty()
    {
        return _enemyIndex >= _nrEnemies;
    }

    public void AddRulePercentalEnemy(short enemyType, float percent)
    {
        _rulesEnemyPercent.Add(new WaveRuleEnemyPercent(enemyType, percent));
    }

    public void AddRuleEnemyAtPosition(short enemyType, int position)
    {
        _rulesEnemyPosition.Add(new WaveRuleEnemyPosition(false, enemyType, position, -1));
    }

    //round is the round the rule is for -1 == allways
    public void AddRuleMiniBossAtPosition(short enemyType, int position, int round)
    {
        _rulesEnemyPosition.Add(new WaveRuleEnemyPosition(true, enemyType, position, round));
    }

    public void AddRuleBindObjectToEnemy(int position, int round, DropTypes type)
    {
        _rulesItems.Add(new WaveRuleItem(type, position, round));
    }

    private void GenerateSpawnList()
    {
        _miniBosses.Clear();

        int positionsLeft = _nrEnemies;

        // The list is static and shared by every wave, so it only grows. Its first _nrEnemies
        // entries are reset to 0..n-1, and positionsLeft, not Count, bounds the random picks
        // below.
        while (_positionsLeftList.Count < _nrEnemies)
        {
            _positionsLeftList.Add(-1);
        }

        for (int i = 0; i < _nrEnemies; i++)
        {
            _positionsLeftList[i] = i;
        }

        WaveEnemySpawnData tmp;
        tmp = new WaveEnemySpawnData();

        // Add all fixed rules first
        for (int j = 0; j < _rulesEnemyPosition.Count; j++)
        {
            WaveRuleEnemyPosition rule = _rulesEnemyPosition[j];

            // A rule with round -1 applies in every round; any other rule applies only in the
            // matching round.
            if (rule.round != -1 && rule.round != globalSettings.CurrentRound)
                continue;

            tmp.Reset();

            tmp.enemyType = rule.type;
            tmp.miniBoss = rule.miniBoss;

            _enemySpawnList[rule.position] = tmp;
            _positionsLeftList.Remove(rule.position);
            --positionsLeft;
        }

        _rulesEnemyPercent.Sort(WaveRuleEnemyPercent.Compare);

        //Add all percentual rules
        for (int j = 0; j < _rulesEnemyPercent.Count; j++)
        {
            WaveRuleEnemyPercent rule = _rulesEnemyPercent[j];

            // Each percentage rule claims ceil(n·percent/100) slots while any remain; for example,
            // 25% of 10 enemies gives ceil(2.5) = 3. Later rules get only the slots that earlier
            // rules left.
            for (int i = (int)Mathf.Ceil(_nrEnemies * (rule.percent / 100f)); i > 0 && positionsLeft > 0; --i, --positionsLeft)
            {
                // The int overload of Random.Range excludes its upper bound, so the pick is among
                // the first positionsLeft free slots.
                int index = Random.Range(0, positionsLeft);

                tmp.Reset();

                tmp.enemyType = rule.type;
                _enemySpawnList[_positionsLeftList[index]] = tmp;

                _positionsLeftList.RemoveAt(index);
            }
        }

        // Add all items to enemies
        for (int i = 0; i < _rulesItems.Count; i++)
        {
            WaveRuleItem rule = _rulesItems[i];
            // Item rules need an exact round match; here -1 does not mean every round.
            if (rule.round == globalSettings.CurrentRound)
                _enemySpawnList[rule.position].itemType = rule.type;
        }
    }
}
