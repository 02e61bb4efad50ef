/*
 * Explode places a pooled explosion at the projectile's position and activates it, then hides the
 * projectile and returns it to the pool.
 */
using UnityEngine;

public class ShotgunProjectile : MonoBehaviour {

	public GameObject explosion;

	public void Explode(){
		GameObject expl = ObjectPool.current.GetObject(explosion);
		expl.transform.position = gameObject.transform.position;
		expl.SetActive(true);
		gameObject.SetActive(false);
		ObjectPool.current.PoolObject(gameObject);
	}
}
