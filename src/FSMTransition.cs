/*
 * Base for state-machine transitions: each holds the target state name in To plus the owner object
 * and knowledge set through SetObjectReference, and by default never fires, as Update returns
 * false.
 */
using UnityEngine;

/// <summary>
/// Finite State Machine Transition class
/// </summary>
public class FSMTransition
{
    public FSMEnemyKnowledge myEnemyKnowledge;
    public GameObject gameObject;
    public string To;

    public FSMTransition(string fromState, string toState)
    {
        this.To = toState;
    }

    public virtual void Restart()
    {
    }

    public void SetObjectReference(GameObject gameObject, FSMEnemyKnowledge enemyKnowledge)
    {
		this.myEnemyKnowledge = enemyKnowledge;
        this.gameObject = gameObject;
    }

    public virtual bool Update(float timeDelta)
    {
        return false;
    }

    public virtual void Startup()
    {
    }
}
