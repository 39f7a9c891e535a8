/*
 * Modal dialog: Show sets the text and fades the text, buttons and background in over 0.25
 * seconds. A button tap or the back key then fades it out. When the fade-out ends, the result
 * delegate receives the tapped button's index, or buttons.Length for back, and the window
 * deactivates. Init must run first to hook the buttons and hide the window.
 */
using UnityEngine;

public class EZConfirmationWindow : MonoBehaviour {
	
	public SpriteText text;
	public UIButton[] buttons;
	public UIButton background;
	
	public delegate void ClickedDelegate(int result);
	
	private ClickedDelegate _delegate;
	
	/// <summary>
	/// Stays -1 from Show until the fade-out finishes, then holds the answer.
	/// </summary>
	private int _answere = -1;
	
	private bool _visible = false;
	
	private AndroidInputManager androidInputManager;
	
	private int _tempAnswere = -1;
	
	public void Init(ClickedDelegate del) {
		
		androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
		
		_answere = -1;
		
		_visible = false;
		
		_delegate = del;
		
		foreach(UIButton b in buttons) {
			b.AddInputDelegate(new EZInputDelegate(ClickAnswere));
		}
		
		gameObject.SetActiveRecursively(false);
		
		background.enabled = false;
	}
	
	public void SetResultDelegate(ClickedDelegate del) {
		_delegate = del;
	}
	
	private enum States {
		FADE_IN,
		FADE_OUT,
		IDLE
	}
	
	public bool Responsive() {
		return _state == States.IDLE;
	}
	
	private States _state;
	
	private float _fadeTime = 0.25f;
	
	private float _timer;
	
	public void Show(string text) {
		
		_state = States.FADE_IN;
		
		_answere = -1;
		
		_timer = 0;
		
		_visible = true;
		
		this.text.Text = text;
		
		// Runs one fade-in step so the colors get a low alpha before the object is activated.
		Update();
		
		// Reactivating the object also re-enables the buttons that ClickAnswere switched off.
		this.gameObject.SetActiveRecursively(true);
	}
	
	public void Hide() {
		_state = States.FADE_OUT;
		
	}
	
	public void Update() {
		
		switch(_state) {
			
		case States.IDLE:
			if(androidInputManager.BackDown) {
				_tempAnswere = buttons.Length;
				Hide();
			}
			break;
			
		case States.FADE_IN:
			
			float timeDelta = Time.deltaTime;
			// When Time.deltaTime is zero, as with a zero time scale, the fixed step keeps the
			// fade moving; at 0.02 per step, reaching 0.25 takes 13 steps.
			if(timeDelta == 0.0f)
				timeDelta = Time.fixedDeltaTime;
			
			_timer += timeDelta;
			
			if(_timer >= _fadeTime) {
				_timer = _fadeTime;
				_state = States.IDLE;
			}
			
			float alpha = _timer / _fadeTime;
			
			text.color.a = alpha;
			
			text.SetColor(text.color);
			
			foreach(UIButton b in buttons) {
				b.SetColor(text.color);
			}
			
			background.SetColor(text.color);
			
			break;
			
		case States.FADE_OUT:
			
			float timeDelta2 = Time.deltaTime;
			if(timeDelta2 == 0.0f)
				timeDelta2 = Time.fixedDeltaTime;
			
			// Counts down from the 0.25 that the fade-in clamped to, so the fade-out lasts as long
			// as the fade-in.
			_timer -= timeDelta2;
			
			if(_timer <= 0) {
				_timer = 0.0f;
				_state = States.IDLE;
				_answere = _tempAnswere;
				_delegate(_answere);
				_visible = false;
				gameObject.SetActiveRecursively(false);
			}
			
			float alpha2 = _timer / _fadeTime;
			
			text.color.a = alpha2;
			
			text.SetColor(text.color);
			
			foreach(UIButton b in buttons) {
				b.SetColor(text.color);
			}
			
			background.SetColor(text.color);
			
			
			break;
		}
	}
	
	public int Answere() {
		return _answere;
	}
	
	public bool Visible() {
		return _visible;
	}
	
	private void ClickAnswere(ref POINTER_INFO ptr) {
		
		if(_state != States.IDLE)
			return;
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {
			
			for(int i=0;i < buttons.Length;i++) {
				
				// Every button is switched off so no further tap registers, and the one that
				// matches the target sets the answer.
				buttons[i].transform.gameObject.active = false;
				
				if(buttons[i] == ptr.targetObj) {
					_tempAnswere = i;
				}
			}
			
			Hide();
		}
	}
	
}
