// Stand-in for NGUI's joystick widget (UIJoystick): the stick's offset, -1 to 1 on each axis,
// which the host sets from the player's stick or WASD input and the player reads every frame.
using UnityEngine;

public class UIJoystick : MonoBehaviour
{
	public Vector2 position;
}
