using UnityEngine;

public class AudioResources : MonoBehaviour {
	public AudioSource AmbientSound;
	public AudioSource AmbientFire;

	public AudioSource SafeClose;

	public AudioSource SafeOpen;

	//Sound array 
	public AudioSource[] sounds;

	// Indexs of sound packages. 

	//critical hit head yell sounds
	public int criticalHitHeadYellStartSounds;
	public int criticalHitHeadYellEndSounds;

	//critical hit body yell sounds
	public int criticalHitBodyYellStartSounds;
	public int criticalHitBodyYellEndSounds;

	// Use this for initialization
	void Awake() {
	
	}
	
	public void OnDestroy() {
		Debug.LogError("Audio Resource destroy");
		LevelSpawnController.ResetSingleTons();
	}

	/// <summary>
	/// Returns false when the source is already playing, so callers can retry later instead of
	/// cutting it off.
	/// </summary>
	public bool PlaySound(int index) {
		if(sounds[index].isPlaying) {
			return false;	
		}
		sounds[index].Play();
		return true;
	}

	public void StopSound(int index) {
		sounds[index].Stop();
	}
	
	public void StopAllSounds() {
		//Stop all sounds
		for(int i = 0; i < sounds.Length; ++i) {
			sounds[i].Stop();
		}

		AmbientFire.Stop();
		AmbientSound.Stop();
	}

	public void PlayAmbientSounds() {
	}
}
