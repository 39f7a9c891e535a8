/*
 * Wraps Android input state for the game. Init runs once: it sets the UI drag threshold, reads the
 * current activity's resource Configuration through the Unity Java bridge, and creates and
 * initializes an XperiaPlay helper. The cached Configuration feeds IsNavigationVisible. The back
 * and menu key properties return false until Init has run. Update forwards to the helper only once
 * the helper reports itself initialized, so calling it before Init does nothing.
 */
using UnityEngine;

public class AndroidInputManager
{
    /// <summary>
    /// These values are compared only against the integer read from the Configuration in
    /// IsNavigationVisible.
    /// </summary>
    static int NAVIGATIONHIDDEN_UNDEFINED = 0;
    static int NAVIGATIONHIDDEN_NO = 1;
    static int NAVIGATIONHIDDEN_YES = 2;
    
    bool _initialized;

    XperiaPlay          _xperiaPlay;

    AndroidJavaObject   _currentConfig;

	public void Init()
	{
        if(!_initialized)
        {
            UIManager.instance.dragThreshold = 16f;

            // The Configuration is fetched only when not already cached, through
            // UnityPlayer.currentActivity, then getResources(), then getConfiguration().
            if(_currentConfig == null)
                using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                    _currentConfig = androidJavaObject.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
                }

            _xperiaPlay = new XperiaPlay();
            _xperiaPlay.Init();

            _initialized = true;
        }   
	}

    public bool Initialized
    {
        get
        {
            return _initialized;
        }
    }

    public XperiaPlay XperiaPlayInstace
    {
        get 
        {
            return _xperiaPlay;
        }
    }

    public bool IsXperiaPlay
    {
        get
        {
            return _xperiaPlay != null && _xperiaPlay.Initialized;
        }
    }

    public bool IsNavigationVisible
    {
        get 
        {
            if (!_initialized)
                return false;
            
            // The hardKeyboardHidden field is read by default. navigationHidden is used instead
            // only when the OS string contains ".E." and the device is an Xperia Play. Only a
            // value equal to NAVIGATIONHIDDEN_NO yields true; every other value, including
            // unrecognised ones, yields false.
            int id = _currentConfig.Get<int>("hardKeyboardHidden");
            if (SystemInfo.operatingSystem.Contains(".E.") && IsXperiaPlay)
                id = _currentConfig.Get<int>("navigationHidden");
            
            if (id == NAVIGATIONHIDDEN_NO) //Not hidden, so the navigation is visible
                return true;
            else if (id == NAVIGATIONHIDDEN_YES) //Hidden
                return false;    
            else if (id == NAVIGATIONHIDDEN_UNDEFINED)
                return false;                
                                                                
            return false;
        }
    }

    /// <summary>
    /// Each key query includes the Initialized check, so callers need no separate guard before
    /// Init.
    /// </summary>
    public bool BackDown { get{ return Initialized && Input.GetKeyDown(KeyCode.Escape); }}
    public bool BackUp { get{ return Initialized && Input.GetKeyUp(KeyCode.Escape); }}
    public bool MenuDown { get{ return Initialized && Input.GetKeyDown(KeyCode.Menu); }}
    public bool MenuUp { get{ return Initialized && Input.GetKeyUp(KeyCode.Menu); }}

    public string GetXperiaDebugString()
    {
        if (IsXperiaPlay)
            return _xperiaPlay.GetDebugString();
        return "This ain't a Xperia Play";
    }

    public void Update()
    {
        if (IsXperiaPlay)
            _xperiaPlay.Update();
    }
}
