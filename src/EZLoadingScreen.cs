using UnityEngine;

/// <summary>
/// A full-screen fade: preload fades to black then loads the next level, and end load fades back
/// out.
/// </summary>
public class EZLoadingScreen : MonoBehaviour 
{
    private bool _active = false;
    
    private string next;
    private float timer;
    private bool preload;
    private int calls;
    
    public UIButton backgroundFade;
    public UIButton loadFade;
	
	public Camera cameraScale;
	
	float overTime = 1.0f;
	
	UnityEngine.Color startColor;
	UnityEngine.Color currentColor;
	
	public void Start()
	{
	}
	
	public void Init()
	{
		next = string.Empty;
		
		_active = false;
		
		backgroundFade.controlIsEnabled = true;
		loadFade.controlIsEnabled = true;
		
		startColor = currentColor = backgroundFade.color;
		
		startColor.a = currentColor.a = 0.0f;
		
		Hide(true);
	}
	
	/**
	 * Update
	 */	
	public bool UpdateLoadingScreen(float timeDelta)
	{
		// A zero delta, such as while paused, falls back to the fixed step so the fade still moves
		// forward.
		if (timeDelta == 0.0f)
		{
			timeDelta = Time.fixedDeltaTime;
		}
		// Update timer
        timer -= timeDelta;

        if (timer <= 0)
        {
            timer = 0;
            
            // When next is null no level loads; the screen starts its fade-out and the singletons
            // restart.
            if(preload)
            {
                //finished first fade, call load now
                if (calls <= 0)
                {
                    _active = false;
                    
                    if( next != null )
                    {
                        Application.LoadLevel( next ); // real load
                    }
                    else
                    {
                        ShowEndLoad();
                        //end of loading
                        LevelSpawnController.RestartSingeltons();
                    }
                }
                // Calls is set to 1, so the load runs once and later passes only keep counting
                // down.
                calls--;
            }
            else
            {
                _active = false;
                Hide(true);
                return true;
            }
        }
		
		if (preload)
		{
			// If we are pre-loading then fade to black
			currentColor.a = (overTime - timer) / overTime;
		}
		else
		{
			// If we are fading out we are fading out with a black background, which is something only visible in the menu
			currentColor.a = timer / overTime;
		}
		SetColor(currentColor);
		
		return false;
	}
		
	/**
	* isActive
	*/		
		
	public bool IsActive()
	{
		return _active;
	}
	
	/**
	 * Set Current Color
	 */
	public void SetColor(UnityEngine.Color color)
	{
		currentColor = color;
		backgroundFade.SetColor(color);
		loadFade.SetColor(color);
	}
	
	/**
	 * Pre Load - Fade new scene in
	 */
     
    public void ShowPreLoad( string next )
    {
        if (next == null)
		{
			SetColor(new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.0f)); // HACK
		}
		else
		{
			SetColor(startColor); // HACK
		}
        
        this.next = next;
        calls = 1;
        timer = overTime;
        preload = true;
        _active = true;
        
        Hide(false);
    }
	
	/**
	 * End Load - Fade screen out
	 */
	public void ShowEndLoad()
	{
		preload = false;
		_active = true;
		timer = overTime;

        Hide(false);
	}
	
	public void Hide(bool hide)
	{
		// The background stays hidden while the fade colour is black, whatever the hide argument
		// is.
		if (loadFade.Color.r == 0 && loadFade.Color.g == 0 && loadFade.Color.b == 0)
		{
			// Part of temporary hack
			backgroundFade.Hide(true);
		}
		else
		{
			backgroundFade.Hide(hide);
		}
		loadFade.Hide(hide);
	}
}
