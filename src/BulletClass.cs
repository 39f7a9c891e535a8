/*
 * Wraps one pooled bullet object and its SpeedObject. Init stores and disables the object,
 * Activate enables and launches it, and Inactivate disables and resets it. Init must come first,
 * because the other methods use what it stores.
 */
using UnityEngine;

public class BulletClass 
{
	public GameObject bulletObject;
	SpeedObject speedObject;
	
	public BulletClass()
	{

	}

	public void Init(GameObject bullet, int type, int index)
	{
		bulletObject = bullet;
		bulletObject.SetActiveRecursively(false);
		speedObject = bullet.GetComponent<SpeedObject>();
		speedObject.Init(type,index);

	}
	
	public void Activate(Vector3 position, Vector3 direction)
	{
		bulletObject.SetActiveRecursively(true);
		speedObject.Activate(position, direction);
	}
	
	public void Inactivate()
	{
		bulletObject.SetActiveRecursively(false);
		speedObject.Reset();
	}

}
