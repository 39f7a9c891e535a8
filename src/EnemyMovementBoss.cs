/*
 * Drives a boss through a state machine that shares one knowledge object with its states and
 * transitions. Start calls StartupEnemy, which builds the machine. From Spawn the boss goes to
 * Idle, and Idle and the spit attack swap on the player-sight transitions. From either of those, a
 * random 15-to-20 interval leads to the spew attack, which returns to Idle. Update advances the
 * machine every frame.
 */
using UnityEngine;

public class EnemyMovementBoss : MonoBehaviour
{
    private EnemyStatus enemyStatus;
    public Transform BossPosition;
    public int EnemyDamage;

    FSMMachine fsm = new FSMMachine();
    private FSMEnemyKnowledge enemyKnowledge = new FSMEnemyKnowledge();

    private GameObject go;

    private void StartupBoss(GameObject GO)
    {
        go = GO;
        // The object is hidden here; StartBoss shows it again.
        go.SetActiveRecursively(false);

        enemyStatus = gameObject.GetComponent<EnemyStatus>();
        fsm.Setup(gameObject, enemyKnowledge);
        fsm.AddState("Spawn", new BossSpawnState());
        fsm.AddState("Idle", new BossIdleState());
        fsm.AddState("SpitAttack", new BossSpitAttackState());
        fsm.AddState("SpewAttack", new BossSpewLarvaState());

        fsm.AddTransition("Spawn", new HasSpawnedTransition("Spawn", "Idle"));
        fsm.AddTransition("Idle", new BossSeePlayerTransition("Idle", "SpitAttack"));
        fsm.AddTransition("SpitAttack", new BossNotSeePlayerTransition("SpitAttack", "Idle"));
        fsm.AddTransition("SpewAttack", new BossNotSeePlayerTransition("SpewAttack", "Idle"));
        fsm.AddTransition("Idle", new RandomIntervalTransition("Idle", "SpewAttack", 15, 20));
        fsm.AddTransition("SpitAttack", new RandomIntervalTransition("SpitAttack", "SpewAttack", 15, 20));
        fsm.AddTransition("SpewAttack", new BossHasSpewedAll("SpewAttack", "Idle"));
        // SetStartState loads the Spawn state at once.
        fsm.SetStartState("Spawn");

        enemyKnowledge.Reset();
        enemyKnowledge.EnemyDamage = EnemyDamage;
    }

    private void StartBoss()
    {
        go.SetActiveRecursively(true);
    }

    public void StartupEnemy()
    {
        StartupBoss(gameObject);
        enemyStatus.RestartEnemy();
        // Reset leaves EnemyDamage as set in StartupBoss.
        enemyKnowledge.Reset();
    }

    public void Start()
    {
        StartupEnemy();
    }

    public void Death()
    {
    }

    public void WasHit()
    {
    }

    void Update()
    {
        fsm.Update(Time.deltaTime);
    }
}
