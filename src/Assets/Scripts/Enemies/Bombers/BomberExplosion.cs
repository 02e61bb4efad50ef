/*
 * Deactivates this effect and returns it to the shared pool when GoPool is called.
 */
using UnityEngine;

public class BomberExplosion : MonoBehaviour 
{
    public void GoPool()
    {
        gameObject.SetActive(false);
        ObjectPool.current.PoolObject(gameObject);
    }
}
