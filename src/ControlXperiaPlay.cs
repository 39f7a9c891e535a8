/*
 * Turns stick and analog input into the movement force, movement direction and rotation values
 * that ControllerBase holds. Activate must run before Update, because it fetches the input
 * instance and the thumbstick settings that CalculateForceB reads every frame. Movement ramps up
 * from zero while the left stick is held, and falls back to the analog stick otherwise. Aim speed
 * ramps at a user-set rate, is capped by the stick force shaped through a Bezier curve, and is
 * then scaled per axis by user settings.
 */
using UnityEngine;

internal class ControlXperiaPlay : ControllerBase
{
    AndroidInputManager androidInputManager;
    XperiaPlay xperiaPlay;
    BezierCurve aimCurve;

    Options.Controls.Thumbstick[] thumbsticks;

    Vector2 lastDirectionLeft = Vector2.zero;
    Vector2 lastDirectionRight = Vector2.zero;
    float speedRight = 0;
    float speedLeft = 0;

    /// <summary>
    /// Rate per second at which the left-stick cap speedLeft grows while held; starting from zero
    /// it reaches 1 after about 0.67 seconds.
    /// </summary>
    float acc = 1.5f;
    float deadZoneLeft = 0.2f;
    float deadZoneRight = 0.135f;

    public override void Awake()
    {
        ID = 1;
        aimCurve = new BezierCurve();
        // Control points for the aim response curve; the flat stretch from (0,0) to (0.1,0) damps
        // small stick forces.
        Vector2[] path = {
			new Vector2(0.00f, 0.00f),
			new Vector2(0.10f, 0.00f),
			new Vector2(0.50f, 0.5f),
			new Vector2(1, 1)
		};
        aimCurve.SetPath(path);
        base.Awake();
    }

    public override void Activate()
    {
        androidInputManager = LevelSpawnController.AndroidInputManagerInstance;
        xperiaPlay = androidInputManager.XperiaPlayInstace;
        thumbsticks = LevelSpawnController.OptionsInstance.controls.thumbsticks;
        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    public override bool Fire
    {
        get { return xperiaPlay.RShoulderDown; }
    }

    /// <summary>
    /// Rescales force so the dead zone maps to 0 and full force to about 1, clamped to 1. Example:
    /// force 0.6 with deadZone 0.2 gives 0.4 / 0.7999 ≈ 0.5, while force 0.1 gives 0. The 0.0001
    /// keeps the divisor above zero when deadZone is 1.
    /// </summary>
    float GetForce(float force, float deadZone)
    {
        force -= deadZone;

        if (force < 0)
        {
            force = 0;
        }
        else
        {
            force /= (1.0f - (deadZone + 0.0001f));
        }

        return Mathf.Min(1.0f, force);
    }

    void CalculateForceB()
    {
        if (xperiaPlay.LeftStickDown)
        {
            speedLeft += acc * Time.deltaTime;
            // Left force is boosted by 1.4 before the dead zone, so a stick force of about 0.71
            // already maps to 1. The result is then capped by the time ramp speedLeft.
            _movementForce = Mathf.Min(
                GetForce(xperiaPlay.LeftStickForce * 1.4f, deadZoneLeft), speedLeft);
                
            _movementDirection = xperiaPlay.LeftStickDirection;
        }
        else
        {
            speedLeft = 0;
            _movementDirection = Vector2.zero;
            _movementForce = 0;

            Vector2 analogDirection = xperiaPlay.AnalogStickDirection;

            if (analogDirection.sqrMagnitude == 0)
            {
                _movementDirection = Vector2.zero;
                _movementForce = 0;
            }
            else
            {
                _movementDirection = analogDirection;
                // Analog-stick movement has no ramp: any nonzero direction moves at full force.
                _movementForce = 1;
            }
        }

        if (xperiaPlay.RightStickDown)
        {
            // A negative dot means the stick turned more than 90 degrees, so the aim ramp restarts
            // from zero instead of carrying speed into the new direction.
            var dot = Vector2.Dot(lastDirectionRight, xperiaPlay.RightStickDirection);
            if (dot < 0)
            {
                speedRight = 0;
            }
            lastDirectionRight = xperiaPlay.RightStickDirection;
            // The ramp rate runs from 0.2 per second at an Acc setting of 0 to 2.0 per second at a
            // setting of 1.
            speedRight += (0.2f + thumbsticks[(int)Options.Controls.PlayerAction.Rotation]
                .GetData(ID, Options.Controls.Thumbstick.Acc) * (2.0f - 0.2f)) * Time.deltaTime;
            // Speed is capped by the curved stick force times 1.1. The dead zone is the user
            // Deadzone setting times 0.2, so a setting of 1 gives 0.2.
            speedRight = Mathf.Min(
                aimCurve.Interpolate(GetForce(xperiaPlay.RightStickForce * 1.1f,
                    thumbsticks[(int)Options.Controls.PlayerAction.Rotation]
                        .GetData(ID, Options.Controls.Thumbstick.Deadzone) * 0.2f)).y * 1.1f,
                speedRight);

            _rotationVector = lastDirectionRight*speedRight;
            // Each axis is scaled by 50 plus its Max setting times 250, so a setting of 0 gives 50
            // and a setting of 1 gives 300.
            _rotationVector.x *= 50.0f + thumbsticks[(int) Options.Controls.PlayerAction.Rotation]
                .GetData(ID, Options.Controls.Thumbstick.MaxX)*(300.0f - 50.0f);
            _rotationVector.y *= 50.0f + thumbsticks[(int) Options.Controls.PlayerAction.Rotation]
                .GetData(ID, Options.Controls.Thumbstick.MaxY)*(300.0f - 50.0f);
        }
        else
        {
            speedRight = 0;
            // Clearing the last direction gives the next press a zero dot on its first frame, so
            // that frame never resets the ramp.
            lastDirectionRight = Vector2.zero;
            _rotationVector = Vector2.zero;
        }
    }

    void Update()
    {
        CalculateForceB();
    }
}
