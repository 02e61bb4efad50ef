/*
 * After StartLazer, moves right at speed and bobs its y within 0.5 of the height it was given.
 */
using UnityEngine;

public class LazerProjectile : MonoBehaviour {

	public float speed;
	bool start;
	float min, max;

	void Update()
	{
		if (start) {
			gameObject.transform.Translate(Vector2.right * speed * Time.deltaTime);
			gameObject.transform.position = new Vector2(gameObject.transform.position.x, PingPong(Time.time * 1.5f, min, max));
		}
	}

	public void StartLazer(Transform lazerPos){

		min = lazerPos.position.y - 0.5f;
		max = lazerPos.position.y + 0.5f;

		start = true;
	}

	float PingPong(float aValue, float aMin, float aMax)
	{
		// A start y of 2 gives a range of 1.5 to 2.5: PingPong swings from 0 to 1, then 1.5 is
		// added.
		return Mathf.PingPong(aValue, aMax - aMin) + aMin;
	}
}
