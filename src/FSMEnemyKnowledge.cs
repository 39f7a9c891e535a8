/*
 * Holds the per-enemy data that a state machine's states and transitions read and write, such as
 * speed, damage, door, route and life flags. Reset clears the progress flags and the route for a
 * new life, but leaves speed, damage, sound names and the door as they were.
 */
using UnityEngine;

public class FSMEnemyKnowledge
{
    public float EnemySpeed;
    public float EnemyAttackTime = 0.4f;
    public int EnemyDamage;

    public bool EnterDoor = true;

    public bool CompletedWalkIn;

    public bool IsDead;
    public bool IsInside;
    public bool IsPlayingGrowl;

    public bool HasSpawned;
    public int GrowlIndex;
    public bool SpewedAll;

    public bool IsBossSpawn;
    public bool IsBoss;
    public bool SawPlayer;

    public string HitSound = "ZombieHit";
    public string WalkSound = "ZombieFootstep";
    public string DeathSound = "ZombieDeath";

    public int routeID = -1;
    public int forwOrBack;

    public DoorScript MyDoor;
    public Vector3 EnterDoorPosition;

    public void Reset()
    {
        CompletedWalkIn = false;
        EnterDoor = true;
        IsDead = false;
        IsInside = false;
        IsPlayingGrowl = false;
        HasSpawned = false;
        SpewedAll = false;
        SawPlayer = false;
        GrowlIndex = -1;
        forwOrBack = 0;
        routeID = -1;
    }
}
