/*
 * Raises OnDeath with itself when a Char_TP object that CanHit enters its trigger; without
 * subscribers nothing happens.
 */
using UnityEngine;

public class NPC : MonoBehaviour, IInterractible {

	public event System.Action<IInterractible> OnDeath;

	void OnTriggerEnter (Collider other) {
		Char_TP player = other.GetComponent<Char_TP>();
		if (player != null && player.CanHit() && OnDeath != null) {
			OnDeath(this);
		}
	}

	public GameObject ReturnGameObject () {
		return gameObject;
	}
}
