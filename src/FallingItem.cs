using UnityEngine;

/// <summary>
/// Drops the item under gravity-like acceleration until it rests at height 0.15.
/// </summary>
public class FallingItem : MonoBehaviour {
	
	
	
	private float fallSpeed;
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		if (this.gameObject.active)
		{
			if (this.gameObject.transform.position.y > 0.15f)
			{
				// Speed grows by 20 units per second, every second.
				fallSpeed += 20.0f*Time.fixedDeltaTime;
				
				float distance = Time.fixedDeltaTime*fallSpeed;
				// Don't let it go past the Plane
				if (this.gameObject.transform.position.y - 0.15f < distance)
				{
					distance = this.gameObject.transform.position.y - 0.15f;
					fallSpeed = 0.0f;
				}
				this.gameObject.transform.Translate(0.0f,-distance,0.0f);
			}
		}
	}
}
