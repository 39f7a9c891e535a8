/*
 * Turns a secondary touch pad into two virtual sticks and the arrow keys into a latched digital
 * pad, and exposes button properties that read key codes and joystick buttons through Input. Init
 * enables it only when SystemInfo.deviceModel contains one of two model strings; until then every
 * button property is false and the stick values stay zero. Update, called once per frame,
 * recomputes the touch sticks and then the arrow direction. The stick and arrow properties report
 * the result of the last Update, while the button properties query Input when they are read.
 */
using UnityEngine;

public class XperiaPlay
{
	
	bool _initialized = false;

	//stick vars
	bool _leftStickDown = false;
	bool _rightStickDown = false;
	
	bool _leftDown = false;
	bool _rightDown= false;
	bool _upDown =false;
	bool _downDown= false;

	
	bool _leftPressed = false;
	bool _rightPressed= false;
	bool _upPressed =false;
	bool _downPressed= false;
	
	
	//stick direction
	Vector2 _leftStickDirection= Vector2.zero;
	Vector2 _rightStickDirection= Vector2.zero;

	Vector2 _analogStickDirection = Vector2.zero;
	
	//stick position
	Vector2 _leftStickCenter = Vector2.zero;
	Vector2 _rightStickCenter = Vector2.zero;
	Vector2 _leftStickPosition= Vector2.zero;
	Vector2 _rightStickPosition= Vector2.zero;
	Vector2 _leftStickOrigin= Vector2.zero;
	Vector2 _rightStickOrigin= Vector2.zero;
	
	Vector2 _leftStickDistance= Vector2.zero;
	Vector2 _rightStickDistance= Vector2.zero;
	Vector2 _leftStickDelta= Vector2.zero;
	Vector2 _rightStickDelta= Vector2.zero;
	
	float _stickRadius= 0;
	float _leftStickForce= 0;
	float _rightStickForce= 0;
	
	public bool Initialized
	{
		get { return _initialized; }
	}
	
	public bool LeftStickDown
	{
		get { return _leftStickDown; }
	}
	public bool RightStickDown
	{
		get { return _rightStickDown; }
	}
	
	public Vector2 LeftStickDirection
	{
		get { return _leftStickDirection; }	
	}
	
	public Vector2 RightStickDirection
	{
		get { return _rightStickDirection; }	
	}
	
	public Vector2 LeftStickDelta
	{
		get { return _leftStickDelta; }		
	}
	
	public Vector2 RightStickDelta
	{
		get { return _rightStickDelta; }	
	}
	
	public float LeftStickForce
	{
		get { return _leftStickForce;}
	}
	
	public float RightStickForce
	{
		get { return _rightStickForce;}
	}
	
	public Vector2 AnalogStickDirection
	{
		get 
		{
			return _analogStickDirection;
		}
	}
	
	//analog stick input
	public bool UpArrowDown
	{
		get 
		{ 
			// Reports the held state latched in GetAnalogInput, whereas the matching Up property
			// asks Input directly for this frame's release.
			return _initialized && _upDown; 
		}
	}
	
	public bool UpArrowUp
	{
		get 
		{ 
			return _initialized && Input.GetKeyUp(KeyCode.UpArrow);	
		}
	}
	
	public bool DownArrowDown
	{
		get 
		{ 
			return _initialized && _downDown; 
		}
	}
	
	public bool DownArrowUp
	{
		get 
		{ 
			return _initialized && Input.GetKeyUp(KeyCode.DownArrow); 
		}
	}
	
	public bool LeftArrowDown
	{
		get 
		{ 
			return _initialized && _leftDown; 
		}
	}
		
	public bool LeftArrowkUp
	{
		get 
		{ 
			return _initialized && Input.GetKeyUp(KeyCode.LeftArrow); 
		}
	}
		
	public bool RightArrowDown
	{
		get 
		{ 
			return _initialized && _rightDown; 
		}
	}
	
	public bool RightArrowUp
	{
		get 
		{ 
			return _initialized && Input.GetKeyUp(KeyCode.RightArrow); 
		}
	}
	
	public bool LShoulderDown
	{
		get 
		{ 
			return _initialized && Input.GetKeyDown(KeyCode.LeftShift); 
		}
	}
		
	public bool LShoulderkUp
	{
		get 
		{ 
			return _initialized && Input.GetKeyUp(KeyCode.LeftShift); 
		}
	}
		
