/*
 * Packs the horizontal and vertical input axes into one Vector2.
 */
using UnityEngine;

public class JoystickTest : MonoBehaviour {

	public static Vector2 JoyXY () {
		return new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
	}
}
