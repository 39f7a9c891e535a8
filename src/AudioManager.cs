/*
 * Plays a named package's random clip on a caller's AudioSource and records that source as
 * occupied in the package. Every half second Update drops sources that have stopped playing from
 * all packages; Restart does the same at once and resets the timer.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	
	public AudioPackage[] Packages;
	private const float RemoveTime = 0.5f;
	private float elapsed;
	
	public void PlayPackage(string name, AudioSource source) {
		if(Packages != null) {
			
			
			bool foundPackage = false;
			
			// The loop does not stop at the first match, so each package with this name restarts
			// the same source in turn and the last one's clip is what plays.
			for(int pId = 0; pId < Packages.Length; pId++) {
				
				if(Packages[pId].Name == name) {
					
					//Stop activly playing sources
					if(source.isPlaying)
						source.Stop();
					
					foundPackage = true;
					int clipId = Random.Range(0, Packages[pId].Clips.Length);
					// The chosen clip is assigned even when it is null, and the source is recorded
					// only when the clip plays.
					if((source.clip = Packages[pId].Clips[clipId]) != null) {
						source.Play();
						Packages[pId].OccupyingSources.Add(source);
					} else {
						Debug.LogWarning("Package "+name+" had a null clip at index ["+clipId+"]");
					}
				}
			}
			
			if(!foundPackage) {
				Debug.LogWarning("Package "+name+" does not exist in AudioManager");
			}
		}
	}
	public void Restart() {
		elapsed = 0;
		for(int pId = 0; pId < Packages.Length; pId++) {
			//Check every occupationg source to see if there are any that arent playing anymore
			int ocId = 0;
			// The index advances only when nothing is removed, because RemoveAt shifts the next
			// source into the current slot.
			while(ocId < Packages[pId].OccupyingSources.Count) {
				if(!Packages[pId].OccupyingSources[ocId].isPlaying) {
					Packages[pId].OccupyingSources.RemoveAt(ocId);
				}
				else 
					ocId ++;
			}
		}
	}
	
	private void Update() {
		
		elapsed += Time.deltaTime;
		
		// Pruning runs at most once per 0.5 seconds of frame time.
		if(elapsed < RemoveTime) 
			return;
		elapsed = 0;
		
		for(int pId = 0; pId < Packages.Length; pId++) {
			//Check every occupationg source to see if there are any that arent playing anymore
			int ocId = 0;
			while(ocId < Packages[pId].OccupyingSources.Count) {
				if(!Packages[pId].OccupyingSources[ocId].isPlaying) {
					Packages[pId].OccupyingSources.RemoveAt(ocId);
				}
				else 
					ocId ++;
			}
		}
	}
}
