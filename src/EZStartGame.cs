/*
 * Loading step that counts a two-second timer down by the passed delta. When the timer runs out,
 * it loads the level named by the last Hide call, or returns MainMenu if that name is empty.
 * Otherwise it reports StartGame.
 */
using UnityEngine;

public class EZStartGame : MonoBehaviour
{
	public UIButton LoadingBtn;
	
	private float waitTimer;
	private string lvlName;
	
	private AudioSource myMusic; 
	
	public void Init( AudioSource mainMusic ) 
	{
		waitTimer = 2f;
		lvlName = string.Empty;

		myMusic = mainMusic;
	}
	
	public EZMainMenuController.MainMenuState StartGameUpdate( float timeDelta )
	{
		waitTimer -= timeDelta;
		
		if ( waitTimer < 0 )
		{
			waitTimer = 2f;
			
			if ( lvlName != string.Empty ) 
			{
				myMusic.Stop();
				Application.LoadLevel( lvlName );
			}
			else
			{
				return EZMainMenuController.MainMenuState.MainMenu;
			}
		}
		
		return EZMainMenuController.MainMenuState.StartGame;
	}
	
	public void Hide( bool status, string levelName )
	{
		lvlName = levelName;
		LoadingBtn.enabled = !status;
		LoadingBtn.controlIsEnabled = !status;
		LoadingBtn.Hide( status );
	}
}
