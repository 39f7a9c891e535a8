/*
 * Holds inspector-assigned references to in-game GUI widgets, sounds and scene objects, with no
 * logic of its own. Other code reaches it through LevelSpawnController.EZContentLoader, as
 * EZGameOverMenu does for its panel, buttons and texts.
 */
using UnityEngine;

/// <summary>
/// EZ gui content loader.
/// </summary>
public class EZGuiContentLoader : MonoBehaviour
{	
	public Transform TopContainer;

	public Transform BottomContainer;
	
	public SpriteText PlayerFraseText;
	public SpriteText ReloadText;
	public SpriteText ScoreText;
	
	public UIProgressBar ProgressBar;
	public UIPanel ProgressBarPanel;
	
	public UIButton PauseButton;
	public UIButton ReloadButton;
	
	
	
	public UIPanel PauseMenuPanel;
	public UIButton PauseContainer;
	
	public UIButton RestartButton;
	public UIButton QuitToMainButton;
	public UIButton ResumeButton;
	
	public AudioSource ButtonClick;
	
	public UIPanel GameOverPanel;
	
	public UIButton RestartGameOver;
	public UIButton QuitToMainGameOver;
	public UIButton GameOverButton;
	public SpriteText PointText;
	public SpriteText KillsText;
	public SpriteText PlayerName;
	public SpriteText RoundText;
	/// <summary>
	/// The info strings take no part in any logic and only sit between groups of fields.
	/// </summary>
	public string info = "PLAYER INFORMATION HERE INGAME GUI";
	/// <summary>
	/// These arrays default to two slots, but inspector data replaces the array and may change its
	/// length.
	/// </summary>
	public UIButton[] WeaponIcons = new UIButton[2];
	public UIButton[] WeaponAmmo = new UIButton[2];
	public UIButton[] WeaponCrosshair = new UIButton[2];
	public string info2 = "PAUSE MENU INFORMATION";
	public string info21 = "GAME OVER INFORMATION";
	public GameObject PickupShow;
	public GameObject PickupShow2;
	public string info3 = "PICKUPS AND SPLATTER";
	/// <summary>
	/// Four slots by default, also replaceable from the inspector.
	/// </summary>
	public GameObject[] BloodMarkers = new GameObject[4];
	public string info4 = "MISC";
	public SpriteText WaveText;
	public SpriteText WaveTotalKilled;
}
