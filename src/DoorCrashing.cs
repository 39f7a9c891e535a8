/*
 * Removes any object tagged Bullet that enters this trigger, handing its ListObject type and index
 * back to the bullet manager fetched in Start.
 */
using UnityEngine;

public class DoorCrashing : MonoBehaviour
{
    ListObject listObjectBullet;
    BulletManager bulletManager;

    void Start()
    {
        bulletManager = LevelSpawnController.BulletManagerInstance;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Bullet")
        {
            listObjectBullet = other.gameObject.GetComponent<ListObject>();
            bulletManager.InactivateBullet(listObjectBullet.Type, listObjectBullet.Index);
        }
    }
}
