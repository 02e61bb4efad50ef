/*
 * Drives an enemy that waits until it touches an object tagged activator, then slides along its
 * local x axis at enemy.speed. MoveIn and Moveout change that speed over time: first a short
 * speed-up, then a long cruise, a brief faster push and slowdown, and finally a reversal to a
 * negative speed. While active, PrepareShoot replays the shoot animation in a self-restarting loop
 * until Moveout or death stops it. Shoot spawns a pooled bullet at bulletPos. Damage, pickups and
 * the one-time death sequence work the same way as in the other enemies, guarded by start and
 * dead.
 */
using UnityEngine;
using System.Collections;

public class Enemy24 : MonoBehaviour {
    public EnemyProperties enemy;
    bool start;
    Animator anim;
    Transform playerPos;
    bool dead;
    Collider2D col_obj;
    Rigidbody2D rig;
    public GameObject[] charts;
    public GameObject bullet;
    public GameObject bulletPos;
    public GameObject explosion;
    public GameObject shread;
    
    /// <summary>
    /// Stays true until a Medals init event reports false; while it is true no donut is dropped,
    /// and a Player donut pickup sets it back to true.
    /// </summary>
    bool giveDonut = true;
    public GameObject donut;
    private void Awake()
    {
        Medals.onDonutInit += HandleonDonutInit;
        Player.onDonutGet += HandleonDonutGet;
    }

    private void OnDisable()
    {
        Medals.onDonutInit -= HandleonDonutInit;
        Player.onDonutGet -= HandleonDonutGet;
    }

    private void HandleonDonutInit(bool hasDonut)
    {
        giveDonut = hasDonut;
    }

    private void HandleonDonutGet()
    {
        giveDonut = true;
    }

    void Start ()
    {
        col_obj = gameObject.GetComponent<Collider2D>();
        rig = gameObject.GetComponent<Rigidbody2D>();
        // Overwrites any inspector values for the properties. The speed set here is the starting
        // point that MoveIn adds to.
        enemy = new EnemyProperties(0, 3, 0.5f, 0, 20);
        anim = gameObject.GetComponent<Animator>();


        // There is a 10% chance of the scaled shreds. Both pooled instances are kept as templates
        // for DifferentDeath to spawn copies from.
        if(Random.Range(0f,1f)<0.1f)
        {
            shread = ObjectPool.current.GetObject("ShreadsScale");
            shread.name = "ShreadsScale";
        }
        else
        {
            shread = ObjectPool.current.GetObject("Shreads");
            shread.name = "Shreads";
        }
        explosion = ObjectPool.current.GetObject("SmallRedExplosion");
        explosion.name = "SmallRedExplosion";
    }

    void Update()
    {
        if(start && !dead)
        {
             // Translate uses local space by default, so a rotated enemy moves along its own right
             // axis. A negative speed moves it backward.
             gameObject.transform.Translate(Vector3.right * enemy.speed * Time.deltaTime);
        }

        if (enemy.life < 1 && dead == false)
        {
            // Raising the event without a subscriber would throw, so scoring relies on something
            // listening to Enemy24.onScore.
            Enemy24.onScore(enemy.points);
            GiveCharts();
            gameObject.layer = 11;
            DifferentDeath(Random.Range(0, 2));
            // PrepareShoot was started with its string name, which is what allows this
            // string-based StopCoroutine to stop it.
            StopCoroutine("PrepareShoot");
            SoundManage.PlayExplosion();
            if (!giveDonut && donut != null)
            {
                GameObject tmpDonut = ObjectPool.current.GetObject(donut);
                tmpDonut.transform.position = gameObject.transform.position;
                Rigidbody2D rig = tmpDonut.GetComponent<Rigidbody2D>();
                tmpDonut.SetActive(true);
                rig.AddForce(new Vector2(3, 4.7f), ForceMode2D.Impulse);
            }

            dead = true;
        }
        // This runs on every frame where life is below 1, not just once, but the object is
        // destroyed at the end of the death frame.
        if (enemy.life < 1)
        {
            anim.Play("BigDroidBlueShoot_Dead");
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Each branch removes exactly one life, only after activation and while life is positive.
        // The animator hit layer is switched on here and faded back by HitReset.
        if (col.tag == "bullet" && enemy.life > 0 && start == true)
        {
            SoundManage.PlayEnemyHit();
            enemy.life--;
            anim.SetLayerWeight(1, 1f);
            StartCoroutine("HitReset");

            Bullet tmpBullet = col.gameObject.GetComponent<Bullet>();
            tmpBullet.Impact();

            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }
        if (col.tag == "projectile" && enemy.life > 0 && start == true)
        {
            enemy.life--;
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
        }

        // The lazer is not pooled here, so a single beam can hit again on each new trigger entry.
        if (col.tag == "lazer" && enemy.life > 0 && start == true)
        {
            SoundManage.PlayEnemyHit();
            enemy.life--;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
        }

        if (col.tag == "shotGunProj" && enemy.life > 0 && start == true)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1f);

            ShotgunProjectile shotGunProj = col.gameObject.GetComponent<ShotgunProjectile>();
            shotGunProj.Explode();

            StartCoroutine("HitReset");
        }

