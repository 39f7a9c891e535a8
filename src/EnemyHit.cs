/*
 * While the enemy is alive, on every physics step that it overlaps a trigger tagged "ECollE" or
 * "CB", it moves itself horizontally away from that collider's center at up to one unit per
 * second.
 */
using UnityEngine;

/// <summary>
/// Enemy hit.
/// </summary>
public class EnemyHit : MonoBehaviour
{
	private Transform ourTransform;
	private EnemyStatus enemyStatus;
	// Use this for initialization
	void Start ()
	{
		ourTransform = this.gameObject.transform;
		enemyStatus = this.gameObject.GetComponent< EnemyStatus >();
	}
	
	void OnTriggerStay(Collider collider) 
	{
		if (enemyStatus.IsDead())
		{
			return;
		}
		if (collider.tag == "ECollE")
		{
			Vector3 pos = collider.gameObject.transform.position;
			Vector3 eneMyPos = ourTransform.position;
			Vector3 relativePosToEnemy = pos - eneMyPos;
			// Normalizing before clearing y shortens the push when the two objects are at
			// different heights.
			relativePosToEnemy.Normalize();
			relativePosToEnemy.y = 0.0f;
			ourTransform.position -= relativePosToEnemy*Time.deltaTime;
		}
		else if (collider.tag == "CB")
		{
			Vector3 pos = collider.gameObject.transform.position;
			Vector3 eneMyPos = ourTransform.position;
			Vector3 relativePosToEnemy = pos - eneMyPos;
			relativePosToEnemy.Normalize();
			relativePosToEnemy.y = 0.0f;
			ourTransform.position += (-relativePosToEnemy)*Time.deltaTime;
		}
	}
}
