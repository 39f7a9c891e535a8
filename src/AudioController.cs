/*
 * Plays game audio through the AudioResources component found by its tag. Init must run first.
 * Update(elapsed) is driven each frame to retry queued critical-hit yells and to advance music
 * fades. Music and fire ambience share a fade timer: StartFade sets it, and Update counts it down
 * while setting volumes from the remaining fraction. Sounds are addressed by index into
 * AudioResources.sounds, and each yell package holds a start/end index range.
 */
using UnityEngine;

public class AudioController {
	AudioResources resources;


	AudioPackageInstant criticalHitYellBodyPackage; 
	AudioPackageInstant criticalHitYellHeadPackage; 

	//Fade timer
	bool _fadeIn;
	/// <summary>
	/// Seconds left in the current fade; zero means no fade is running.
	/// </summary>
	float _fadeTimer;
	/// <summary>
	/// Full length of the current fade, used as the divisor for the volume fraction.
	/// </summary>
	float _fadeTime;

	public void Init() {
		// When the tagged object has no AudioResources, resources stays null and every public
		// method that checks it only logs an error.
		resources = GameObject.FindGameObjectWithTag("AudioResources").GetComponent<AudioResources>();
		if(resources == null) {
			Debug.LogError("Resource failed");
			return;
		}

		criticalHitYellBodyPackage = new AudioPackageInstant();
		criticalHitYellBodyPackage.Startup(resources.criticalHitBodyYellStartSounds, resources.criticalHitBodyYellEndSounds, resources);

		criticalHitYellHeadPackage = new AudioPackageInstant();
		criticalHitYellHeadPackage.Startup(resources.criticalHitHeadYellStartSounds, resources.criticalHitHeadYellEndSounds, resources);
	}

	public void Restart() {
		
	}

	public void StopAudioPlayback() {
		if(resources == null) {
			Debug.LogError("Resource failed");
			return;
		}
		resources.StopAllSounds();
	}

	public void Update(float elapsed) {
		if(resources == null) {
			Debug.LogError("Resource failed");
			return;
		}
		criticalHitYellHeadPackage.Update(elapsed);
		criticalHitYellBodyPackage.Update(elapsed);
		// The timer is clamped at zero, so the last fade step gets a fraction of exactly 0 or 1.
		if(_fadeTimer > 0) {
			_fadeTimer = Mathf.Max(0,_fadeTimer-elapsed);
			if(_fadeIn) {
				FadeInMusic();
			}
			else {
				FadeOutMusic();
			}
		}
	}

	public void Update()
	{

	}

	/***************************************************** CRITICAL HIT AUDIO ****************************************************/
	public void PlayCriticalHitHeadYell() {
		criticalHitYellHeadPackage.PlayIndex();
	}
	public void PlayCriticalHitBodyYell() {
		criticalHitYellBodyPackage.PlayIndex();
	}	
	/***************************************************** AMBIENT SOUNDS ****************************************************/
	public void PlayAmbientFire(bool play) {
		if(resources == null) {
			Debug.LogError("Resource failed");
			return;
		}
		if(!play) {
			resources.AmbientFire.Pause();
		} else {
			resources.AmbientFire.Play();
		}
	}
	public void PlayMusic(bool val) {
		if(resources == null) {
			Debug.LogError("Resource failed");
			return;
		}
		if(val) {
			if(!resources.AmbientSound.isPlaying) {
				resources.AmbientSound.Play();
			}
			if(!resources.AmbientFire.isPlaying) {
				resources.AmbientFire.Play();
			}
		} else {
			if(resources.AmbientSound.isPlaying) {
				resources.AmbientSound.Pause();
			}
			if(resources.AmbientFire.isPlaying) {
				resources.AmbientFire.Pause();
			}
		}
	}
	/// <summary>
	/// Both ambient sources are started first so that a fade-in is heard. The first volume is then
	/// set at once rather than on the next Update.
	/// </summary>
	public void StartFade(bool fadeIn, float time) {
		_fadeTimer = _fadeTime = time;
		_fadeIn = fadeIn;

		if(!resources.AmbientSound.isPlaying) {
			resources.AmbientSound.Play();
		}
		if(!resources.AmbientFire.isPlaying) {
			resources.AmbientFire.Play();
		}
		
		if(fadeIn) {
			FadeInMusic();
		}
		else {
			FadeOutMusic();
		}
	}
	void FadeInMusic() {
		// Volume rises as the timer runs out: with time 2 and 0.5 left, val is 0.75, so the
		// ambient sound is 0.375 and the fire is 0.75. The ambient sound always peaks at half
		// volume.
		float val = 1 - (_fadeTimer / _fadeTime);
		resources.AmbientSound.volume = val * 0.5f;
		resources.AmbientFire.volume = val;
	}	
	void FadeOutMusic() {
		float val = (_fadeTimer / _fadeTime);
		resources.AmbientSound.volume = val * 0.5f;
		resources.AmbientFire.volume = val;

		// A fade-out ends with val exactly 0 because of the clamp, and that pauses both sources
		// through PlayMusic(false).
		if(val == 0) {
			 PlayMusic(false);
		}
	}
	/***************************************************** SAFE ****************************************************/
	public void PlaySafeSound(bool open) {
		if(resources == null) {
			Debug.LogError("Resource failed");
			return;
		}
		// A close request is ignored while the close sound is still playing; an open request
		// always restarts the open sound.
		if(open) {
			resources.SafeOpen.Play();
		}
		else if(!resources.SafeClose.isPlaying) {
			resources.SafeClose.Play();
		}
	}