        if (col.tag == "lazerProj" && enemy.life > 0 && start == true)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1f);
            StartCoroutine("HitReset");
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }
        // Activation has no guard, so every contact with an activator starts another PrepareShoot
        // loop and another MoveIn.
        if (col.tag == "activator")
        {
            start = true;
            StartCoroutine("PrepareShoot", 2f);
            StartCoroutine("MoveIn");
        }
    }

    public delegate void OnScore(int score);
    public static event OnScore onScore;

    void DifferentDeath(int option)
    {

        GameObject explo = ObjectPool.current.GetObject(explosion);
        explo.transform.position = gameObject.transform.position;
        explo.SetActive(true);
        anim.Play("BigDroidBlueShoot_Dead");
        GameObject pieces = ObjectPool.current.GetObject(shread);
        pieces.transform.position = gameObject.transform.position;
        pieces.SetActive(true);
        Destroy(gameObject);
    }

    /// <summary>
    /// After 0.5 s the speed rises by 0.3 four times, 0.1 s apart (from s to s + 1.2), then snaps
    /// to 3 and hands control to Moveout.
    /// </summary>
    IEnumerator MoveIn()
    {
      
        yield return new WaitForSeconds(.5f);
        for (int i = 0; i < 4; i++)
        {
            enemy.speed += 0.3f;
            yield return new WaitForSeconds(.1f);
        }
        enemy.speed = 3;
        StartCoroutine("Moveout");
    }
    /// <summary>
    /// Cruises for 4.5 s, then runs at 4 for 0.5 s. Next it slows by 0.35 four times, down to 2.6,
    /// and snaps back to 3. Shooting stops, and after a one-frame yield the speed becomes −3.7, so
    /// the enemy flies back the other way.
    /// </summary>
    IEnumerator Moveout()
    {
        yield return new WaitForSeconds(4.5f);
        //Bounce
        enemy.speed = 4f;
        yield return new WaitForSeconds(.5f);

        for (int i = 0; i < 4; i++)
        {
            enemy.speed -= 0.35f;
            yield return new WaitForSeconds(.1f);
        }
        SoundManager.PlaySFX("DroidFlyBy2");
        enemy.speed = 3;
        StopCoroutine("PrepareShoot");
        yield return new WaitForSeconds(0);
        enemy.speed = -3.7f;
    }
    /// <summary>
    /// Each pass waits the given delay, plays the shoot state, and then starts itself again with
    /// 2.2 s. The first shot comes 2 s after activation and later shots come every 2.2 s.
    /// </summary>
    IEnumerator PrepareShoot(float time)
    {
        yield return new WaitForSeconds(time);
        anim.Play("BigDroidBlueShoot_Shoot");
        anim.Play("BigDroidBlueShoot_Shoot_Hit");
        StartCoroutine("PrepareShoot", 2.2f);
    }

    /// <summary>
    /// Does nothing once dead is set, so a late call after death spawns no bullet.
    /// </summary>
    public void Shoot()
    {
        if(!dead)
        {
            SoundManager.PlaySFX("rounddroid_shoot");
            GameObject shot = ObjectPool.current.GetObject(bullet);
            // The bullet copies both the position and the rotation of bulletPos, so that marker
            // controls where the shot starts and which way it faces.
            shot.transform.position = bulletPos.transform.position;
            shot.transform.rotation = bulletPos.transform.rotation;
            shot.SetActive(true);
        }
    }
    void GiveCharts()
    {
        // Picks 0 to 3, since the integer max is excluded. A 0 drops nothing, while 1 to 3 index
        // charts directly, so the array needs four slots. Each chart gets an impulse of (2, 4).
        int arrayPos = Random.Range(0, 4);
        switch (arrayPos)
        {
            case 0:
                break;
            case 1:
                GameObject chart1 = ObjectPool.current.GetObject(charts[arrayPos]);
                chart1.transform.position = gameObject.transform.position;
                chart1.SetActive(true);
                Rigidbody2D rigChart1 = chart1.GetComponent<Rigidbody2D>();
                rigChart1.AddForce(new Vector2(.5f, 1) * 4, ForceMode2D.Impulse);
                break;
            case 2:
                GameObject chart2 = ObjectPool.current.GetObject(charts[arrayPos]);
                chart2.transform.position = gameObject.transform.position;
                chart2.SetActive(true);
                Rigidbody2D rigChart2 = chart2.GetComponent<Rigidbody2D>();
                rigChart2.AddForce(new Vector2(.5f, 1) * 4, ForceMode2D.Impulse);
                break;
            case 3:
                GameObject chart3 = ObjectPool.current.GetObject(charts[arrayPos]);
                chart3.transform.position = gameObject.transform.position;
                chart3.SetActive(true);
                Rigidbody2D rigChart3 = chart3.GetComponent<Rigidbody2D>();
                rigChart3.AddForce(new Vector2(.5f, 1) * 4, ForceMode2D.Impulse);
                break;
        }
    }
    /// <summary>
    /// Waits 0.1 s and then sets hit layer 1 back to zero weight. Overlapping hits each start their
    /// own reset.
    /// </summary>
    IEnumerator HitReset()
    {
        yield return new WaitForSeconds(.1f);
        anim.SetLayerWeight(1, 0);
    }
}
