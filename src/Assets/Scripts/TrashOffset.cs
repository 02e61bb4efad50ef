/*
 * Keeps a row of trash segments scrolling right as one object. Each new clone is placed at the
 * previous clone's first child and parented here. A trash collider leaving this trigger is
 * replaced by a new segment and destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrashOffset : MonoBehaviour {

	private bool start;
	public GameObject trash;
	public GameObject InstPos;

	public float speed;

	void Start () {
		GameObject newTrash = Instantiate(trash, new Vector2(InstPos.transform.position.x, trash.transform.position.y),
		                           Quaternion.identity) as GameObject;
		newTrash.transform.SetParent(transform);
		// Later spawns copy this latest clone, so each segment lines up at the end of the one
		// before.
		trash = newTrash;
		InstPos = newTrash.transform.GetChild(0).gameObject;
	}
	
	void Update () {

		if(start == true){
			gameObject.transform.Translate (Vector2.right * speed * Time.deltaTime);
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.tag == "activator"){
			StartCoroutine("StartMove");
		}
	}

	IEnumerator StartMove(){
		// Movement begins five seconds after an activator entry, then never stops.
		yield return new WaitForSeconds(5);
		start = true;
	}
	
	void OnTriggerExit2D(Collider2D col){
		if(col.tag == "trash"){
			GameObject newTrash = Instantiate(trash, new Vector2(InstPos.transform.position.x, trash.transform.position.y),
			                           Quaternion.identity) as GameObject;
			newTrash.transform.SetParent(transform);
			trash = newTrash;
			InstPos = newTrash.transform.GetChild(0).gameObject;

			Destroy(col.gameObject);
		}        
	}
}
