/*
 * Runs a droid that does nothing until it touches an activator. After that it slides with its
 * Parent transform and first drifts toward LowerPos, then bobs between pos1 and pos2, then speeds
 * up, slows and reverses out. Two coroutines drive it, MoveIn and Moveout; they change enemy.speed
 * and the move flag, and Update reads both each frame to pick its motion. Alongside this,
 * PrepareShoot plays the shoot animation every 2 s until Moveout or death stops it, and Shoot
 * drops a pooled bullet. Damage, score, pickups and death work as in the other enemies, with the
 * added step of stopping PrepareShoot by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy41 : MonoBehaviour
{
    public delegate void OnScore(int score);
    public static event OnScore onScore;

    public EnemyProperties enemy;
    bool start;
    /// <summary>
    /// False before MoveIn finishes and false again once Moveout ends; together with start it
    /// decides which branch of Update runs.
    /// </summary>
    bool move;   
    public Animator anim;
    bool dead;
    Collider2D col_obj;
    private Rigidbody2D rig;
    public GameObject[] charts;
    public GameObject bullet;
    public GameObject bulletPos;
    public GameObject explosion;
    public GameObject shread;

    /// <summary>
    /// Exactly one of down and up is true at any time, starting with down, so the first bob heads
    /// for pos2.
    /// </summary>
    bool down = true;
    /// <summary>
    /// Parent carries the enemy sideways at enemy.speed. The enemy's own moves toward LowerPos,
    /// pos1 and pos2 use a fixed 3 units per second.
    /// </summary>
    public Transform Parent;
    public Transform LowerPos;
    public Transform pos1;
    public Transform pos2;
    bool up;
    bool goStreat;

    public GameObject donut;

    bool giveDonut = true;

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

    void Start()//start the enemy
    {
        col_obj = gameObject.GetComponent<Collider2D>();
        rig = gameObject.GetComponent<Rigidbody2D>();
        // Sets the life, speed and points that this class reads; the values differ from those in
        // Enemy40.
        enemy = new EnemyProperties(0, 3, 0.5f, 0, 20);
        anim = gameObject.GetComponent<Animator>();

        if (Random.Range(0f, 1f) < 0.1f)
        {
            shread = ObjectPool.current.GetObject("ShreadsScale");
            shread.name = "ShreadsScale";
        }
        else
        {
            shread = ObjectPool.current.GetObject("Shreads");
            shread.name = "Shreads";
        }
        
        explosion = ObjectPool.current.GetObject("BigRedExplosion");
        explosion.name = "BigRedExplosion";
    }

    void Update()
    {
        //after it reaches activator
        if (start && !dead && !move)
        {
            // Runs after the activator and before MoveIn completes. It runs again after Moveout
            // clears move, and by then speed is negative, so the Parent heads back along -x while
            // the enemy returns toward LowerPos.
            Parent.transform.Translate(Vector3.right * enemy.speed * Time.deltaTime);
            gameObject.transform.position = Vector2.MoveTowards(gameObject.transform.position, new Vector2(LowerPos.position.x, LowerPos.position.y), 3 * Time.deltaTime);
        }
        else if (move && !dead)
        {
            Parent.transform.Translate(Vector3.right * enemy.speed * Time.deltaTime);

            // goStreat starts false and is never set in this class, so bobbing runs whenever move
            // is true.
            if (!goStreat)
            {
                if (down && !dead)
                {
                    transform.position = Vector2.MoveTowards(transform.position, pos2.position, 3 * Time.deltaTime);
                }
                else if (up && !dead)
                {
                    transform.position = Vector2.MoveTowards(transform.position, pos1.position, 3 * Time.deltaTime);
                }
            } 
        }

        if (enemy.life < 1 && !dead)
        {
            // Fires once per enemy because dead is set at the end of this block.
            onScore(enemy.points);
            GiveCharts();
            gameObject.layer = 11;
            DifferentDeath(Random.Range(0, 2));
            // PrepareShoot was started by its string name, so it must be stopped by the same name.
            // The deferred Destroy also ends every coroutine on this object at the end of the
            // frame.
            StopCoroutine("PrepareShoot");
            SoundManage.PlayExplosion();

        if (!giveDonut)
            {
                if (donut != null)
                {
                    var temp = ObjectPool.current.GetObject(donut);
                    temp.transform.position = gameObject.transform.position;
                    Rigidbody2D tempRig = temp.GetComponent<Rigidbody2D>();
                    temp.SetActive(true);
                    tempRig.AddForce(new Vector2(3, 4.7f), ForceMode2D.Impulse);
                }
            }

            dead = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "bullet" && enemy.life > 0 && start)
        {
            SoundManage.PlayEnemyHit();
            enemy.life--;
            anim.SetLayerWeight(1, 1.0f);
            StartCoroutine("HitReset");
            var bullet = col.gameObject.GetComponent<Bullet>();
            bullet.Impact();
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }

        if (col.tag == "projectile" && enemy.life > 0 && start)
        {
            enemy.life--;
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1.0f);
            StartCoroutine("HitReset");
        }

        if (col.tag == "lazer" && enemy.life > 0 && start)
        {
            SoundManage.PlayEnemyHit();
            enemy.life--;
            anim.SetLayerWeight(1, 1.0f);
            StartCoroutine("HitReset");
        }

        if (col.tag == "shotGunProj" && enemy.life > 0 && start)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1.0f);
            var shot = col.gameObject.GetComponent<ShotgunProjectile>();
            shot.Explode();
            StartCoroutine("HitReset");
        }

        if (col.tag == "lazerProj" && enemy.life > 0 && start)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1.0f);
            StartCoroutine("HitReset");
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }

        // Activator contact sets start, so hits count from now on. It also begins the shooting
        // loop with a 2 s delay and the entry motion.
        if (col.tag == "activator")
        {
            start = true;
            StartCoroutine("PrepareShoot", 2f);
            StartCoroutine("MoveIn");
        }
    }

    //PrepareShoot
    IEnumerator PrepareShoot(float time)
    {
        // After the delay it plays the shoot state and schedules itself again 2 s later; the loop
        // ends only when stopped by name in Moveout or on death.
        yield return new WaitForSeconds(time);
        anim.Play("shoot");
        StartCoroutine("PrepareShoot", 2f);
    }

    //Move in the path
    IEnumerator MoveIn()
    {
        // Counted from activator contact: a 0.7 s wait, then four steps of +0.3 speed 0.1 s apart,
        // so bobbing starts about 1.1 s in.
        yield return new WaitForSeconds(0.7f);

        for (int i = 0; i < 4; i++)
        {
            enemy.speed += 0.3f;
            yield return new WaitForSeconds(0.1f);
        }

        // Whatever the ramp reached, speed is pinned to 3 before bobbing begins.
        enemy.speed = 3f;

        move = true;
        StartCoroutine("ChangeDirection", 2f);
        StartCoroutine("Moveout");
    }

    /// <summary>
    /// Starts about 1.1 s after activation and runs once. The enemy bobs for 5 s, then speed jumps
    /// to 4 at about 6.1 s. After 0.5 s it eases down by 0.35 four times, to 2.6 at about 7.0 s.
    /// Then speed is set to 3, shooting stops, and a frame later speed becomes -3.7.
    /// </summary>
    IEnumerator Moveout()
    {
        yield return new WaitForSeconds(5f); //time to wait in the path
        enemy.speed = 4f;
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 4; i++)
        {
            enemy.speed -= 0.35f;
            yield return new WaitForSeconds(0.1f);
        }
        SoundManager.PlaySFX("DroidFlyBy2", false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0, 1);
        enemy.speed = 3f;
        // Clearing move switches Update back to its first branch, which stops the bobbing.
        move = false;

        StopCoroutine("PrepareShoot");//stop shooting

        // WaitForSeconds(0) still yields, so the switch to -3.7 happens at least one frame after
        // speed was set to 3.
        yield return new WaitForSeconds(0);

        // A negative speed makes Translate move Parent along -x, so the formation leaves the way
        // it came.
        enemy.speed = -3.7f;
    }

    IEnumerator ChangeDirection(float time)
    {
        // Swaps down and up after the wait; if neither flag is true, nothing changes.
        yield return new WaitForSeconds(time);

        if (down)
        {
            up = true;
            down = false;
        }
        else if (up)
        {
            down = true;
            up = false;
        }

        // Always reschedules with 2 s, whatever delay it was first given, and nothing stops it
        // before Destroy.
        StartCoroutine("ChangeDirection", 2f);
    }

    public void Shoot()
    {
        // Spawns one pooled bullet at the enemy position, but only while the enemy is alive.
        if (!dead)
        {           
            SoundManager.PlaySFX("MineDrop_DroidDrop", false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0, 1);
            var temp = ObjectPool.current.GetObject(bullet);
            temp.transform.position = gameObject.transform.position;
            temp.SetActive(true);
        }
    }
    private void DifferentDeath(int option)
    {
        var temp = ObjectPool.current.GetObject(explosion);
        temp.transform.position = gameObject.transform.position;
        temp.SetActive(true);

        var temp1 = ObjectPool.current.GetObject(shread);
        temp1.transform.position = gameObject.transform.position;
        temp1.SetActive(true);

        Destroy(gameObject);
    }

    private void GiveCharts()
    {
        // A 0 (one chance in four) drops nothing. Results 1 to 3 index charts directly, so the
        // array needs four entries and charts[0] is never spawned.
        int random = Random.Range(0, 4);
        switch (random)
        {
            case 0:
                break;
            case 1:
                var temp = ObjectPool.current.GetObject(charts[random]);
                temp.transform.position = gameObject.transform.position;
                temp.SetActive(true);
                Rigidbody2D tempRig = temp.GetComponent<Rigidbody2D>();
                tempRig.AddForce(new Vector2(0.5f, 1) * 4, ForceMode2D.Impulse);
                break;
            case 2:
                var temp2 = ObjectPool.current.GetObject(charts[random]);
                temp2.transform.position = gameObject.transform.position;
                temp2.SetActive(true);
                Rigidbody2D tempRig2 = temp2.GetComponent<Rigidbody2D>();
                tempRig2.AddForce(new Vector2(0.5f, 1) * 4, ForceMode2D.Impulse);
                break;
            case 3:
                var temp3 = ObjectPool.current.GetObject(charts[random]);
                temp3.transform.position = gameObject.transform.position;
                temp3.SetActive(true);
                Rigidbody2D tempRig3 = temp3.GetComponent<Rigidbody2D>();
                tempRig3.AddForce(new Vector2(0.5f, 1) * 4, ForceMode2D.Impulse);
                break;
        }
    }

    /// <summary>
    /// Puts the hit-flash layer back to weight 0 after 0.1 s.
    /// </summary>
    IEnumerator HitReset()
    {
        yield return new WaitForSeconds(0.1f);
        anim.SetLayerWeight(1, 0);
    }
}
