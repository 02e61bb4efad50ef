/*
 * EnablePath sends StartMove to each child, then moves the path right at speed units per second
 * until StopMove is called.
 */
using UnityEngine;

public class YellowPath : MonoBehaviour {

	public float speed = 2f;
	bool start;

	public void EnablePath(){
		for(int i = 0; i < transform.childCount; i++){
			transform.GetChild(i).gameObject.SendMessage("StartMove");
		}
		start = true;
	}

	public void StopMove(){
		start = false;
	}

	void Update(){
		if(start){
			gameObject.transform.Translate(Vector2.right * speed * Time.deltaTime);
		}
	}
}
