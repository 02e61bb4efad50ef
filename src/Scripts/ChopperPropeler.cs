/*
 * When PropellerFly is called, the object moves up at speed units per second, and a coroutine
 * destroys it three seconds later.
 */
using UnityEngine;
using System.Collections;

public class ChopperPropeler : MonoBehaviour {

	public float speed = 4f;
	bool fly;

	public void PropellerFly(){
		fly = true;
		StartCoroutine("FlyAway");
	}

	void Update(){
		if(fly){
			gameObject.transform.Translate(Vector2.up * speed * Time.deltaTime);
		}
	}

	IEnumerator FlyAway(){
		yield return new WaitForSeconds(3f);
		Destroy(gameObject);
	}
}
