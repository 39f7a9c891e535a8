/*
 * Wraps one pooled enemy object and its EnemyStatus and EnemyMovementFsm components. Init must run
 * first: it initializes both components, records the type and pool index, parks the object at
 * (-1000, 1000, 1000) and hides it. The two Activate overloads show the object and start its
 * movement, either as a mini boss or on a given route and direction. Inactivate parks and hides
 * the object again.
 */
using UnityEngine;

public class Enemy {
    public GameObject enemyObject;
    private EnemyStatus enemyStatus;
    private EnemyMovementFsm enemyMovement;
    private bool isActive;
    private bool initialized;

    public Enemy()
    {
    }

    public void Init(GameObject myObj, int enemyType, int index)
    {
        enemyObject = myObj;
        enemyStatus = enemyObject.GetComponent<EnemyStatus>();
        enemyStatus.Initialize();
        enemyStatus.SetListIndex(enemyType, index);
        enemyMovement = enemyObject.GetComponent<EnemyMovementFsm>();
        enemyMovement.Initialize();
        enemyMovement.StartNewEnemy(new Vector3(-1000, 1000, 1000));
        enemyObject.SetActiveRecursively(false);
        isActive = false;
        initialized = true;
    }

    public void EquipDroppableItem(DropTypes itemType)
    {
        enemyStatus.SetDroppableItemType(itemType);
    }

    public EnemyStatus EnemyStatus
    {
        get { return enemyStatus; }
    }

    public bool Initialized()
    {
        return initialized;
    }

    public void Activate(bool miniBoss)
    {
        enemyObject.SetActiveRecursively(true);
        enemyMovement.StartupEnemy(miniBoss);
        // isActive is this wrapper's own flag, set here and in Inactivate; it is not read from the
        // object.
        isActive = true;
    }

    public void Activate(int startRoute, int direction)
    {
        enemyObject.SetActiveRecursively(true);
        enemyMovement.StartupEnemy(startRoute, direction);
        isActive = true;
    }

    public bool IsActive()
    {
        return isActive;
    }

    public void Inactivate()
    {
        enemyObject.transform.position = new Vector3(-1000, 1000, 1000);
        enemyObject.SetActiveRecursively(false);
        isActive = false;
    }
}
