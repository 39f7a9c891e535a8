/*
 * Draws a full-screen background and a column of three texture buttons. Play loads the game scene,
 * Quit exits and Credits does nothing; after Play, the Credits texture is shown where the buttons
 * were.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour {
	//menu buttons
	public Texture Background;
	public Texture Play;
	public Texture Quit;
	public Texture Credits;
	//menu skin
	public GUISkin CustomSkin;
	//level loaded?
	private bool startedLevel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		GUI.skin = CustomSkin;
		
		// Places the column 200 pixels left of the right edge of the screen, whatever the screen
		// width.
		float menu_x = Screen.width - ( 0.25f * 800);
		float menu_y = 100.0f;
		
		float menu_w = 128.0f;
		float menu_h = 64.0f;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width,	Screen.height),	Background);
		
		if(!startedLevel)
		{
			if(GUI.Button(new Rect(menu_x,	menu_y,						menu_w,	menu_h),   	Play))
			{
				Application.LoadLevel("Game10COllisionIn");
				startedLevel = true;
			}
			
			// Each button sits one button-height (64) below the one before it.
			if(GUI.Button(new Rect(menu_x,  menu_y + ( 1 * menu_h), 	menu_w,	menu_h), 	Credits))
			{
			}
			
			if(GUI.Button(new Rect(menu_x,  menu_y + ( 2 * menu_h), 	menu_w,	menu_h), 	Quit))
			{
				Application.Quit();
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(menu_x,  menu_y,	menu_w, menu_h), Credits);
			// Every GUI pass after Play asks for the level again until the scene changes.
			Application.LoadLevel("Game10COllisionIn");
		}
	}
}
