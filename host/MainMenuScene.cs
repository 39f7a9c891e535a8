// The scene "MainMenu", built in code: the objects the menu scripts find and the values their inspectors hold.
using UnityEngine;

static partial class Scenes
{
	/// <summary>
	/// The same constant names the registered scene and the menu's ApplicationName, so the menu
	/// always targets the scene registered below.
	/// </summary>
	public const string Level = "Game10COllisionIn";

	public static void Register()
	{
		// Each scene name is mapped to the method that builds that scene.
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene(Level, LevelScene);
	}

	// A modal Yes / No window, used as a prefab by the main menu and the level.
	public static GameObject ConfirmationWindow()
	{
		// Every call builds a separate window and returns it as a prefab.
		GameObject root = Make.Obj("ConfirmationWindow", null);
		EZConfirmationWindow window = root.AddComponent<EZConfirmationWindow>();
		window.background = Make.Button("Background", root, null);
		window.text = Make.Text("Question", root, string.Empty);
		// The buttons are ordered YES first, then NO.
		window.buttons = new UIButton[] { Make.Button("Yes", root, "YES"), Make.Button("No", root, "NO") };
		return Make.Prefab(root);
	}

	static void MainMenu()
	{
		// LevelScene also creates a LevelSpawnController, so each scene has its own.
		Make.Comp<LevelSpawnController>("LevelSpawnController", null);

		GameObject mainObject = Make.Obj("Main", null);
		EZMainMenu main = mainObject.AddComponent<EZMainMenu>();
		main.version = Make.Text("Version", mainObject, "VERSION 1.0");
		string[] captions = { "CONTINUE", "NEW GAME", "OPTIONS", "HOW TO PLAY", "CREDITS" };
		string[] names = { "Continue", "NewGame", "Options", "HowToPlay", "Credits" };
		// Names and captions pair up by index, five of each. main.buttons must already have at
		// least five slots.
		for (int i = 0; i < captions.Length; i++)
			main.buttons[i] = Make.Button(names[i], mainObject, captions[i]);
		main.PlacementContainers = Make.Containers(mainObject, 1);
		main.ConfirmationWindow = ConfirmationWindow();

		GameObject startObject = Make.Obj("StartGame", null);
		startObject.AddComponent<EZStartGame>().LoadingBtn = Make.Button("Loading", startObject, "LOADING");

		GameObject optionsObject = Make.Obj("OptionsMenu", null);
		EZOptions options = optionsObject.AddComponent<EZOptions>();
		options.backButton = Make.Button("OptionsBack", optionsObject, "BACK");
		options.background = Make.Comp<SimpleSprite>("OptionsBackground", optionsObject);
		options.PlacementContainers = Make.Containers(optionsObject, 1);
		options.PageNode = OptionsPages(optionsObject);

		GameObject howToObject = Make.Obj("HowToPlayMenu", null);
		EZHowToPlay howTo = howToObject.AddComponent<EZHowToPlay>();
		howTo.backButton = Make.Button("HowToPlayBack", howToObject, "BACK");
		howTo.background = Make.Comp<SimpleSprite>("HowToPlayBackground", howToObject);
		howTo.androidBackground = Make.Comp<SimpleSprite>("HowToPlayAndroid", howToObject);
		howTo.PlacementContainers = Make.Containers(howToObject, 1);

		GameObject creditsObject = Make.Obj("CreditsMenu", null);
		EZCreditsMenu credits = creditsObject.AddComponent<EZCreditsMenu>();
		credits.creditsPanel = Make.Comp<UIPanel>("CreditsPanel", creditsObject);
		credits.backButton = Make.Button("CreditsBack", creditsObject, "BACK");
		GameObject roller = Make.Obj("CreditsRoller", credits.creditsPanel.gameObject);
		string[] lines = { "CREDITS", "PROGRAMMING", "ART", "SOUND", "THANKS FOR PLAYING" };
		for (int i = 0; i < lines.Length; i++)
			Make.Text("Line" + i, roller, lines[i]).transform.localPosition = new Vector3(0f, -2f * i, 0f);
		credits.creditsRoller = roller.transform;
		credits.PlacementContainers = Make.Containers(creditsObject, 1);

		GameObject controllerObject = Make.Obj("MenuController", null);
		EZMainMenuController controller = controllerObject.AddComponent<EZMainMenuController>();
		// The panels are listed in the order main, start, options, how-to, credits. Each UIPanel
		// is added to the object that already holds that menu's script.
		controller.panels = new UIPanel[]
		{
			mainObject.AddComponent<UIPanel>(), startObject.AddComponent<UIPanel>(), optionsObject.AddComponent<UIPanel>(),
			howToObject.AddComponent<UIPanel>(), creditsObject.AddComponent<UIPanel>()
		};
		controller.MainMenuMusic = Make.Sound(controllerObject, "MainMenuMusic", 60f);
		controller.ApplicationName = Level;
	}

