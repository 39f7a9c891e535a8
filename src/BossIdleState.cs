/*
 * On load, loops the idle clip on base layer 0 from a full stop and plays the boss idle sound
 * package.
 */
using UnityEngine;

public class BossIdleState : FSMState
{
    public override void Load()
    {
        this.Restart();
        
        enemyAnimation["idle"].layer = 0;
		enemyAnimation["idle"].wrapMode = WrapMode.Loop;
        
		enemyAnimation.Play("idle", PlayMode.StopAll);
        
        audioManager.PlayPackage("BossIdle", gameObject.audio);
    }
}
