using UnityEngine;

public class AddSpawnTrigger : MonoBehaviour
{
	public bool playerInside = false;
	
	static string playerName = "Player";
	
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void Restart()
	{
		playerInside = false;
	}
	
	void OnTriggerEnter( Collider other )
	{
		// The match is on the collider's tag, not on the object's name. OnTrigger callbacks need a
		// trigger collider and a rigidbody on one of the two objects.
		if(other.tag == playerName)
		{
			playerInside = true;
		}
	}
	
	void OnTriggerExit( Collider other )
	{
		if(other.tag == playerName)
		{
			playerInside = false;
		}
	}
}
