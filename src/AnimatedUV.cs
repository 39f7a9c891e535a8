/*
 * Scrolls the shared material's main texture by scrollDirection units per second, in edit mode as
 * well as play mode. Because the shared material is written, every renderer using it scrolls
 * together.
 */
using UnityEngine;

//Animated UV

[ExecuteInEditMode]
public class AnimatedUV : MonoBehaviour 
{
	public Vector2 scrollDirection;
	Material sharedMaterial;
	Vector2 accumelatedScroll;

	void Start () 
	{
		sharedMaterial = gameObject.renderer.sharedMaterial;
	}

	void Update () 
	{
		accumelatedScroll += scrollDirection * Time.deltaTime;

		// Each axis is pulled back by a whole 10 once it passes ±10, which keeps the accumulated
		// float small.
		if (accumelatedScroll.x > 10.0f)
		{
			accumelatedScroll.x -= 10.0f;
		}
		else if (accumelatedScroll.x < -10.0f)
		{
			accumelatedScroll.x += 10.0f;
		}

		if (accumelatedScroll.y > 10.0f)
		{
			accumelatedScroll.y -= 10.0f;
		}
		else if (accumelatedScroll.y < -10.0f)
		{
			accumelatedScroll.y += 10.0f;
		}

		sharedMaterial.mainTextureOffset = accumelatedScroll;
		
	}
}
