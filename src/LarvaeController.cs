/*
 * Pools four larvae made from a prototype. The constructor instantiates and initializes them,
 * links each back to this controller, stops them colliding with the player and hides them.
 * SpawnLarva reuses the first larva that is not alive. Update recounts the living larvae every
 * frame, and that count feeds HaveFreeLarvas, CanSpewLarva and AllLarvaDead. SetTimer sets the
 * spew cooldown and Update counts it down to zero. Restart must run before SpawnLarva, because it
 * fetches the wave controller that spawning uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class LarvaeController {

	private const int maxLarvas = 4;
	private int livingLarvas;
	/// <summary>
	/// Spew cooldown in seconds; CanSpewLarva allows spewing only once Update has clamped it to
	/// exactly zero.
	/// </summary>
	public float timer;
	private List<GameObject> larvae = new List<GameObject>();
	private WaveController waveController;

	public LarvaeController(GameObject prototype)
	{
		timer = 0f;
		for (int i=0; i<maxLarvas; i++)
		{
			larvae.Add(GameObject.Instantiate(prototype) as GameObject);
			// Each larva first gets its list position as its index; SpawnLarva later overwrites it
			// with the drop choice.
			larvae[i].GetComponent<Larva>().Initialize(i);
		}

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		for (int i=0; i<maxLarvas; i++)
		{
			larvae[i].GetComponent<Larva>().controller = this;

			Collider[] colliders = larvae[i].transform.GetComponentsInChildren<Collider>();
			foreach (Collider c in colliders)
			{
				// Both the child colliders and the root collider ignore the player's collider.
				Physics.IgnoreCollision(player.collider, c);
			}
			Physics.IgnoreCollision(player.collider, larvae[i].collider);
		}
		
		foreach (GameObject l in larvae)
		{
			l.SetActiveRecursively(false);
			ShowLarva(l, false);
		}
	}

	public void Restart()
	{
		timer = 0f;
		livingLarvas = 0;
		waveController = LevelSpawnController.WaveControllerInstance;
		foreach (GameObject l in larvae)
		{
			l.SetActiveRecursively(false); 
			ShowLarva(l, false);
		}
	}

	public void ShowLarva(GameObject larva, bool show)
	{
		Renderer[] rend = larva.GetComponents<Renderer>();
		foreach (Renderer r in rend)
		{
			r.enabled = show;
		}
	}


	public bool SpawnLarva(Vector3 spawnPosition, Vector3 direction, bool dropHealth)
	{
		// Uses the count from the last Update plus any spawns since; when the count equals the
		// pool size, nothing is spawned.
		if (larvae.Count == livingLarvas) {
			return false;
		} 

		direction.y = 0f;
		direction.Normalize();

		// Find an inactive larva.
		GameObject larva = null;
		foreach (GameObject l in larvae)
		{
			if (!(l.GetComponent<Larva>().Alive)) 
			{
				larva = l;
				break;
			}
		}

		// This should not happen.
		if (larva == null)
		{
			return false;
		}
		ListObject listObject = larva.GetComponent<ListObject>();
		// Larva.Death reads this index: 1 drops health and 0 drops ammo.
		listObject.Index = dropHealth ? 1 : 0;
		larva.SetActiveRecursively(true);
		ShowLarva(larva, true);
		// Asks the wave controller to add one for each larva spawned.
		waveController.AddOneToMaxText();
		larva.transform.position = spawnPosition;
		larva.transform.LookAt(larva.transform.position + direction);
		larva.GetComponent<Larva>().Spawn();

		// Counted at once, so a second spawn in the same frame sees this slot as taken before the
		// next recount.
		livingLarvas++;

		return true;
	}

	public Vector3 GetAvoidanceVector(GameObject currentLarva)
	{
		Vector3 avoidanceVector = Vector3.zero;

		return avoidanceVector;
	}

	public List<GameObject> GetLarvas ()
	{
		return larvae;
	}

	public bool AllLarvaDead()
	{
		return 0 == livingLarvas;
	}

	public void SetTimer(float time)
	{
		timer = time;
	}

	public bool HaveFreeLarvas()
	{
		return !(larvae.Count == livingLarvas);
	}

	public bool CanSpewLarva()
	{
		// Requires a free larva and a fully expired cooldown; Update clamps the timer to 0, so the
		// equality holds once the cooldown runs out.
		return HaveFreeLarvas() && (timer == 0f);
	}

	public void Update(float dt)
	{
		timer -= dt;
		if (timer < 0f)
		{
			timer = 0f;
		}

		// Recounts from the Alive flags, so larvae that died since the last frame free their slots
		// here.
		livingLarvas = 0;
		foreach (GameObject l in larvae)
		{
			if (l.GetComponent<Larva>().Alive) livingLarvas++;
		}
	}
}
