/*
 * Keeps this object pinned to the transform passed to GetPos, copying its position and rotation on
 * enable and every frame; before GetPos it stays put.
 */
using UnityEngine;

public class LazerGunFollow : MonoBehaviour {

	Transform gunPos;

	public void GetPos(Transform bulletPos){

		gunPos = bulletPos;

	}

	void OnEnable(){

		if (gunPos != null) {

			gameObject.transform.position = gunPos.position;
			gameObject.transform.rotation = gunPos.rotation;
		}
	}

	// Update is called once per frame
	void Update () {

		if (gunPos != null) {
		
			gameObject.transform.position = gunPos.position;
			gameObject.transform.rotation = gunPos.rotation;
		}
	}
}
