/*
 * Shows a UIButton image as a marker when Activate is called, then fades it out over _overTime
 * seconds through Update(deltaTime) and hides it again. Activate is ignored while the marker is
 * already active.
 */
using UnityEngine;

class HitMarker
{
    bool _active = false;
    float _timer = 0;
    GameObject _image = null;
    UIButton _button = null;
    float _overTime   = 2f;

    public void Initialize(GameObject image)
    {
        _image = image;
        _button = _image.GetComponent<UIButton>();
        Restart();
    }

    public void Restart()
    {
        _button.Hide(true);
        _button.color = Color.white;
        _active = false;
    }

    public void Activate(Vector3 direction)
    {
        if (_active)
            return;

        _active = true;
        _button.Hide(false);
        _timer = _overTime;
    }

    public bool IsActive()
    {
        return _active;
    }

    public void Update(float deltaTime)
    {
        if (!_active)
        {
            // An inactive marker is re-hidden whenever its button is found visible.
            if(_button.IsHidden() == false)
                _button.Hide(true);
            return;
        }
        
        _timer -= deltaTime;
        if(_timer <= 0)
        {
            _timer = 0;
            Restart();
            return;
        }
        Color currentColor = _button.color;
        // Alpha is the timer divided by (_overTime - 1), capped at 1. With _overTime 2, the marker
        // stays opaque for the first second and then fades linearly to 0; for example, a timer of
        // 0.5 gives alpha 0.5.
        currentColor.a = Mathf.Min(1, _timer / (_overTime - 1f));
        _button.SetColor(currentColor);
    }
}