	public bool RShoulderDown
	{
		get 
		{ 
			return _initialized && Input.GetKeyDown(KeyCode.RightShift); 
		}
	}
	
	public bool RShoulderkUp
	{
		get 
		{ 
			return _initialized && Input.GetKeyUp(KeyCode.RightShift); 
		}
	}
		
	public bool XDown
	{
		get 
		{ 
			return _initialized && Input.GetKeyDown("joystick button 0");
		}
	}
	
	public bool XUp 
	{
		get 
		{ 
			return _initialized&& Input.GetKeyUp("joystick button 0");
		}
	}
	
	public bool SquareDown
	{
		get 
		{ 
			return _initialized && Input.GetKeyDown("joystick button 1"); 
		}
	}
	
	public bool SquareUp
	{
		get 
		{
			return _initialized && Input.GetKeyUp("joystick button 1");
		}
	}
	
	public bool TriangleDown
	{
		get 
		{ 
			return _initialized && Input.GetKeyDown("joystick button 2");
		}
		
	}
	
	public bool TriangleUp
	{
		get 
		{ 
			return _initialized && Input.GetKeyUp("joystick button 2");
		}
		
	}
	
	public bool CircleDown
	{
		get 
		{
			return _initialized && Input.GetKeyDown("joystick button 3");
		}
	}
	
	public bool CircleUp
	{
		get 
		{
			return _initialized && Input.GetKeyUp("joystick button 3");
		}
	}
	
	public bool SelectDown
	{
		get 
		{ 
			return _initialized && Input.GetKeyDown(KeyCode.Pause);
		}
	}
	
	public bool SelectUp
	{
		get 
		{ 
			return _initialized && Input.GetKeyUp(KeyCode.Pause);
		}
	}
	
	public bool StartDown
	{
		get 
		{ 
			return _initialized && Input.GetKeyDown(KeyCode.Return);
		}
	}
		
	public bool StartUp
	{
		get 
		{ 
			return _initialized && Input.GetKeyUp(KeyCode.Return);
		}
	}	
	
	
			
	public bool Init()
	{
		//only need this on the xperia play !
		if(SystemInfo.deviceModel.Contains("R800") || SystemInfo.deviceModel.Contains("Z1i"))
		{
			_initialized = true;
			if(AndroidInput.secondaryTouchEnabled)
			{
				// The radius is half the pad height less 10. For a pad 360 high this gives 170, a
				// left centre at (165, 185) and a right centre 165 in from the right edge at the
				// same height.
				_stickRadius= AndroidInput.secondaryTouchHeight* .5f - 10;
				
				_leftStickCenter = new Vector2(_stickRadius - 5, _stickRadius + 15);
				_rightStickCenter = new Vector2(AndroidInput.secondaryTouchWidth - _stickRadius + 5, _stickRadius + 15);
			}
			
			_leftStickForce = _rightStickForce = 0;
		}
	
		return _initialized;
	}
	
	public void Update()
	{
		if(_initialized)
		{
			//get touch input
			GetSecondaryTouchInput();
			
			GetAnalogInput();
		}
	}

	public string GetDebugString()
	{
		// Builds a text of the radius, pad size, stick positions, centres and forces for
		// debugging.
		string debugValue = _stickRadius.ToString() + " - " + AndroidInput.secondaryTouchWidth.ToString() + ", " + AndroidInput.secondaryTouchHeight.ToString() + "\n";
		debugValue +="Left Pos " +_leftStickPosition;
		debugValue +="Right Pos " + _rightStickPosition;	
		debugValue += "\nLeft Cent " + _leftStickCenter;
		debugValue += "\nLeft Pos" + _leftStickPosition;
		debugValue += "\nLeft Force " + LeftStickForce;
		debugValue += "\nRight Cen " + _rightStickCenter;
		debugValue += "\nRight Pos" + _rightStickPosition;
		debugValue += "\nRight Force " + RightStickForce;
		
		return debugValue;
	
	}

