/*
 * Runs a regular enemy: a state machine for walking to a door, entering, following a path and
 * attacking, plus footstep and moan sounds. Initialize builds the machine once per object and
 * fetches the shared managers. The StartupEnemy overloads then reset it for each new life and
 * choose the first state. Update advances the machine, then, while the enemy lives, checks for
 * missed deaths and updates the sounds; footsteps across all enemies share the static
 * playingSounds count.
 */
using UnityEngine;

public class EnemyMovementFsm : MonoBehaviour
{
	/// <summary>
	/// Most enemy footsteps that may sound at once, across all instances.
	/// </summary>
	const int SoundCap = 5;
	
    public float EnemySpeed = 1.0f;
    public int EnemyDamage;
    private int EnemySavedDamage;

    private float walkHeight;

    FSMMachine fsm = new FSMMachine();

    public FSMEnemyKnowledge enemyKnowledge = new FSMEnemyKnowledge();
    private EnemyStatus enemyStatus;
    bool hasBeenInitialized;

    /// <summary>
    /// Static, so every enemy sees the same count. Each enemy adds itself once while isPlayingWalk
    /// is true, and removes itself when its sound ends, or when it dies, restarts or is destroyed.
    /// </summary>
    static int playingSounds = 0;

    public Transform EnemyTrigger;
    public GameObject WalkSoundContainer;
    bool playWalkSound;

    private Rigidbody _rigidBody;
    private Transform _transform;

    private AudioManager audioManager;
    private NavigationScript navigation;
    private LevelGlobalSettings globalSettings;
	EnemyManager enemyManager;

    private AudioSource walkSound;
    private AudioSource mainSound;

    private int walkHash;

    /// <summary>
    /// Seconds left until the next moan.
    /// </summary>
    private float mounTimer;

    private bool paused;
    private bool playedWalk;
    private bool isPlayingWalk;

    public int KnowledgeDamage;

    private float failCheckTimer;
    private int deathHash;

    public void StartNewEnemy(Vector3 startPosition)
    {
        // FSMMachine stores the same string hash for its current state, so the two can be
        // compared.
        deathHash = "DeathState".GetHashCode();

        // Relies on Awake having set _transform.
        _transform.position = startPosition;
        Start();
    }

    public void Awake()
    {
        walkHash = "MoveToEnter".GetHashCode();
        _transform = gameObject.transform;
        _rigidBody = gameObject.rigidbody;
    }

    public void Start()
    {
    }

    public void Initialize()
    {
        // The guard keeps the states from being added twice to the machine's dictionary, where a
        // repeated name would throw. On later calls only the paused flag resets.
        if (!hasBeenInitialized)
        {
            // Each enemy gets its own walk-sound object, which UpdateSounds moves to the enemy
            // every frame.
            GameObject container = (GameObject)Instantiate(WalkSoundContainer);
            walkSound = container.GetComponent<AudioSource>();
            mainSound = gameObject.audio;

            // Keeps the base damage, because enemyKnowledge.EnemyDamage is overwritten on every
            // start with a round-scaled value.
            EnemySavedDamage = EnemyDamage;

            enemyStatus = gameObject.GetComponent<EnemyStatus>();
            hasBeenInitialized = true;
            playWalkSound = false;

            fsm.Setup(gameObject, enemyKnowledge);
            fsm.AddState("FollowPath", new FollowPathState());
            fsm.AddState("MoveToEnter", new MoveToEnterDoorState());
            fsm.AddState("EnterDoor", new EnterDoorState());
            fsm.AddState("DeathState", new DeathState());
            fsm.AddState("AttackState", new AttackState());
            fsm.AddTransition("MoveToEnter", new MoveToEnterDoorTransition("MoveToEnter", "EnterDoor"));
            fsm.AddTransition("EnterDoor", new EnterDoorTransition("EnterDoor", "FollowPath"));

            fsm.AddTransition("FollowPath", new AttackOrMoveTransition("FollowPath", "AttackState"));
            fsm.AddTransition("AttackState", new AttackToMoveTransition("AttackState", "FollowPath"));
            fsm.SetStartState("MoveToEnter");

            enemyKnowledge.Reset();
            enemyKnowledge.EnemySpeed = EnemySpeed;
            enemyKnowledge.EnemyDamage = EnemyDamage;
            _transform = gameObject.transform;
            if (EnemyTrigger != null)
            {
                walkHeight = EnemyTrigger.transform.localPosition.y;
            }

            audioManager = LevelSpawnController.AudioManagerInstance;
            navigation = LevelSpawnController.NavigationInstance;
            globalSettings = LevelSpawnController.GlobalLevelInstance;
            enemyManager = LevelSpawnController.EnemyManagerInstance;
        }
        paused = false;
    }

    private void StartupEnemy()
    {
        enemyStatus.RestartEnemy();
        _rigidBody.WakeUp();
        enemyKnowledge.Reset();
        enemyKnowledge.HasSpawned = true;
        fsm.Restart();
        // Damage grows with the round as base × (log10(round + 1) + 1). Example: base 10 in round
        // 9 gives 10 × 2 = 20, while round 0 keeps 10.
        enemyKnowledge.EnemyDamage = Mathf.RoundToInt(EnemySavedDamage * (Mathf.Log10(globalSettings.CurrentRound + 1) + 1));
        KnowledgeDamage = enemyKnowledge.EnemyDamage;
        // The first moan comes after 5 to 9.95 seconds.
        mounTimer = 5.0f + Random.Range(0, 100) * 0.05f;
        paused = false;
        playWalkSound = false;
        // A walk sound still counted from the last life is stopped and frees its place.
        if (isPlayingWalk)
        {
            playingSounds--;
            walkSound.Stop();
        }
        isPlayingWalk = false;
        if (EnemyTrigger != null)
        {
            walkHeight = EnemyTrigger.localPosition.y;
        }
        failCheckTimer = 0;
    }

