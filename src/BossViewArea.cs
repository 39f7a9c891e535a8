/*
 * Tracks whether an object tagged Player is inside this trigger volume and exposes that through
 * the read-only PlayerInside.
 */
using UnityEngine;

public class BossViewArea : MonoBehaviour {

	private bool playerInside;

	public bool PlayerInside
	{
		get { return playerInside; }
	}
	
	private void Awake()
	{
		playerInside = false;
	}

	void OnTriggerEnter (Collider other) 
	{
		if (other.tag == "Player")
		{
			playerInside = true;
		}
	}

	void OnTriggerExit (Collider other) 
	{
		if (other.tag == "Player")
		{
			playerInside = false;
		}
	}
}
