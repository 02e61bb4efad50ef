/*
 * Runs an enemy that waits until it touches a collider tagged "activator". After that it drifts
 * along its local right axis while creeping toward the player. It takes damage from five tagged
 * kinds of shot and, once life runs out, reports its score, may drop an item and a donut, spawns
 * its explosion and destroys itself. start gates both the movement in Update and all damage in
 * OnTriggerEnter2D. Update also checks life every frame and runs the death sequence once, guarded
 * by dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy20 : MonoBehaviour
{
    public EnemyProperties enemy;
    /// <summary>
    /// Set by the activator trigger and never cleared afterwards.
    /// </summary>
    bool start;
    Animator anim;
    Transform playerPos;
    bool dead;
    Collider2D col_obj;
    Rigidbody2D rig;
    /// <summary>
    /// GiveCharts reads indices 1 to 3, so this array needs at least four entries; entry 0 is never
    /// used.
    /// </summary>
    public GameObject[] charts;
    public GameObject shread;
    public GameObject explosion;

    public delegate void OnScore(int score);
    /// <summary>
    /// Static per class, so all Enemy20 instances share these subscribers, and Enemy19's event is a
    /// separate one.
    /// </summary>
    public static event OnScore onScore;

    public GameObject donut;
    /// <summary>
    /// True means no donut drops. Medals.onDonutInit can set it either way, and Player.onDonutGet
    /// sets it back to true.
    /// </summary>
    private bool giveDonut = true;

    /// <summary>
    /// Handlers are paired with the removals in OnDisable, which also runs on Destroy.
    /// </summary>
    void Awake()
    {
        Medals.onDonutInit += HandleonDonutInit;
        Player.onDonutGet += HandleonDonutGet;
    }

    void OnDisable()
    {
        Medals.onDonutInit -= HandleonDonutInit;
        Player.onDonutGet -= HandleonDonutGet;
    }


    void HandleonDonutInit(bool hasDonut)
    {
        giveDonut = hasDonut;
    }

    void HandleonDonutGet()
    {
        giveDonut = true;
    }

    /// <summary>
    /// Caches components and the transform tagged "Player". That object must exist when Start runs,
    /// because FindWithTag returns null otherwise and reading .transform then throws.
    /// </summary>
    void Start()
    {
        col_obj = gameObject.GetComponent<Collider2D>();
        rig = gameObject.GetComponent<Rigidbody2D>();
        // Update reads speed, life and points from this instance, replacing any inspector values.
        enemy = new EnemyProperties(0, 2, 0.7f, 0, 10);
        anim = gameObject.GetComponent<Animator>();
        playerPos = GameObject.FindWithTag("Player").transform;

        //shread set
        if (UnityEngine.Random.Range(0f, 1f) < 0.1f) { shread = ObjectPool.current.GetObject("ShreadsScale"); shread.name = "ShreadsScale"; }
        else { shread = ObjectPool.current.GetObject("Shreads"); shread.name = "Shreads"; }
        
        //explosion set
        explosion = ObjectPool.current.GetObject("SmallRedExplosion");
        // As with the shred roll above, which picks "ShreadsScale" about one time in ten, the
        // explosion is a pooled object fetched by name and passed back to GetObject on death.
        explosion.name = "SmallRedExplosion";

    }
    void Update()
    {
        // Movement runs only after activation and stops once dead is set.
        if (start && !dead)
        {
            // Translate works in local space by default, so the enemy moves along its own right
            // axis at enemy.speed units per second.
            gameObject.transform.Translate(Vector3.right* enemy.speed * Time.deltaTime);
            // MoveTowards then pulls it toward the player by at most 0.5 units per second without
            // passing the player, and the Vector2 result sets z to 0. Both steps apply every
            // frame, so their motions add.
            transform.transform.position = Vector2.MoveTowards(transform.transform.position, playerPos.position, 0.5f * Time.deltaTime);
        }
        // Runs once, on the first frame life is below 1. Destroy is deferred to the end of the
        // frame, so the sound and donut steps below still run.
        if (enemy.life < 1 && !dead)
        {

            onScore(enemy.points);
            GiveCharts();
            gameObject.layer = 11;
            DifferentDeath(Random.Range(0, 2));
            SoundManage.PlayExplosion();

            // Drops a donut only when giveDonut is false and a prefab is set, with an up-and-right
            // impulse of (3, 4.7).
            if(!giveDonut && donut != null)
            {
                GameObject donutObj = ObjectPool.current.GetObject(donut);
                donutObj.transform.position = gameObject.transform.position;
                Rigidbody2D rig = donutObj.GetComponent<Rigidbody2D>();
                donutObj.SetActive(true);
                rig.AddForce(new Vector2(3f, 4.7f), ForceMode2D.Impulse);
            }

            dead = true;
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {

        // Damage branches require life above 0 and start set; a collider has one tag, so at most
        // one of them matches.
        if (col.tag == "bullet" && enemy.life > 0 && start)
        {
            SoundManage.PlayEnemyHit();
            enemy.life -= 1;
            anim.SetLayerWeight(1, 1);
            // HitReset turns the layer 1 flash off after 0.1 seconds; overlapping hits leave the
            // first finishing coroutine to clear it.
            StartCoroutine("HitReset");
            Bullet bullet = col.gameObject.GetComponent<Bullet>();
            bullet.Impact();
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);

        }
        if (col.tag == "projectile" && enemy.life > 0 && start)
        {
            enemy.life -= 1;
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
        }
        // Lazer contact costs one life per trigger entry and leaves the lazer object active.
        if (col.tag == "lazer" && enemy.life > 0 && start)
        {
            SoundManage.PlayEnemyHit();
            enemy.life -= 1;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
        }
        // Shotgun projectiles are made to Explode instead of being pooled.
        if (col.tag == "shotGunProj" && enemy.life > 0 && start)
        {
            enemy.life -= 1;
            anim.SetLayerWeight(1, 1);
            ShotgunProjectile shotProj = col.gameObject.GetComponent<ShotgunProjectile>();
            shotProj.Explode();
            StartCoroutine("HitReset");
        }
        if (col.tag == "lazerProj" && enemy.life > 0 && start)
        {
            enemy.life -= 1;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);

        }
        // Touching an "activator" collider turns on movement and damage; no life check applies,
        // and later contacts change nothing.
        if (col.tag == "activator")
        {
            start = true;
        }
    }
    /// <summary>
    /// Spawns the pooled explosion and shreds where the enemy stands, plays its death clip and
    /// schedules the enemy's destruction.
    /// </summary>
    void DifferentDeath(int option)
    {
        GameObject explosionPart = ObjectPool.current.GetObject(explosion);
        explosionPart.transform.position = gameObject.transform.position;
        explosionPart.SetActive(true);
        anim.Play("BigDroidGreen_Dead");
        GameObject _shreadPart1 = ObjectPool.current.GetObject(shread);
        _shreadPart1.transform.position = gameObject.transform.position;
        _shreadPart1.SetActive(true);
        Destroy(gameObject);
    }
    void GiveCharts()
    {
        // r ranges over 0 to 3 because the integer upper bound is exclusive; 0 drops nothing, and
        // 1 to 3 spawn charts[r].
        int r = Random.Range(0, 4);
        switch (r)
        {
            case 0:
                break;
            case 1:
                GameObject item = ObjectPool.current.GetObject(charts[r]);
                item.transform.position = gameObject.transform.position;
                item.SetActive(true);
                Rigidbody2D itemRig = item.GetComponent<Rigidbody2D>();
                // Impulse (0.5, 1) * 4 = (2, 4) sends the item upward and a little to the right.
                itemRig.AddForce(new Vector2(0.5f, 1f) * 4, ForceMode2D.Impulse);
                break;
            case 2:
                GameObject item1 = ObjectPool.current.GetObject(charts[r]);
                item1.transform.position = gameObject.transform.position;
                item1.SetActive(true);
                Rigidbody2D itemRig1 = item1.GetComponent<Rigidbody2D>();
                itemRig1.AddForce(new Vector2(0.5f, 1f) * 4, ForceMode2D.Impulse);
                break;
            case 3:
                GameObject item2 = ObjectPool.current.GetObject(charts[r]);
                item2.transform.position = gameObject.transform.position;
                item2.SetActive(true);
                Rigidbody2D itemRig2 = item2.GetComponent<Rigidbody2D>();
                itemRig2.AddForce(new Vector2(0.5f, 1f) * 4, ForceMode2D.Impulse);
                break;
        }
    }

    /// <summary>
    /// Waits 0.1 seconds of scaled game time, then drops the hit layer weight back to 0.
    /// </summary>
    IEnumerator HitReset()
    {
        yield return new WaitForSeconds(0.1f);
        anim.SetLayerWeight(1, 0);
    }
}