    public void StartupEnemy(bool miniBoss)
    {
        StartupEnemy();
        // Mini bosses start inside, at a spawn point, already following the path; other enemies
        // start outside, walking to a door.
        enemyKnowledge.IsInside = miniBoss;

        if (miniBoss)
        {
            _transform.position = navigation.GetSpawnPosition(miniBoss);
            fsm.ChangeState("FollowPath");
        }
        else
        {
            fsm.ChangeState("MoveToEnter");
        }
    }

    public void StartupEnemy(int startRoute, int direction)
    {
        StartupEnemy();

        enemyKnowledge.IsInside = false;
        enemyKnowledge.routeID = startRoute;
        enemyKnowledge.forwOrBack = direction;

        fsm.ChangeState("MoveToEnter");
    }

    public void Death()
    {
        // A second death is ignored, so the footstep count is not lowered twice.
        if (fsm.GetCurrentStateHash() == deathHash)
        {
            return;
        }

        if (gameObject.audio && gameObject.audio.isPlaying)
        {
            gameObject.audio.Stop();
        }

        if (!(walkSound == null) && walkSound.isPlaying)
        {
            playingSounds--;
            isPlayingWalk = false;
            walkSound.Stop();
        }

        fsm.ChangeState("DeathState");
    }

    public void WasHit()
    {
        fsm.SetHit();
    }

    /// <summary>
    /// A level left while the walk sound is counted frees its place.
    /// </summary>
    void OnDestroy()
    {
        if (isPlayingWalk)
        {
            playingSounds--;
        }
    }

    void Update()
    {
        fsm.Update(Time.deltaTime);

        if (enemyKnowledge.IsDead)
        {
            return;
        }

        FailCheck();
        UpdateSounds();
    }

    void FailCheck()
    {
        // Every 5 seconds, an enemy with no health left that is outside the death state is forced
        // into it.
        failCheckTimer += Time.deltaTime;
        if (failCheckTimer > 5.0f)
        {
            failCheckTimer = 0;
            if (enemyStatus.Health <= 0 && fsm.GetCurrentStateHash() != deathHash)
            {
                Death();
            }
        }
    }

    void UpdateSounds()
    {
        walkSound.transform.position = transform.position;

        // A time scale of zero is treated as a pause: the sounds are paused, then resumed on the
        // next unpaused frame.
        if (Time.timeScale > 0)
        {
            if (walkSound != null)
            {
                // A finished footstep frees its place in the shared count.
                if (isPlayingWalk && walkSound.isPlaying == false)
                {
                    playingSounds--;
                    isPlayingWalk = false;
                }

                if (walkHash == fsm.GetCurrentStateHash())
                {
                    // After a pause, a footstep stopped partway through (its time is not 0) is
                    // resumed rather than restarted.
                    if (paused && !walkSound.isPlaying && walkSound.time != 0)
                    {
                        walkSound.Play();
                    }
                    else
                    {
                        Vector3 walkFootPos = EnemyTrigger.localPosition;
                        // A footstep starts when the foot trigger rises above last frame's height,
                        // none has played yet for this step, and fewer than SoundCap are playing.
                        // It re-arms once the foot drops below last frame's height.
                        if (walkFootPos.y > walkHeight && !playWalkSound
                            && playingSounds < SoundCap
                            )
                        {
                            // The count rises only if the sound is not already playing, so one
                            // enemy takes at most one place.
                            if (!walkSound.isPlaying)
                            {
                                playingSounds++;
                            }
                            isPlayingWalk = true;
                            playWalkSound = true;
                            audioManager.PlayPackage(enemyKnowledge.WalkSound, walkSound);
                        }
                        else
                        {
                            Vector3 footPositions = EnemyTrigger.localPosition;
                            if (footPositions.y < walkHeight)
                            {
                                playWalkSound = false;
                            }
                        }
                    }
                }
            }

            if (mainSound != null && !mainSound.isPlaying)
            {
                // Time 0 is taken as not started or finished, so the timer counts down to the next
                // moan; a nonzero time means a paused moan, which is resumed.
                if (mainSound.time == 0)
                {
                    if ((mounTimer -= Time.deltaTime) <= 0)
                    {
                        mounTimer = 5.0f + Random.Range(0, 100) * 0.05f;
                        audioManager.PlayPackage("ZombieMoun", mainSound);
                    }
                }
                else
                {
                    mainSound.Play();
                }
            }

            paused = false;
        }
        else
        {
            paused = true;
            if (walkSound != null && walkSound.isPlaying)
            {
                walkSound.Pause();
            }
            if (mainSound != null && mainSound.isPlaying)
            {
                mainSound.Pause();
            }
        }
        // Saves this frame's foot height for the next frame's rise and fall tests.
        walkHeight = EnemyTrigger.localPosition.y;
    }
}
