/*
 * A waypoint node's neighbours and its action, traffic and red-light flags.
 */
using UnityEngine;

public class WaypointNew : MonoBehaviour {

	public GameObject[] possibleNodes;
	public bool actionNode;
	public bool trafficNode;
	public bool redLight;
}
