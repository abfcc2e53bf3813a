/*
 * Three seconds after Start, loads the objname asset, places it at reP with rotation reR, makes it
 * the controller's player, then destroys its own object.
 */
using UnityEngine;
using System.Collections;

public class Restart : MonoBehaviour {

	public Vector3 reP;
	public Vector3 reR;
	public string objname;

	IEnumerator Start () {
		yield return new WaitForSeconds(3.0f);
		GameObject player = (GameObject)Instantiate(Resources.Load(objname, typeof(GameObject)));
		player.transform.position = reP;
		player.transform.eulerAngles = reR;
		player.name = objname;
		MainConroller.Instance.player = player;
		Destroy(gameObject);
	}
}
