/*
 * Destroy hides this effect and returns it to ObjectPool.current instead of destroying it.
 */
using UnityEngine;

public class JumpFx : MonoBehaviour {

	public void Destroy(){
		gameObject.SetActive(false);
		ObjectPool.current.PoolObject (gameObject);
	}
}
