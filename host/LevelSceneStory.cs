// The level's loading fade and intro story, built in code: the two fades, the skip button and the five slides.
using UnityEngine;

static partial class Scenes
{
	static void LevelStory()
	{
		GameObject loadingObject = Make.Obj("LoadingScreen", null);
		EZLoadingScreen loading = loadingObject.AddComponent<EZLoadingScreen>();
		loading.backgroundFade = Make.Button("BackgroundFade", loadingObject, null);
		loading.loadFade = Make.Button("LoadFade", loadingObject, null);
		loading.backgroundFade.color = Color.black;
		// Both fade buttons start black.
		loading.loadFade.color = Color.black;
		loading.cameraScale = Make.Camera("LoadingCamera", loadingObject, true);

		GameObject storyObject = Make.Obj("EZGuiStory", null);
		EZGuiStory story = storyObject.AddComponent<EZGuiStory>();
		story.TypeWriter = Make.Sound(storyObject, "TypeWriter", 0.3f);
		story.skipButton = Make.Button("Skip", Make.Obj("SkipPanel", storyObject), "SKIP");
		// The number of slides comes from the length of EZGuiStory's slideContainer array. That
		// array must already exist, because this loop only fills its slots.
		for (int i = 0; i < story.slideContainer.Length; i++)
		{
			// Slide names are one-based, so index 0 becomes "Slide1".
			GameObject slide = Make.Obj("Slide" + (i + 1), storyObject);
			UIButton background = Make.Button("Background", slide, string.Empty);
			AudioPlayQueue typing = background.gameObject.AddComponent<AudioPlayQueue>();
			// Each slide's background gets its own three typing-sound variants.
			typing.Sounds = new AudioSource[]
			{
				Make.Sound(background.gameObject, "TypeWriter1", 0.3f), Make.Sound(background.gameObject, "TypeWriter2", 0.25f),
				Make.Sound(background.gameObject, "TypeWriter3", 0.35f)
			};
			typing.SoundDelay = 2205;
			MeshRenderer plane = Make.Comp<MeshRenderer>("TextPlane", Make.Obj("Container", slide));
			plane.sharedMaterial = new Material();
			// The text plane is black at 0.6 alpha.
			plane.sharedMaterial.color = new Color(0f, 0f, 0f, 0.6f);
			story.slideContainer[i] = slide.transform;
		}
	}
}
