/*
 * PoolBack deactivates this object and returns it to ObjectPool.current for reuse.
 */
using UnityEngine;

public class Impact : MonoBehaviour {


	void PoolBack(){

		gameObject.SetActive(false);
		ObjectPool.current.PoolObject (gameObject);
	}
}
