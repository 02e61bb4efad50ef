/*
 * Deactivates this object and hands it back to the shared object pool.
 */
using UnityEngine;

public class ExplosionDestroy : MonoBehaviour {

    public void ObjectDestroy()
    {
        gameObject.SetActive(false);
        ObjectPool.current.PoolObject(gameObject);
    }
}
