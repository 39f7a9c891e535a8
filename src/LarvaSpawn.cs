/*
 * Holds a larva in its spawn animation: Load plays "mouthfall" and clears HasSpawned and IsDead,
 * the first Update sets HasSpawned, and Unload plays walk and moves the larva to its Dummy01
 * child's position. Hits are ignored.
 */
using UnityEngine;

public class LarvaSpawn : FSMState
{
    private LevelGlobalSettings globalSettings;

    GameObject myGameObject;

    private Transform dummy;

    public override void LoadReferences()
    {
        base.LoadReferences();

        // Looked up once, so Unload reads the child's position at the moment of leaving the state.
        this.dummy = gameObject.transform.Find("Dummy01");
    }

    public override void Load()
    {
        this.Restart();
        myGameObject = gameObject;

        enemyAnimation.Play("mouthfall");

        this.MyKnowledgeBase.HasSpawned = false;

        this.MyKnowledgeBase.IsDead = false;

        this.globalSettings = LevelSpawnController.GlobalLevelInstance;
    }

    public override void Unload()
    {
        this.myGameObject.animation.Play("walk");

        this.gameObject.transform.position = this.dummy.position;
    }

    public override void Hit()
    {
    }



    public override void Update(float timeDelta)
    {
        if (!this.MyKnowledgeBase.HasSpawned)
        {
            this.MyKnowledgeBase.HasSpawned = true;

            this.MyKnowledgeBase.IsDead = false;
        }
    }
}
