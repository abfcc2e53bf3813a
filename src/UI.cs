/*
 * Each frame, names the object clicked through the camera, empty if none, and sets the jump flag
 * for Jump.
 */
using UnityEngine;

public class UI : MonoBehaviour {

	public static string button = "";

	void Update () {
		RaycastHit hit;
		button = "";
		if (Input.GetButton("Fire1") && Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit)) {
			button = hit.transform.name;
		}
		if (button == "Jump") {
			Control.Jump = true;
		}
	}
}
