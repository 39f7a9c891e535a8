/*
 * Makes the boss spew once per visit: after one second it calls the boss's Spew backwards and, on
 * success, plays the spew sound and the one-shot layer-1 clip. After that spew, or when Spew
 * returns false, SpewedAll is set and, if the boss still reports it can spew, SpewDone(10.0f) is
 * called.
 */
using UnityEngine;

public class BossSpewLarvaState : FSMState 
{
    private int currentSpewCount;

    private const float SpewInterval = 1.0f;

    private const int TotalSpewCount = 1;

    private float spewTimer;

    private int healthLast;

    private Boss bossScript;

    public override void LoadReferences()
    {
        base.LoadReferences();
        
        bossScript = gameObject.GetComponent<Boss>();
    }

    public override void Load()
    {
        MyKnowledgeBase.SpewedAll = !this.bossScript.CanSpewlarva();
        this.Restart();
        
        this.enemyAnimation["larvspy"].layer = 1;
        this.enemyAnimation["larvspy"].wrapMode = WrapMode.Once;
    }

    public override void Restart()
    {
        base.Restart();

        this.spewTimer = 0.0f;
        this.currentSpewCount = 0;
    }

    public override void Update(float timeDelta)
    {
        if (this.currentSpewCount >= TotalSpewCount)
        {
            MyKnowledgeBase.SpewedAll = true;

            if (bossScript.CanSpewlarva())
            {
                bossScript.SpewDone(10.0f);
            }

            return;
        }

        this.spewTimer += timeDelta;

        if (this.spewTimer >= SpewInterval)
        {
            this.Spew();
            this.spewTimer = 0.0f;
        }
    }

    private void Spew()
    {
        this.currentSpewCount++;

        // healthLast cycles 1, 2, 3, 0 across spews and is never reset, so every fourth spew
        // forces the second argument true; otherwise Random.Range(0, 3) yields 0, 1 or 2, a
        // one-in-three chance.
        if ((++healthLast) > 3)
        {
            healthLast = 0;
        }

        Vector3 direction = -gameObject.transform.forward;

        if (bossScript.Spew(direction, Random.Range(0, 3) == 0 ||
            healthLast == 0))
        {
            this.audioManager.PlayPackage("BossSpew", gameObject.audio);
            this.enemyAnimation.CrossFade("larvspy", 0.5f);
        }
        else
        {
            MyKnowledgeBase.SpewedAll = true;
            currentSpewCount = TotalSpewCount;
            
            if (bossScript.CanSpewlarva())
            {
                bossScript.SpewDone(10.0f);
            }
        }
    }

    public override void Hit()
    {
    }
}
