using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finite State Machine State class
/// </summary>
public class FSMState
{
    // reference data for the enemy
    protected FSMEnemyKnowledge MyKnowledgeBase;

    // object references
    protected GameObject gameObject;
    protected Animation enemyAnimation;
    private Rigidbody enemyRigidbody;
    private AudioSource mainSound;

    // controller components
    protected AudioController audioController;
    protected AudioManager audioManager;

    // hit animation details
    protected bool IsHit;
    protected bool HitAgain;
    protected float TimerHit;

    // list of transitions
    public List<FSMTransition> transitions = new List<FSMTransition>();

    public FSMState()
    {
    }

    public virtual void LoadReferences()
    {
        // get the references
        this.audioController = LevelSpawnController.AudioControllerInstance;
        this.audioManager = LevelSpawnController.AudioManagerInstance;
    }

    /// <summary>
    /// Must run before LoadReferences in subclasses that read gameObject, since they take
    /// components from it.
    /// </summary>
    public void SetObjectReference(GameObject gameObject)
    {
        // set object references
        this.gameObject = gameObject;
        this.enemyAnimation = gameObject.animation;
        this.enemyRigidbody = gameObject.rigidbody;
        this.mainSound = gameObject.audio;
        
        // restart the state
        Restart();
    }

    public virtual void Restart()
    {
        foreach (FSMTransition transition in transitions)
        {
            transition.Restart();
        }

        // not in hit mode
        this.IsHit = false;
        this.HitAgain = false;
        // 0.6 seconds matches the length the hit reaction is held before returning to the walk
        // animation.
        this.TimerHit = 0.6f;
    }

    // methods
    public void SetKnowledgeBase(FSMEnemyKnowledge FSMKnowledge)
    {
        this.MyKnowledgeBase = FSMKnowledge;
    }

    public void AddTransition(FSMTransition transition)
    {
        this.transitions.Add(transition);
    }

    /// <summary>
    /// Call each frame while IsHit is set; a fresh hit restarts the 0.6 second timer and the hit
    /// animation.
    /// </summary>
    public void UpdateHit()
    {
        // reduce the hit timer
        this.TimerHit -= Time.deltaTime;

        // start up the hit animation
        if (this.HitAgain)
        {
            this.HitAgain = false;

            // start up the hit animation
            this.TimerHit = 0.6f;
            this.enemyAnimation.CrossFade("hit", 0.15f);

            // play sound
            this.audioManager.PlayPackage(this.MyKnowledgeBase.HitSound, this.mainSound);
        }

        // end back to idle walking
        if (this.TimerHit < 0.0f)
        {
            // stop hitting
            this.IsHit = false;

            // back to idle walking
            this.enemyAnimation.CrossFade("walk", 0.2f);
        }
    }

    /// <summary>
    /// Moves on the ground plane only, at EnemySpeed units per second; does nothing while a hit is
    /// playing.
    /// </summary>
    public void UpdatePosition(Vector3 currentDirection, float time)
    {
        if (this.IsHit)
        {
            return;
        }

        // work currentDirection
        currentDirection.y = 0.0f;

        // normalize if I can
        if (currentDirection.sqrMagnitude != 0.0f)
        {
            currentDirection.Normalize();
        }

        // move character
        currentDirection *= MyKnowledgeBase.EnemySpeed;

        gameObject.transform.position += currentDirection * time;
    }

    virtual public void Update(float timeDelta)
    {
    }

    public virtual void Load()
    {
    }

    public virtual void Unload()
    {
    }
    //check the hit properties
    public virtual void Hit()
    {
        //there is a possibility that you can hit again quickly.
        this.HitAgain = true;

        this.IsHit = true;
    }
}
