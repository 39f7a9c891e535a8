/*
 * Picks the active controller from the saved steering index. It switches to an extra Xperia Play
 * controller while the device's navigation bar is visible. On such devices Awake appends that
 * controller as the last element of Controls, and Update swaps to it and back, remembering the
 * earlier index in previousStearing. OnDestroy writes previousStearing back into the options.
 */
using UnityEngine;
 
class ControlManager:MonoBehaviour
{
	public ControllerBase[] Controls;
	
	private Options.Controls ControlsInstance;
	private AndroidInputManager androidInputManager;
	
	/// <summary>
	/// The steering index to return to; Awake seeds it from the options.
	/// </summary>
	private int previousStearing = -1;

	private XperiaPlay xperiaPlay;

	private void Awake()
	{
		ControlsInstance = LevelSpawnController.OptionsInstance.controls;
		previousStearing = ControlsInstance.CurrentStrearing;

		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		xperiaPlay = androidInputManager.XperiaPlayInstace;

		// Copies the array into one a slot larger, so the appended controller always sits at the
		// last index.
		if (androidInputManager.IsXperiaPlay == true) {
			ControllerBase[] newControls = new ControllerBase[Controls.Length+1];
			for (int i=0; i<Controls.Length; i++)
			{
				newControls[i] = Controls[i];
			}

			GameObject newGameObject = new GameObject();
			ControlXperiaPlay newControlXperiaPlay = newGameObject.AddComponent<ControlXperiaPlay>();
			
			newControls[Controls.Length] = newControlXperiaPlay;
			Controls = newControls;
		}
		Controls[ControlsInstance.CurrentStrearing].Activate();
	}

	private void OnDestroy()
	{
		// Puts back the steering choice that was active before any automatic swap, so the options
		// object does not keep the Xperia Play index.
		ControlsInstance.CurrentStrearing = previousStearing;
	}

	public void Reset()
	{
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		xperiaPlay = androidInputManager.XperiaPlayInstace;
		Debug.Log(Controls.Length);
		for (int i=0; i<Controls.Length; i++)
		{
			Controls[i].Reset();
		}
	}
	
	public ControllerBase CurrentController
	{
		get {return Controls[ControlsInstance.CurrentStrearing];}
	}
	
	private void Update()
	{
		bool isNavigationBarDisplay = androidInputManager.IsNavigationVisible;

		if (androidInputManager.IsXperiaPlay == true)
		{
			if (isNavigationBarDisplay)
			{
				if (ControlsInstance.CurrentStrearing != Controls.Length-1)
				{
					// The old index is stored before switching so it can be restored when the bar
					// hides; the old controller is deactivated before the new one is activated.
					previousStearing = ControlsInstance.CurrentStrearing;
					ControlsInstance.CurrentStrearing = Controls.Length-1;
					Controls[previousStearing].Deactivate();
					Controls[ControlsInstance.CurrentStrearing].Activate();
				}
			}
			else if (ControlsInstance.CurrentStrearing == Controls.Length-1)
			{
				Controls[ControlsInstance.CurrentStrearing].Deactivate();
				ControlsInstance.CurrentStrearing = previousStearing;
				Controls[ControlsInstance.CurrentStrearing].Activate();
			}
		}
	}
}
