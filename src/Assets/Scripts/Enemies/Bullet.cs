/*
 * Moves along its local right axis at bulletSpeed units per second. Impact spawns the pooled
 * impact effect at its position, while the struck target deactivates and pools the bullet.
 */
using UnityEngine;

public class Bullet : MonoBehaviour 
{
	public GameObject impact;
	public float bulletSpeed = 10f;
	
	void Update () 
	{
		gameObject.transform.Translate (Vector3.right * bulletSpeed * Time.deltaTime);
	}
	
	public void Impact()
	{
        GameObject i = ObjectPool.current.GetObject(impact);
        i.transform.position = gameObject.transform.position;
        i.SetActive(true);
	}
}
