/*
 * Fires when a horizontal ray from this enemy toward the player hits nothing on layer 8 within 25
 * units. It rechecks at most once per second, and a dead enemy never fires.
 */
using UnityEngine;

public class AttackToMoveTransition : FSMTransition
{
	private NavigationScript navigationScript;
	private Transform transform;
	private Transform targetTransform;
	private int layerMask;
	private float rayCastTimer = 1.0f;
	
	public AttackToMoveTransition(string fromState, string toState)
		: base(fromState, toState)
	{
	}
	
	public override void Startup() {
		// Zeroing the timer makes the first Update check at once, because any positive delta
		// drives it below zero.
		Restart();
		this.navigationScript = LevelSpawnController.NavigationInstance;
		this.transform = gameObject.transform;
		// The mask selects only layer 8 for the raycast.
		this.layerMask = 1 << 8;
		this.targetTransform = LevelSpawnController.PlayerInformationInstance.transform;
	}
	
	public override void Restart() {
		this.rayCastTimer = 0.0f;
	}
	
	public override bool Update(float timeDelta) {
		
		// Raycast interval is negative so re-evaluate
		this.rayCastTimer -= timeDelta;
		if (this.rayCastTimer < 0.0f) {
			// Returning here skips the timer reset, so a dead enemy is rechecked every frame.
			if (myEnemyKnowledge.IsDead) {
				return false;
			}
			
			this.rayCastTimer = 1.0f;
			Vector3 vecToPlayerWorld = (this.targetTransform.position - this.transform.position);
			vecToPlayerWorld.y = 0.0f;
			
			// Raycast has a valid direction
			if (vecToPlayerWorld.magnitude > 0.0f &&
				// Now we raycast; if nothing was hit, we've directly seen the player.
				(!this.navigationScript.Collision(
					this.transform.position, vecToPlayerWorld.normalized, 25.0f, this.layerMask)
				)) {
				return true;
			}
		}
		
		return false;
	}
	
}
