// Stands in for EasyTouch's joystick event data: the host fills it and sends it with the
// On_Joystick* messages.
using UnityEngine;

public class MovingJoystick
{
	public Vector2 joystickAxis;
	public Vector2 joystickValue;
}
