/*
 * Lets a scene object report its death and hand back its GameObject.
 */
using UnityEngine;

public interface IInterractible {

	event System.Action<IInterractible> OnDeath;

	GameObject ReturnGameObject ();
}
