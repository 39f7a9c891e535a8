/*
 * Replaces the scene's lightmaps with textures from Resources at Awake. Each frame it advances the
 * audio controller, and it keeps doing so while the game is paused.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	private WaveController waveController;
	private AudioController audioController;

	public SceneManager()
	{
	}
	
	private void Awake()
	{
		LightmapData[] lightmapArray = LightmapSettings.lightmaps;
		LightmapData temp = null;
		if(lightmapArray.Length < 2)
			lightmapArray = new LightmapData[2]; //2 depends in how many lightmaps we have per scene
		for (int i = 0; i < lightmapArray.Length; i++)
		{
			temp = new LightmapData();
			// temp is new, so both textures are null and each slot always loads "LightmapFar-i"
			// and "LightmapNear-i" from Resources.
			if(temp.lightmapFar == null)
				temp.lightmapFar = Resources.Load("LightmapFar-" + i) as Texture2D;
			if(temp.lightmapNear == null)
				temp.lightmapNear = Resources.Load("LightmapNear-" + i) as Texture2D;
			lightmapArray[i] = temp;
		}
		LightmapSettings.lightmaps = lightmapArray;
	}

	private void Start()
	{
		audioController = LevelSpawnController.AudioControllerInstance;
		waveController = LevelSpawnController.WaveControllerInstance;	
	}
	
	// Update is called once per frame
	void Update ()
	{
		//this works so so
		if(Time.timeScale == 0)
		{
			// A timeScale of 0 makes deltaTime 0, so the fixed step keeps audio moving during a
			// pause.
			audioController.Update(Time.fixedDeltaTime);
			return;
		}

		audioController.Update(Time.deltaTime);
	}
}
