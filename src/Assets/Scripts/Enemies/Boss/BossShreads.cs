/*
 * A burst of glass pieces. Each time it is enabled, every piece gets a random impulse up and to
 * the right. After five seconds the pieces move back to the local origin, and the whole object is
 * deactivated and pooled for reuse.
 */
using UnityEngine;
using System.Collections;

public class BossShreads : MonoBehaviour
{
    public GameObject[] shreads;

    void OnEnable()
    {
        for (int i = 0; i < shreads.Length; i++)
        {
            Rigidbody2D rigBody = shreads[i].GetComponent<Rigidbody2D>();
            // x lies in 2.9–4 and y in 2.5–3.5, scaled by 0.7–3, so both force components are
            // always positive.
            rigBody.AddForce(new Vector2(Random.Range(2.9f, 4), Random.Range(2.5f, 3.5f)) * Random.Range(.7f, 3), ForceMode2D.Impulse);
        }
        StartCoroutine("PoolBack");
    }

    IEnumerator PoolBack()
    {
        yield return new WaitForSeconds(5f);
        for (int i = 0; i < shreads.Length; i++)
        {
            shreads[i].transform.localPosition = new Vector2(0, 0);
        }
        gameObject.SetActive(false);
        ObjectPool.current.PoolObject(gameObject);
    }
}
