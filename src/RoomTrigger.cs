/*
 * Writes the name of this trigger's object to PlayerInformation.InRoom whenever a collider tagged
 * Player enters it.
 */
using UnityEngine;

public class RoomTrigger : MonoBehaviour {
	static string playerName = "Player"; //player tag
	
		
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == playerName)
		{
			LevelSpawnController.PlayerInformationInstance.InRoom = transform.name;
		}
	}
}
