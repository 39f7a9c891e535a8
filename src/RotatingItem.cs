/*
 * Spins the object about Y at 50 degrees per second on each physics step while it is active.
 */
using UnityEngine;

public class RotatingItem : MonoBehaviour {

	void FixedUpdate () {
		if(gameObject.active)
		{
			gameObject.transform.Rotate(new Vector3(0, Time.deltaTime * 50f, 0));
		}
	}
}