	void GetSecondaryTouchInput()
	{
		if(AndroidInput.secondaryTouchEnabled)
		{
			int touchCount = AndroidInput.touchCountSecondary;
			
			// The last frame's touch position becomes this frame's origin, so Delta is how far the
			// finger moved since last frame. Delta is zero on the first touch and once released.
			bool leftWasDown = _leftStickDown, rightWasDown = _rightStickDown;
			if(_leftStickDown) _leftStickOrigin = _leftStickPosition;
			else _leftStickDistance = _leftStickOrigin = Vector2.zero;
			
			if(_rightStickDown) _rightStickOrigin = _rightStickPosition;
			else _rightStickDistance = _rightStickOrigin= Vector2.zero;
			
			// Each frame starts with no stick held, so a stick that no touch claims this frame
			// reads as released, with zero force and direction.
			_leftStickDirection = _rightStickDirection= Vector2.zero;
			
			_leftStickForce = _rightStickForce = 0;
			_leftStickDown = _rightStickDown= false;
			
		
			// The first touch on the left half claims the left stick and the first on the right
			// half claims the right stick. Later touches on an already claimed half, and a touch
			// exactly on the midline, are ignored.
			for(int cnt = 0; cnt < touchCount; cnt++)
			{
				Touch tempTouch = AndroidInput.GetSecondaryTouch(cnt);
				Vector2 inputPosition = tempTouch.position;
				
				_leftStickDistance = _leftStickCenter - inputPosition;
				_rightStickDistance = _rightStickCenter - inputPosition;
				
				if(!_leftStickDown && inputPosition.x < AndroidInput.secondaryTouchWidth * .5f )
				{
					float stickDist= _leftStickDistance.magnitude;
						
					_leftStickPosition = inputPosition;
					_leftStickDown = true;
						
					// Force is the distance from the centre divided by the radius, capped at 1.
					// With radius 170, centre (165, 185) and a touch at (250, 100), the distance
					// vector is (-85, 85) with length about 120.2, so the force is about 0.71.
					_leftStickForce =  Mathf.Min(stickDist / _stickRadius, 1);
				
						// The zero check avoids normalizing a zero vector, so a touch exactly on
						// the centre leaves the direction at zero. Negating x turns the example
						// into a direction of about (0.71, 0.71): x follows the touch's offset
						// from the centre while y is flipped.
						if( stickDist != 0)
						{
							_leftStickDirection= _leftStickDistance.normalized;
							_leftStickDirection.x = -_leftStickDirection.x;
						}
				}
				else if(!_rightStickDown && inputPosition.x > AndroidInput.secondaryTouchWidth * .5f )
				{
					float stickDist= _rightStickDistance.magnitude;
						
					_rightStickPosition = inputPosition;
					_rightStickDown =  true;
						
					_rightStickForce =  Mathf.Min(stickDist / _stickRadius, 1);
						if( stickDist != 0)
						{				
							_rightStickDirection= _rightStickDistance.normalized;
							_rightStickDirection.x = -_rightStickDirection.x;
						}
				}
				else
				{
					//exced touch count
				}
			}
			
			_leftStickDelta = _leftStickDown && leftWasDown ? _leftStickPosition - _leftStickOrigin : Vector2.zero;
			_rightStickDelta = _rightStickDown && rightWasDown ? _rightStickPosition - _rightStickOrigin : Vector2.zero;
		}
	}
	
	void GetAnalogInput()
	{
		//leftarrow
		_leftPressed = Input.GetKeyDown(KeyCode.LeftArrow);
		_rightPressed = Input.GetKeyDown(KeyCode.RightArrow);
		_upPressed = Input.GetKeyDown(KeyCode.UpArrow);
		_downPressed = Input.GetKeyDown(KeyCode.DownArrow);
		
		// A press sets the held flag and a release clears it, so the flag stays set across the
		// frames in between. A press and release in the same frame leave it cleared.
		if(_leftPressed) _leftDown= true;
		if(_rightPressed) _rightDown= true;
		if(_upPressed) _upDown= true;
		if(_downPressed) _downDown= true;


		if(LeftArrowkUp) _leftDown = false;
		if(RightArrowUp) _rightDown= false;
		if(UpArrowUp) _upDown= false;
		if(DownArrowUp) _downDown= false;
		
		// Opposite keys cancel, so up with down gives y 0. A diagonal such as up with right gives
		// (1, 1), which is normalized to about (0.71, 0.71). Normalizing only when the vector is
		// non-zero keeps a released pad at (0, 0).
		_analogStickDirection =Vector2.zero;

		if(UpArrowDown) _analogStickDirection.y = _analogStickDirection.y + 1;
		if(DownArrowDown) _analogStickDirection.y = _analogStickDirection.y - 1;
		if(LeftArrowDown) _analogStickDirection.x = _analogStickDirection.x - 1;
		if(RightArrowDown) _analogStickDirection.x = _analogStickDirection.x + 1;

		if(_analogStickDirection.sqrMagnitude != 0)
			_analogStickDirection.Normalize();
	}	
}
