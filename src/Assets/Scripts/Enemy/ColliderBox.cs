/*
 * Boundary trigger that disposes of objects as they leave it. Bullet, lazer, lazerProj and
 * shotGunProj objects are deactivated and returned to ObjectPool, while enemy, FlameBase and
 * hardware objects are destroyed. Any other tag is left alone.
 */
using UnityEngine;

public class ColliderBox : MonoBehaviour
{	
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "bullet") {
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        } else if (col.tag == "enemy") {
            Destroy(col.gameObject);
        } else if (col.tag == "lazerProj") {
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        } else if (col.tag == "lazer") {
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        } else if (col.tag == "shotGunProj") {
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        } else if (col.tag == "FlameBase") {
            Destroy(col.gameObject);
        } else if (col.tag == "hardware") {
            Destroy(col.gameObject);
        }
    }
    /// <summary>
    /// Changes only the BoxCollider2D width and keeps the current height; for example, width 12 on
    /// a 10 by 3 box gives 12 by 3.
    /// </summary>
    public void SetColliderWidth(float width)
    {
        var collider = gameObject.GetComponent<BoxCollider2D>();
        collider.size = new Vector2(width, collider.size.y);
    }
}
