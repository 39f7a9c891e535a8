/*
 * Derives from the joystick and adds nothing, so it behaves exactly like it.
 */
using UnityEngine;

public class EZJoystickTap : EZJoystick 
{
	
}
