/*
 * Named-state machine for one object: states and transitions are registered by name, and each
 * receives the same object and knowledge reference. Setup must run before AddState and
 * AddTransition, since they pass those references on, and a state must be added before any
 * transition from it. Update runs the current state and then its transitions in order. The first
 * transition that fires schedules a change, which is applied at the start of the next Update in
 * place of that state's update.
 */
using UnityEngine;
using System.Collections.Generic;

public class FSMMachine
{
    private Dictionary<string, FSMState> FsmStates = new Dictionary<string, FSMState>();
    private FSMState currentState;
    private bool changeState;
    private string nextState;
    private int currentStateHash;

    private GameObject gameObject;
    private FSMEnemyKnowledge enemyKnowLedge;

    public void Restart()
    {
        changeState = false;
        nextState = string.Empty;
        // Restart does not change currentState; callers pick a state afterwards, as the enemy
        // startup code does with ChangeState.
        currentStateHash = -1;

        foreach (KeyValuePair<string, FSMState> pair in FsmStates)
        {
            pair.Value.Restart();
        }
    }

    public void Setup(GameObject gameObject, FSMEnemyKnowledge enemyKnowledge)
    {
        changeState = false;

        this.gameObject = gameObject;
        this.enemyKnowLedge = enemyKnowledge;
    }

    public void AddState(string name, FSMState state)
    {
        state.SetKnowledgeBase(enemyKnowLedge);
        state.SetObjectReference(gameObject);
        state.LoadReferences();
        FsmStates.Add(name, state);
    }

    public void AddTransition(string stateName, FSMTransition transition)
    {
        transition.SetObjectReference(gameObject, enemyKnowLedge);
        transition.Startup();
        FsmStates[stateName].AddTransition(transition);
    }

    /// <summary>
    /// Switches at once, unloading the old state before loading the new one, unlike the deferred
    /// switch in Update.
    /// </summary>
    public void ChangeState(string stateName)
    {
        if (currentState != null)
        {
            currentState.Unload();
        }
		
		currentState = FsmStates[stateName];

		if (currentState == null)
		{
			Debug.Log("State doesnt exist");
		}
		else
		{
			currentStateHash = stateName.GetHashCode();
		}
		
        currentState.Load();
    }

    public void SetHit()
    {
        currentState.Hit();
    }

    public int GetCurrentStateHash()
    {
        return currentStateHash;
    }

    public void SetStartState(string stateName)
    {
        currentState = FsmStates[stateName];
        if (currentState == null)
        {
            Debug.Log("No statename has this name");
            Application.Quit();
        }
        currentStateHash = stateName.GetHashCode();
        currentState.Load();
    }

    public void Update(float timeDelta)
    {
        if (currentState == null)
        {
            return;
        }

        // An inactive object neither updates nor transitions.
        if (gameObject.active)
        {
            if (changeState)
            {
                changeState = false;
                currentState.Unload();
                currentState = FsmStates[nextState];
                currentStateHash = nextState.GetHashCode();
                currentState.Load();
            }
            else
            {
                currentState.Update(timeDelta);
            }

            // A dead enemy's transitions are skipped, so only ChangeState can leave its current
            // state.
            if (enemyKnowLedge.IsDead)
            {
                return;
            }
            // Earlier transitions take priority; checking stops at the first one that returns
            // true.
            for (int i = 0; i < currentState.transitions.Count; i++)
            {
                if (currentState.transitions[i].Update(timeDelta))
                {
                    nextState = currentState.transitions[i].To;
                    changeState = true;
                    break;
                }
            }
        }
    }
}
