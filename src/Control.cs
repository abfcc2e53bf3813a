/*
 * Holds game-wide static state: pause and jump flags, the energy total, and the last-awoken
 * instance.
 */
using UnityEngine;

public class Control : MonoBehaviour {

	public static Control control;
	public static bool Pause;
	public static bool Jump;
	public static int Energy = 100;
	public AudioClip soundOnJump;

	void Awake () {
		control = this;
	}

	public static void AddEnergy (int value) {
		Energy += value;
	}
}
