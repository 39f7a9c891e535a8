/*
 * Animates a falling camera. SetEndPosition records the starting pose and the target rotations.
 * Each Update call then slerps the rotation toward looking up and lerps the position down to a
 * height of 0.5. Update returns true only on the call where the fall finishes.
 */
using UnityEngine;

public class CameraRotation
{
	private Vector3 startPosition;
	private Vector3 endPosition;
	private Quaternion toRotation;
	private Quaternion toRotationTwist;
	private Quaternion toRotationTwistLeft;

	private Quaternion fromRotation;
	bool finished;
	private float fallTime;

	public CameraRotation() 
	{

	}

	public void SetEndPosition(Transform start,Vector3 end) 
	{
		finished = false;
		fallTime = 0f;
		fromRotation = start.rotation;
		toRotationTwist = Quaternion.LookRotation(Vector3.right);
		toRotationTwistLeft = Quaternion.LookRotation(-Vector3.right);
		toRotation = Quaternion.LookRotation(Vector3.up);
		startPosition = start.position;
		endPosition = start.position;
		endPosition.y = 0.5f;
	}
	
	public bool Update(Transform transform) 
	{
		if (!finished) {
			// t is read before fallTime advances and grows by fixedDeltaTime per call. The lerps
			// clamp at t = 1, but the fall only finishes once t passes 2. Example: with a step of
			// 0.02, that takes about 100 calls.
			float t = (fallTime)/2f;
			fallTime += Time.fixedDeltaTime*2f;
			
			transform.rotation = Quaternion.Slerp(fromRotation,toRotation,t);
			transform.rotation *= Quaternion.Slerp(fromRotation,toRotationTwist,t*0.25f)*Quaternion.Slerp(fromRotation,toRotationTwistLeft,t*0.25f);
			
			transform.position = Vector3.Lerp(startPosition,endPosition,t);
			
			if (t>2f) {
				finished = true;
				return true;
			}
		}
		return false;
	}
}
