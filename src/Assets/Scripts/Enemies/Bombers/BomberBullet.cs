/*
 * A bomb that climbs at 1.5 units per second, explodes on any collision, and can be shot down.
 * Trigger hits from player weapons lower its life and flash Animator layer 1 for 0.1 s. Update
 * notices life below 1 once, through the dead flag, and spawns the plain explosion instead of the
 * bomb explosion. Both deaths take their effect from ObjectPool and destroy this object.
 */
using UnityEngine;
using System.Collections;

public class BomberBullet : MonoBehaviour {

    public GameObject explosion;
    public GameObject bombExplosion;
    private Animator anim;
    public EnemyProperties enemy;
    bool dead;

    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        enemy = new EnemyProperties(0, 2, 0, 0, 0);
    }

	// Update is called once per frame
	void Update () 
	{
        gameObject.transform.Translate(Vector2.up * 1.5f * Time.deltaTime);
        // dead makes the shot-down death run only once, even though life stays below 1.
        if (enemy.life < 1 && !dead)
        {
            int randomChoice = Random.Range(0, 2);
            DifferentDeath(randomChoice);
            dead = true;
        }
	}

    void OnCollisionEnter2D(Collision2D col)
    {
        Explode();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Every branch requires life above 0, so hits after death are ignored. A projectile costs
        // 2 life and every other weapon costs 1; bullets and lazerProj are pooled, shotgun
        // projectiles are told to Explode, and a lazer is left active.
        if (col.tag == "bullet" && enemy.life > 0)
        {
            enemy.life--;
            // Weight 1 shows the hit layer; HitReset sets it back to 0 after 0.1 s.
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
            Bullet bullet = col.gameObject.GetComponent<Bullet>();
            bullet.Impact();
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }
        if (col.tag == "projectile" && enemy.life > 0)
        {
            enemy.life = enemy.life - 2;
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
        }
        if (col.tag == "lazer" && enemy.life > 0)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
        }
        if (col.tag == "shotGunProj" && enemy.life > 0)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1);
            ShotgunProjectile proj = col.gameObject.GetComponent<ShotgunProjectile>();
            proj.Explode();
            StartCoroutine("HitReset");
        }
        if (col.tag == "lazerProj" && enemy.life > 0)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }
    }

    /// <summary>
    /// A collision uses bombExplosion, while being shot down in DifferentDeath uses explosion.
    /// </summary>
    void Explode()
    {
        GameObject expl = ObjectPool.current.GetObject(bombExplosion);
        expl.transform.position = gameObject.transform.position;
        expl.SetActive(true);

        Destroy(gameObject);
    }

	void DifferentDeath(int option)
	{
        GameObject expl = ObjectPool.current.GetObject(explosion);
        expl.transform.position = gameObject.transform.position;
        expl.SetActive(true);
		Destroy (gameObject);
	}
	
	IEnumerator HitReset()
	{
		yield return new WaitForSeconds (.1f);
		anim.SetLayerWeight (1, 0);
	}
}
