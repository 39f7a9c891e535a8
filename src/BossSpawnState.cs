/*
 * Keeps the boss hidden until the player stands outside every collider tagged BossSpawnArea and
 * the navigation collision test from the spawn point, raised to height 1.8, toward the player
 * reports nothing on layer 8 within 25 units; then it sets HasSpawned and shows the renderers.
 * Unload moves the boss onto the spawn point and shows it.
 */
using UnityEngine;

public class BossSpawnState : FSMState
{
    private Transform spawnTransform;
    private Transform playerTransform;

    private Collider[] areaSpawn;

    private NavigationScript navigation;

    public override void LoadReferences()
    {
        base.LoadReferences();

        this.spawnTransform = GameObject.Find("BossSpawnPosition").transform;
        this.playerTransform = LevelSpawnController.PlayerInformationInstance.transform;

        GameObject[] gameAreaObjects = GameObject.FindGameObjectsWithTag("BossSpawnArea");

        areaSpawn = new Collider[gameAreaObjects.Length];

        for (int i = 0; i < gameAreaObjects.Length; i++)
        {
            areaSpawn[i] = gameAreaObjects[i].GetComponent<Collider>();
        }

        navigation = LevelSpawnController.NavigationInstance;

        gameObject.SetActiveRecursively(true);

        Show(false);
    }

    public override void Update(float timeDelta)
    {
        Vector3 target = playerTransform.position;
        Vector3 thisPosition = spawnTransform.position;
        thisPosition.y = 1.8f;

        Vector3 direction3D = (target - thisPosition);

        Vector3 direction = direction3D.normalized;
        // y is zeroed after normalizing, so the direction passed on is shorter than one when
        // heights differ; a normalized (0.6, 0.8, 0) leaves (0.6, 0, 0).
        direction.y = 0.0f;

        bool collides = false;

        if(direction3D.magnitude > 0.0f)
        {
            collides = this.navigation.Collision(thisPosition, direction, 25f, 1 << 8);
        }

        bool inside = false;

        for(int i = 0; i < areaSpawn.Length; i++)
        {
            if(areaSpawn[i].bounds.Contains(target))
            {
                inside = true;
                break;
            }
        }

        if (!collides && !inside)
        {
            MyKnowledgeBase.HasSpawned = true;

            Show(true);
        }
    }

    private void Show(bool show)
    {
        
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        
        foreach (Renderer ren in renderers)
        {
            // Renderers named "larv" are left as they are, so this never hides or shows them.
            if (ren.name != "larv")
            {
                ren.enabled = show;
            }
        }
    }

    public override void Load()
    {
        this.Restart();
        this.Show(false);
        this.MyKnowledgeBase.HasSpawned = false;
        this.MyKnowledgeBase.IsDead = false;
    }

    public override void Unload()
    {
        this.gameObject.transform.position = this.spawnTransform.position;
        this.Show(true);
    }

    public override void Hit()
    {
    }
}
