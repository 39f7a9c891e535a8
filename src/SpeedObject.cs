using UnityEngine;

public class SpeedObject : MonoBehaviour {
	public int Damage = 1;
	public float bBulletSpeed = 9.5f;
	public float bLife = 0.6f;
	public int CriticalChance;

	private Vector3 bDirection;
	private float bTimeToLive;

	private ListObject listObject;

	private bool loaded = false;
	private Transform bulletTransform;

	void Start()
	{
		if(loaded == false)
		{
			loaded = true;
			listObject = gameObject.GetComponent<ListObject>();
			bTimeToLive = bLife;
			bulletTransform = gameObject.transform;
		}
	}
	
	/// <summary>
	/// Calls Start early so listObject exists even if Unity has not yet run Start.
	/// </summary>
	public void Init(int type, int index)
	{
		Start();
		listObject.Type = type;
		listObject.Index = index;
	}

	public void Activate(Vector3 position, Vector3 direction)
	{
		bDirection = direction;
		// Spawns 3 units behind the given position along the direction of travel.
		bulletTransform.position = position - direction * 3.0f;
		bulletTransform.forward = direction;
	}
	
	public void Reset()
	{
		bTimeToLive = bLife;
	}
		
	void FixedUpdate()
	{
		//gets the delta time
		float deltaTime = Time.fixedDeltaTime;
		
		//check if the bullet is still alive
		bTimeToLive -= deltaTime;
		
		//if the time to live is over then inactive the bullet
		if(bTimeToLive < 0.0f)
		{
			//remove the active bullet
			LevelSpawnController.BulletManagerInstance.InactivateBullet(listObject.Type, listObject.Index);
		}

		//move the bullet in the bullet direction
		gameObject.transform.position += bDirection * (deltaTime * bBulletSpeed);
	}
}
