/*
 * Plays the Sounds array in order, one source after another. Play starts the current entry; when
 * it stops, Update calls Next, which starts the following entry with SoundDelay passed as its play
 * delay. After the last entry the queue resets to the start and stops.
 */
using UnityEngine;

public class AudioPlayQueue : MonoBehaviour {
	public AudioSource[] Sounds;
	public int SoundDelay;
	
	int currentSound;
	AudioSource currentSource;
	bool queueIsPlaying;
	public bool IsPlaying {
		get { 
			if(currentSource == null) {
				return queueIsPlaying;
			}
			// queueIsPlaying covers the gap between sources, so the queue still counts as playing
			// while no source is sounding.
			return currentSource.isPlaying || queueIsPlaying; 
		}
	}
	
	public void Stop() {
		if(currentSource == null) 
			return;
		
		currentSource.Stop();
		currentSource = null;
		currentSound = 0;
		queueIsPlaying = false;
	}
	
	public void Play() {
		
		if(Sounds.Length == 0)
			return;
		
		// Play starts from currentSound, which Stop and the end of the queue reset to 0.
		Sounds[currentSound].Play();
		currentSource = Sounds[currentSound];
		queueIsPlaying = true;
	}
	
	void Next() {
		currentSound ++;
		if(currentSound >= Sounds.Length) {
			currentSource = null;
			currentSound = 0;
			queueIsPlaying = false;
		}
		else {
			currentSource = Sounds[currentSound];
			currentSource.Play((ulong)SoundDelay);
		}
	}
	
	public bool Done { get { return currentSound == Sounds.Length; } }
	
	public void Update() {
		if(currentSource == null || !queueIsPlaying)
			return;
		
		if(!currentSource.isPlaying) {
			Next();
		}
	}
}
