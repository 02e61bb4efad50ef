/*
 * EnableGroup makes the group drift right at 2 units per second and starts each enemy's path in
 * turn.
 */
using UnityEngine;
using System.Collections;

public class GroupFollow : MonoBehaviour {

	public GameObject[] enemies;
	bool start;

	public void EnableGroup()
	{
		StartCoroutine("StartEnemies");
		start = true;
	}

	IEnumerator StartEnemies(){

		for(int i = 0; i < enemies.Length; i++){

			// The wait comes before each start, so enemy 0 begins after 3 s and enemy 1 after 6 s.
			yield return new WaitForSeconds(3f);

		if (enemies[i] != null) {
				Enemy01 enemy = enemies [i].GetComponent<Enemy01> ();
				enemy.StartPath ();
			}
		}
	}

	void Update(){
		if (start) {
			gameObject.transform.Translate (Vector2.right * 2f * Time.deltaTime);
		}
	}
}
