/*
 * Shows directional blood hit markers: Init creates one HitMarker for each of the content loader's
 * four blood markers and resets them, Hit activates one of them, and Update advances them all by
 * Time.deltaTime.
 */
using UnityEngine;

public class PlayerHitEffects 
{
	public const int MaxBlood = 4;

	EZGuiContentLoader contentLoader;
	HitMarker[] hitMarkers = new HitMarker[MaxBlood];

	public PlayerHitEffects()
	{

	}

	public void Init()
	{
		contentLoader = LevelSpawnController.EZContentLoader;

		for (int i = 0; i < MaxBlood; i++)
		{
			hitMarkers[i] = new HitMarker();
			hitMarkers[i].Initialize(contentLoader.BloodMarkers[i]);
		}

		Restart();
	}

	public void Restart()
	{
		for (int i = 0; i < MaxBlood; i++)
		{
			hitMarkers[i].Restart();
		}
	}

	public void Hit(Vector3 direction)
	{
		// The sign of x wins over z: (-1, 0, 1) activates marker 3, (0, 0, -2) activates marker 0,
		// and a zero vector activates none.
		if (direction.x < 0)
		{
			hitMarkers[3].Activate(direction);
		}
		else if (direction.x != 0)
		{
			hitMarkers[1].Activate(direction);
		}
		else if (direction.z < 0)
		{
			hitMarkers[0].Activate(direction);
		}
		else if (direction.z != 0)
		{
			hitMarkers[2].Activate(direction);
		}
	}

	public void Update()
	{
		for (int i = 0; i < MaxBlood; i++)
		{
			hitMarkers[i].Update(Time.deltaTime);
		}
	}
}
