/*
 * Waits three seconds after start, then loads the StartMenu scene by name.
 */
using UnityEngine;
using System.Collections;

public class FirstSceneLoad : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		StartCoroutine("LoadMain");
	
	}
	
	IEnumerator LoadMain()
	{
		yield return new WaitForSeconds(3);
		Application.LoadLevel("StartMenu");
	}
}
