/*
 * Activate starts movement on the linked enemy through whichever of its Enemy36, Enemy40 or
 * Enemy43 components it carries; a missing enemy does nothing.
 */
using UnityEngine;

public class JumpersPath : MonoBehaviour {

	public GameObject enemy;

	public void Activate()
	{

		if (enemy != null) {

			if (enemy.GetComponent<Enemy36> () != null) {
				Enemy36 enemy36 = enemy.GetComponent<Enemy36> ();
				enemy36.StartMove ();
			}

			if (enemy.GetComponent<Enemy40> () != null) {
				Enemy40 enemy40 = enemy.GetComponent <Enemy40> ();
				enemy40.StartMove ();
			}

			if (enemy.GetComponent<Enemy43> () != null) {
				Enemy43 enemy43 = enemy.GetComponent <Enemy43> ();
				enemy43.StartMove ();
			}
			
		}
	}
}
