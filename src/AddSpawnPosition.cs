/*
 * Marks an enemy spawn point by route, direction and room for AddSpawnController.
 */
using UnityEngine;

internal class AddSpawnPosition : MonoBehaviour
{
	public int routeID;
	public int direction;
	public string room = string.Empty;
}
