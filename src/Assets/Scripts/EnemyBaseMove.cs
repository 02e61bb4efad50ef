using UnityEngine;

public class EnemyBaseMove : MonoBehaviour {

	float speed;
	bool start = false;

	// Update is called once per frame
	void Update () {

		if (start) {
			transform.Translate (Vector3.right * speed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Changes how fast the enemy moves
	/// speed is different from spline speed.
	/// can use for slow motion affect
	/// </summary>
	/// <param name="newSpeed">New speed.</param>
	public void ChangeSpeed(float newSpeed){
		speed = newSpeed;
	}

	public void OnMove(){
		start = true;
	}

	public void StopMove(){
		start = false;
	}
}
