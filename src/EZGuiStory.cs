/*
 * Plays a five-slide intro story over the loading screen. Init builds each slide from its
 * container's children and the text and duration at the same index, then hides the story until
 * Activate shows it and brings in slide 0. The owner calls StoryUpdate every frame. StoryUpdate
 * drives the current slide and shows the skip button once slide 0 is showing its story. When a
 * slide reports done, it moves to the next one. After the last slide or a skip, it starts the
 * loading screen's end fade. StoryUpdate returns true on the frame that fade finishes, after
 * tearing the story down.
 */
using UnityEngine;

public class EZGuiStory : MonoBehaviour 
{
	public UIButton skipButton;
	
	public AudioSource TypeWriter;
	
	public GameObject TextBackground;
	
	bool startStory = false;
	bool startBackgroundFade = false;
	bool skipStory = false;
	
	bool setToBlack = false;
	
	UnityEngine.Color color;
	
	// Amount of slides
	const int SlideCount = 5;
	
	float fadeInTimer = 0.0f;
	float alpha = 0.0f;
	
	EZLoadingScreen loadingScreen = null;
	GameObject player;
	
	EZStorySlide[] storySlide = new EZStorySlide[SlideCount];
	
	string[] storyText = new string[SlideCount];
	float[] timerText = new float[SlideCount];
	
	/// <summary>
	/// This must hold SlideCount transforms, each with a Background child and a
	/// Container/TextPlane child.
	/// </summary>
	public Transform[] slideContainer = new Transform[SlideCount];
	
	UIButton[] slides = new UIButton[SlideCount];
	
	/// <summary>
	/// Starts at -1 so the first Switch moves to slide 0.
	/// </summary>
	int currentSlide = -1;
	
	public void Start()
	{
		skipButton.gameObject.transform.parent.gameObject.SetActiveRecursively(false);
	}
	
	public void Init(EZLoadingScreen loadingScreen)
	{
		startBackgroundFade = false;
		setToBlack = false;
		
		this.loadingScreen = loadingScreen;
		loadingScreen.Hide(false);
		player = GameObject.FindGameObjectWithTag("Player");
		
		// Each text is passed to the slide at the same index, together with the value from
		// timerText at that index.
		storyText[0] = "..We were not safe. Had to move.\nWhole city full of them, a city of the dead.";
		timerText[0] = 6.0f;
		
		storyText[1] = "Got to the car. All in one piece.\nHad to leave. Get out before it is too late.";
		timerText[1] = 5.0f;
		
		storyText[2] = "The cabin, in the mountains, our holiday retreat, that \nwill be our safe haven. ";
		storyText[2] += "Packed the gun,\njust to be on the safe side.";
		timerText[2] = 8.0f;
		
		storyText[3] = "..It had spread, to even here. Need to reach the safety of the cabin\n";
		storyText[3] += "Can't let my wife and daughter, daddy's little sweetheart, be \nslaughtered.. or worse.";
		timerText[3] = 10.0f;
		
		storyText[4] = "Nowhere to run. They are soon upon us.\n";
		storyText[4] += "Hide the family in the bathroom and then send some of \nthese clowns back to their grave.";
		timerText[4] = 6.6f;

		
		for (int i = 0; i < SlideCount; ++i)
		{
			storySlide[i] = new EZStorySlide();
			slides[i] = slideContainer[i].gameObject.transform.FindChild("Background").gameObject.GetComponent<UIButton>();
			GameObject textContainer = slideContainer[i].gameObject.transform.FindChild("Container").FindChild("TextPlane").gameObject;

			AudioPlayQueue audio = slides[i].gameObject.GetComponent<AudioPlayQueue>();
			
			storySlide[i].Init(timerText[i], storyText[i], slides[i], textContainer, audio);
		}
		// The story stays inactive until Activate.
		gameObject.SetActiveRecursively(false);
		
		skipButton.AddInputDelegate(SkipDelegate);
		
		skipStory = false;
	}
	
	void SkipDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			skipButton.gameObject.transform.parent.gameObject.SetActiveRecursively(false);
			skipStory = true;
			// The skip button is only shown after slide 0 is running, so currentSlide is a valid
			// index here. StoryUpdate acts on skipStory once the slide reports done.
			storySlide[currentSlide].PlayerSkipped();
		}
	}
	
	public void DestroyStory()
	{
		gameObject.SetActiveRecursively(false);
		
		loadingScreen.gameObject.SetActiveRecursively(false);

		for (int i = 0; i < storySlide.Length; ++i)
		{
			storySlide[i].Delete();
		}
		
		LevelSpawnController.AudioControllerInstance.PlayAmbientFire(true);
	}
	
	public void Activate()
	{
		gameObject.SetActiveRecursively(true);
		Switch();
	}
	
	/// <summary>
	/// Returns true, and activates the player, when the index passes the last slide or a skip is
	/// pending. Otherwise it brings in the next slide and returns false.
	/// </summary>
	bool Switch()
	{
		if (currentSlide > 0)
		{
			storySlide[currentSlide].HideSlide(true);
		}
		
		currentSlide++;
		if (currentSlide > SlideCount-1 || skipStory == true)
		{
			player.active = true;
			
			return true;
		}
		storySlide[currentSlide].BringIn();
		
		return false;
	}
	
	bool FadeBackground(float timeDelta)
	{
		fadeInTimer -= timeDelta;
		
		alpha = fadeInTimer / 2.0f;
		
		color.a = alpha;
		loadingScreen.SetColor(color);
		
		if (fadeInTimer < 0.0f)
		{
			fadeInTimer = 0.0f;
			alpha = 0.0f;
			DestroyStory();
			return true;
		}
		
		return false;
	}
	
	public bool StoryUpdate(float deltaTime)
	{
		// The first time the current slide shows its story, the loading screen is set to black
		// once.
		if (setToBlack == false && storySlide[currentSlide].IsShowingStory())
		{
			loadingScreen.SetColor(UnityEngine.Color.black);
			setToBlack = true;
		}
		
		if (startBackgroundFade == true)
		{
			// Waits for the end fade started below to switch the loading screen inactive. The
			// story is then destroyed, and true is returned on that frame only.
			if (loadingScreen.IsActive() == false)
			{
				startBackgroundFade = false;
				DestroyStory();
				// done with scene
				return true;
			}
			
			return false;
		}
		
		storySlide[currentSlide].Update(2.0f, deltaTime);
		
		if (currentSlide == 0 && storySlide[currentSlide].IsShowingStory() && skipButton.gameObject.active == false)
		{
			skipButton.gameObject.transform.parent.gameObject.SetActiveRecursively(true);
		}
		
		if (storySlide[currentSlide].IsDone())
		{
			// Ending the story hides the skip button and starts the loading screen's end fade.
			// From the next call on, the startBackgroundFade branch above waits for that fade.
			if (Switch() || skipStory == true)
			{
				skipButton.gameObject.transform.parent.gameObject.SetActiveRecursively(false);
				
				color = UnityEngine.Color.black;
				startBackgroundFade = true;
				
				loadingScreen.ShowEndLoad();
				fadeInTimer = 2.0f;
				alpha = 1.0f;
			}
		}

		
		return false;
	}
}
