/*
 * Plays out an enemy's death. Load starts the death clip and sound, puts the rigidbody to sleep,
 * grabs the body and misc materials, drops an item when IsInside is set, counts the kill and sets
 * IsDead. Update then fades both materials' alpha to zero over DeathFade seconds, after which it
 * clears HasSpawned and either deactivates a boss spawn or hands a normal enemy back to the enemy
 * manager; a boss is left as it is.
 */
using UnityEngine;

public class DeathState : FSMState
{
    private const float DeathFade = 2.0f;

    private Rigidbody enemyRigidbody;
    private AudioSource mainSound;

    private ListObject listObject;

    private float deadTimer;
    private float fadeAlpha;
    private Color fadeColor;

    private Material bodyMaterial;
    private Material miscMaterial;

    private SkinnedMeshRenderer skinnedMeshRenderer;
    private MeshRenderer meshRenderer;

    private LevelGlobalSettings globalSettings;
    private DropManager dropManager;
    private WaveController waveController;
    private EnemyManager enemyManager;

    public override void LoadReferences()
    {
        base.LoadReferences();
        this.enemyRigidbody = gameObject.rigidbody;
        this.mainSound = this.gameObject.audio;

        this.listObject = gameObject.GetComponent<ListObject>();

        this.skinnedMeshRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        this.meshRenderer = gameObject.GetComponentInChildren<MeshRenderer>();

        this.globalSettings = LevelSpawnController.GlobalLevelInstance;
        this.dropManager = LevelSpawnController.DropManagerInstance;
        this.waveController = LevelSpawnController.WaveControllerInstance;

        enemyManager = LevelSpawnController.EnemyManagerInstance;
    }
    
    public override void Load()
    {
        // start up the death animation
        this.enemyAnimation.CrossFade("death", 0.3f);

        // play sound
        this.audioManager.PlayPackage(this.MyKnowledgeBase.DeathSound, this.mainSound);

        // i'm dead and stuff
        if (this.enemyRigidbody != null)
            this.enemyRigidbody.Sleep();

        if (this.skinnedMeshRenderer != null)
            this.bodyMaterial = this.skinnedMeshRenderer.material;

        if (this.meshRenderer != null)
            this.miscMaterial = this.meshRenderer.material;

        // Restart sets deadTimer to the full DeathFade, so the fade starts from alpha 1.
        this.Restart();

        if (this.MyKnowledgeBase.IsInside)
        {
            // A drop type set on the list object forces that item; otherwise Drop gets the
            // position and the enemy's type, in both cases 0.2 units above the body.
            if (listObject.DroppableItemType != DropTypes.None)
            {
                this.dropManager.ForceDrop(listObject.DroppableItemType, gameObject.transform.position + new Vector3(0.0f, 0.2f, 0.0f));
            }
            else
            {
                this.dropManager.Drop(gameObject.transform.position + new Vector3(0.0f, 0.2f, 0.0f), listObject.Type);
            }
        }

        this.globalSettings.PlayerKills++;
        this.globalSettings.TotalKilled++;
        
        this.waveController.AddKill();

        this.MyKnowledgeBase.IsDead = true;
    }

    public override void Restart()
    {
        base.Restart();

        this.deadTimer = DeathFade;
        this.fadeAlpha = 0.0f;
    }

    public override void Update(float timeDelta)
    {
        base.Update(timeDelta);

        this.deadTimer -= timeDelta;

        // Alpha falls linearly from 1 to 0; 0.5 seconds in, deadTimer is 1.5 and alpha is 1.5 / 2
        // = 0.75.
        this.fadeAlpha = this.deadTimer / DeathFade;

        this.fadeColor = bodyMaterial.color;
        this.fadeColor.a = fadeAlpha;

        this.bodyMaterial.color = fadeColor;

        if (miscMaterial != null)
        {
            this.fadeColor = miscMaterial.color;
            this.fadeColor.a = fadeAlpha;

            this.miscMaterial.color = fadeColor;
        }

        // Once the timer passes zero it is set back to DeathFade before the enemy is released.
        if (this.deadTimer < 0.0f)
        {
            this.deadTimer = 0.0f;

            this.MyKnowledgeBase.HasSpawned = false;

            this.deadTimer = DeathFade;

            if (MyKnowledgeBase.IsBossSpawn)
            {
                gameObject.SetActiveRecursively(false);
            }
            else if (!this.MyKnowledgeBase.IsBoss)
            {
                // Type and Index identify this enemy to the enemy manager.
                this.enemyManager.InactivateEnemy(listObject.Type, listObject.Index);
            }
        }
    }

    public override void Hit()
    {
        this.IsHit = false;
    }
}