	// The options page and its controls page with the two control schemes' sliders.
	static EZOptionsPage OptionsPages(GameObject parent)
	{
		GameObject mainPageObject = Make.Obj("OptionsPage", parent);
		mainPageObject.AddComponent<UIPanel>();
		EZOptionsMainPage mainPage = mainPageObject.AddComponent<EZOptionsMainPage>();
		mainPage.buttons = new UIButton[] { Make.Button("Controls", mainPageObject, "CONTROLS") };
		mainPage.PlacementContainers = Make.Containers(mainPageObject, 1);

		GameObject controlsObject = Make.Obj("ControlsPage", parent);
		controlsObject.AddComponent<UIPanel>();
		EZControlsPage controls = controlsObject.AddComponent<EZControlsPage>();
		// The controls page has no sub-pages of its own. Its two control schemes are attached
		// below through Controllers.
		controls.Pages = new EZOptionsPage[0];
		controls.PlacementContainers = Make.Containers(controlsObject, 1);
		controls.ControllerText = Make.Text("ControllerText", controlsObject, string.Empty);
		controls.SwipeArea = Make.Button("SwipeArea", controlsObject, null);
		controls.ControlsLeft = Make.Button("ControlsLeft", controlsObject, "<");
		controls.ControlsRight = Make.Button("ControlsRight", controlsObject, ">");
		controls.SetToDefault = Make.Button("SetToDefault", controlsObject, "SET TO DEFAULT");
		controls.SetControlType = Make.Button("SetControlType", controlsObject, "SELECT");

		GameObject firstObject = Make.Obj("FirstController", parent);
		firstObject.AddComponent<UIPanel>();
		EZFirstController first = firstObject.AddComponent<EZFirstController>();
		first.PlacementContainers = Make.Containers(firstObject, 1);
		// The slider counts match the label arrays that follow: 2 left sliders and 4 right
		// sliders.
		first.LeftSliders = Sliders(firstObject, "LeftSlider", 2);
		first.RightSliders = Sliders(firstObject, "RightSlider", 4);
		first.LeftTexts = new SpriteText[] { Make.Text("LeftText0", firstObject, "SENSITIVITY"), Make.Text("LeftText1", firstObject, "DEAD ZONE") };
		first.RightTexts = new SpriteText[]
		{
			Make.Text("RightText0", firstObject, "SENSITIVITY"), Make.Text("RightText1", firstObject, "SPEED X"),
			Make.Text("RightText2", firstObject, "SPEED Y"), Make.Text("RightText3", firstObject, "DEAD ZONE")
		};
		first.LStick = Make.Button("LStick", firstObject, "LEFT STICK");
		first.RStick = Make.Button("RStick", firstObject, "RIGHT STICK");

		GameObject xperiaObject = Make.Obj("XperiaController", parent);
		xperiaObject.AddComponent<UIPanel>();
		EZXperiaController xperia = xperiaObject.AddComponent<EZXperiaController>();
		xperia.PlacementContainers = Make.Containers(xperiaObject, 1);
		// The second scheme has four sliders, one for each of its four labels.
		xperia.Sliders = Sliders(xperiaObject, "XperiaSlider", 4);
		xperia.Texts = new SpriteText[]
		{
			Make.Text("XperiaText0", xperiaObject, "ACCELERATION"), Make.Text("XperiaText1", xperiaObject, "SPEED X"),
			Make.Text("XperiaText2", xperiaObject, "SPEED Y"), Make.Text("XperiaText3", xperiaObject, "DEAD ZONE")
		};
		// The first scheme comes first, then the second.
		controls.Controllers = new EZControllerBase[] { first, xperia };

		// This links the options page to the controls page, which in turn links to both schemes.
		// The options page is the node that EZOptions receives.
		mainPage.Pages = new EZOptionsPage[] { controls };
		return mainPage;
	}

	/// <summary>
	/// This makes count sliders named name0 through name(count - 1). A count of zero returns an
	/// empty array.
	/// </summary>
	static UISlider[] Sliders(GameObject parent, string name, int count)
	{
		UISlider[] sliders = new UISlider[count];
		for (int i = 0; i < count; i++)
			sliders[i] = Make.Comp<UISlider>(name + i, parent);
		return sliders;
	}
}