	//Helpers to simplify your life!
	private class AudioPackageControl {
		AudioResources resources;
		bool isStillTryingToPlay;
		float tryToPlayTimer;
		int minSounds, maxSounds;
		int currentIndex;

		public void Startup(int minSounds, int maxSounds, AudioResources resources) {
			this.minSounds = minSounds;
			this.maxSounds = maxSounds;
			this.resources = resources;
			isStillTryingToPlay = false;
			tryToPlayTimer = 0.3f;
		}

		public int PlayIndex(int index) {
			if(resources == null) {
				Debug.LogError("Resource failed");
				return -1;
			}
			if(index != -1){
				currentIndex = index;
				if(!resources.PlaySound(index)) {
					isStillTryingToPlay = true;
				}
				return index;
			}
			else {
				currentIndex = UnityEngine.Random.Range(minSounds, maxSounds);
				if(!resources.PlaySound(currentIndex)) {
					isStillTryingToPlay = true;
				}
				return currentIndex;
			}
		}

		public void Update(float timeDelta) {
			if(isStillTryingToPlay) {
				tryToPlayTimer -= timeDelta;
				if(tryToPlayTimer < 0) {
					isStillTryingToPlay = false;
					tryToPlayTimer = 0.3f;
					PlayIndex(currentIndex);
				}
			}
		}

		public void StopSound(int index) {
			if(resources == null) {
				Debug.LogError("Resource failed");
				return;
			}
			if(index != -1)
			{
				resources.StopSound(index);
			}
		}


	}

	/// <summary>
	/// Plays a random sound from the index range [minSounds, maxSounds). If that source is busy, it
	/// retries 0.3 seconds later with a new pick.
	/// </summary>
	private class AudioPackageInstant 
	{
		AudioResources resources;
		bool isStillTryingToPlay;
		float tryToPlayTimer;
		int minSounds, maxSounds;
		int currentIndex;
		
		public void Startup(int minSounds, int maxSounds, AudioResources resources) {
			this.minSounds = minSounds;
			this.maxSounds = maxSounds;
			this.resources = resources;
			isStillTryingToPlay = false;
			tryToPlayTimer = 0.3f;
		}

		public void PlayIndex() {
			if(resources == null) {
				Debug.LogError("Resource failed");
				return;
			}

			// Random.Range on ints leaves out maxSounds. A repeat of the last index is moved to
			// the next index, wrapping round to minSounds.
			int nextIndex = UnityEngine.Random.Range(minSounds, maxSounds);
			
			// Example: with min 2, max 5 and last index 4, a pick of 4 becomes 5, which is not
			// below 5, so it wraps to 2.
			if(maxSounds > 1 && nextIndex == currentIndex) {
				nextIndex = nextIndex+1 < maxSounds ? nextIndex+1 : minSounds;
			}
			currentIndex = nextIndex;
			// PlaySound returns false when the source is already playing, which arms the retry
			// counted down in Update.
			if(!resources.PlaySound(currentIndex)) {
				isStillTryingToPlay = true;
			}
		}

		/// <summary>
		/// The timer counts down only while a retry is pending and is reset to 0.3 before the next
		/// attempt. A busy source therefore retries every 0.3 seconds until a play succeeds.
		/// </summary>
		public void Update(float timeDelta) {
			if(isStillTryingToPlay) {
				tryToPlayTimer -= timeDelta;
				if(tryToPlayTimer < 0) {
					isStillTryingToPlay = false;
					tryToPlayTimer = 0.3f;
					PlayIndex();
				}
			}
		}
	}
}
