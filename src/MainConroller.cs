/*
 * Exposes the last-awoken instance globally with the player and bot controller; Start initialises
 * the bot controller.
 */
using UnityEngine;

public class MainConroller : MonoBehaviour {

	public static MainConroller Instance;
	public GameObject player;
	public BotController botController;

	public bool pause {
		get { return Control.Pause; }
	}

	void Awake () {
		Instance = this;
	}

	void Start () {
		botController.Init();
	}
}
