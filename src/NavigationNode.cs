/*
 * Waypoint that caches its position at Start and hands back a random entry from neighborsCW or
 * neighborsCCW.
 */
using UnityEngine;
public class NavigationNode : MonoBehaviour {
	
	public int id;
	public Vector3 position;
	
	public NavigationNode[] neighborsCW;
	public NavigationNode[] neighborsCCW;
	
	void Start () {
		position = transform.position;
	}
	
	public NavigationNode GetNextNode(int direction)
	{
		// A direction of zero or below uses neighborsCW, and a positive one uses neighborsCCW; the
		// integer Random.Range excludes its maximum.
		if(direction <= 0)
			return neighborsCW[Random.Range(0, neighborsCW.Length)];
		else
			return neighborsCCW[Random.Range(0, neighborsCCW.Length)];
	}
}
