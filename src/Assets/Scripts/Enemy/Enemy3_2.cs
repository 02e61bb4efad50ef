/*
 * Runs a path-following enemy that stays inert until a trigger tagged "activator" touches it. It
 * then flies in on the parent's NormalPathMove, bobs between pos1 and pos2 while firing on a
 * timer, and finally exits. OnTriggerEnter2D lowers enemy.life, and Update notices when life drops
 * below 1 and runs a one-time death sequence. The coroutines chain by name: MoveIn starts
 * ChangeDirection and Moveout, and PrepareShoot reschedules itself until Moveout stops it. The
 * Medals and Player events keep the giveDonut flag current, and that flag decides whether a donut
 * drops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy32 : MonoBehaviour
{
    #region VARIABLES

    public EnemyProperties enemy;

    /// <summary>
    /// Signature of the static onScore event, which receives enemy.points once when an enemy dies.
    /// </summary>
    public delegate void OnScore(int score);

    /// <summary>
    /// Set by the activator trigger; until then every hit branch is skipped.
    /// </summary>
    bool start;
    /// <summary>
    /// Set at the end of MoveIn; it enables the pos1/pos2 bob in Update.
    /// </summary>
    bool move;
    Animator anim;
    Transform playerPos;
    /// <summary>
    /// Guards the death block in Update, so scoring, drops and the explosion happen only once.
    /// </summary>
    bool dead;
    Collider2D col_obj;
    Rigidbody2D rig;
    /// <summary>
    /// GiveCharts reads indices 1 to 3, so this array needs at least four entries.
    /// </summary>
    public GameObject[] charts;
    public GameObject bulletPrefab;
    public Transform[] bulletPos;
    public GameObject explosion;

    public GameObject shread;
    bool startMoving;
    public NormalPathMove normalPath;
    public Transform pos1, pos2;
    /// <summary>
    /// Update moves toward pos2 while down is set and toward pos1 while up is set, and
    /// ChangeDirection swaps the two. If neither is set, the enemy never bobs.
    /// </summary>
    public bool up, down;

    /// <summary>
    /// Set by Moveout; once true, Update stops pulling the enemy toward pos1 or pos2.
    /// </summary>
    bool goStreat;
    public GameObject donut;
    /// <summary>
    /// Starts true, so no donut drops unless onDonutInit reports false; onDonutGet sets it back to
    /// true.
    /// </summary>
    bool giveDonut = true;

    /// <summary>
    /// Cleared by Moveout; both Shoot and BulletShoot check it.
    /// </summary>
    bool canShoot = true;

    public static event Enemy32.OnScore onScore;
    #endregion VARIABLES

    #region INIT

    /// <summary>
    /// Subscribes here and unsubscribes in OnDisable, so the static events stop calling this enemy
    /// once it is disabled or destroyed.
    /// </summary>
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

    void Start()
    {
        col_obj = gameObject.GetComponent<Collider2D>();
        rig = gameObject.GetComponent<Rigidbody2D>();
        enemy = new EnemyProperties(0, 5, .5f, 0, 20);

        anim = gameObject.GetComponent<Animator>();
        // transform.parent is dereferenced directly, so the enemy must sit under a parent that
        // carries NormalPathMove.
        normalPath = gameObject.transform.parent.gameObject.GetComponent<NormalPathMove>();
        
        // About one enemy in ten uses the ShreadsScale debris instead of Shreads.
        if (Random.Range(0.00f, 1.00f) < .1f)
        {
            shread = ObjectPool.current.GetObject("ShreadsScale");
            shread.name = "ShreadsScale";
        }
        else
        {
            shread = ObjectPool.current.GetObject("Shreads");
            shread.name = "Shreads";
        }

        explosion = ObjectPool.current.GetObject("greenExplosion");
        explosion.name = "greenExplosion";
    }
    #endregion INIT

    #region UPDATE
    void Update()
    {
        if (move && !goStreat)
        {
            if (down && !dead)
            {
                // Moves at most 0.05 units per frame, so the bob speed follows the frame rate.
                transform.position = Vector2.MoveTowards(transform.position, pos2.position, 0.05f);
            }
            else
            if (up && !dead)
            {
                transform.position = Vector2.MoveTowards(transform.position, pos1.position, 0.05f); ;
            }
        }
        // dead is set at the end of this block, so it runs once. Destroy inside DifferentDeath
        // takes effect only after this frame, so the later steps still run.
        if (enemy.life < 1 &&
            !dead)
        {
            onScore(enemy.points);
            GiveCharts();
            gameObject.layer = 11;
            DifferentDeath(Random.Range(0, 2));
            StopCoroutine("PrepareShoot");
            SoundManage.PlayExplosion();
            // Throws the donut up and to the right with impulse (3, 4.7), but only when the medal
            // state was false and a prefab is assigned.
            if (!giveDonut && donut != null)
            {
                GameObject obj = ObjectPool.current.GetObject(donut);
                obj.transform.position = gameObject.transform.position;
                Rigidbody2D rig = obj.GetComponent<Rigidbody2D>();
                obj.SetActive(true);
                rig.AddForce(new Vector2(3, 4.7f), ForceMode2D.Impulse);
            }
            dead = true;
        }
        if (enemy.life < 1)
        {
            anim.Play("ToxicDroid_Dead");
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Every damage branch needs life above 0 and start set. The tags are distinct, so at most
        // one branch runs per contact.
        if (col.tag == "bullet" &&
            enemy.life > 0 && start)
        {
            SoundManage.PlayEnemyHit();
            enemy.life--;
            // Weight 1 on layer 1 shows the hit layer, and HitReset returns it to 0 after 0.1 s.
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
            Bullet bullet = col.gameObject.GetComponent<Bullet>();
            bullet.Impact();
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }
        if (col.tag == "projectile" &&
           enemy.life > 0 && start)
        {
            // Projectiles deal 2 damage, so life can go negative (1 - 2 = -1); Update only tests
            // for below 1.
            enemy.life -= 2;
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
        }
        // A lazer deals 1 damage and is not pooled here.
        if (col.tag == "lazer" && enemy.life > 0
           && start)
        {
            SoundManage.PlayEnemyHit();
            enemy.life--;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
        }

        if (col.tag == "shotGunProj" && enemy.life > 0 && start)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1);
            ShotgunProjectile proj = col.gameObject.GetComponent<ShotgunProjectile>();
            proj.Explode();
            StartCoroutine("HitReset");
        }
        if (col.tag == "lazerProj" &&
           enemy.life > 0 && start)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }
        // Enables hits, starts the path, schedules the first shot after 0.4 to 2.5 s and begins
        // the entry speed ramp.
        if (col.tag == "activator")
        {
            start = true;
            normalPath.Move();
            StartCoroutine(PrepareShoot(Random.Range(.4f, 2.5f)));
            StartCoroutine("MoveIn");
        }
    }

    #endregion UPDATE

    #region DEATH
    private void DifferentDeath(int option)
    {
        GameObject exp = ObjectPool.current.GetObject(explosion);
        exp.transform.position = gameObject.transform.position;
        exp.SetActive(true);
        anim.Play("ToxicDroid_Dead");
        GameObject shreadClone = ObjectPool.current.GetObject(shread);
        shreadClone.transform.position = gameObject.transform.position;
        shreadClone.SetActive(true);
        Destroy(gameObject);
    }

    #endregion DEATH

    #region COROUTINES

    /// <summary>
    /// Swaps up and down after the delay, then restarts itself by name with 2 s, so the direction
    /// flips every 2 s.
    /// </summary>
    IEnumerator ChangeDirection(float time)
    {
        yield return new WaitForSeconds(time);
        if (down)
        {
            up = true;
            down = false;
        }
        else
        if (up)
        {
            down = true;
            up = false;
        }
        StartCoroutine("ChangeDirection", 2f);
    }

    /// <summary>
    /// After 0.5 s, raises speed by 0.3 four times at 0.1 s steps (+1.2 in total), then fixes it at
    /// 3. It then enables the bob, direction flips and the exit timer.
    /// </summary>
    IEnumerator MoveIn()
    {
        yield return new WaitForSeconds(.5f);
        for (int i = 0; i < 4; i++)
        {
            enemy.speed += .3f;
            normalPath.ChangeSpeed(enemy.speed);
            yield return new WaitForSeconds(.1f);
        }
        enemy.speed = 3;
        normalPath.ChangeSpeed(enemy.speed);
        move = true;
        StartCoroutine("ChangeDirection", 2f);
        StartCoroutine("Moveout");
    }
    /// <summary>
    /// Starts 6 s after MoveIn ends. It stops shooting and bobbing, sets speed to 4, and after 0.5
    /// s eases it 4 → 3.65 → 3.3 → 2.95 → 2.6 before snapping to 3. After one more yield the speed
    /// becomes -3.7.
    /// </summary>
    IEnumerator Moveout()
    {
        yield return new WaitForSeconds(6f);
        canShoot = false;
        goStreat = true;
        enemy.speed = 4;
        normalPath.ChangeSpeed(enemy.speed);
        yield return new WaitForSeconds(.5f);
        for (int i = 0; i < 4; i++)
        {
            enemy.speed -= .35f;
            normalPath.ChangeSpeed(enemy.speed);
            yield return new WaitForSeconds(.1f);
        }
        SoundManager.PlaySFX("DroidFlyBy2");
        enemy.speed = 3;
        normalPath.ChangeSpeed(enemy.speed);
        // Stopping by string only affects PrepareShoot instances started by name, which covers
        // every rescheduled one. canShoot is already false, so a remaining Shoot call does
        // nothing.
        StopCoroutine("PrepareShoot");
        yield return new WaitForSeconds(0);
        enemy.speed = -3.7f;
        normalPath.ChangeSpeed(enemy.speed);
    }

    /// <summary>
    /// Waits randTime, fires, then reschedules itself by name at a fixed 3 s interval.
    /// </summary>
    IEnumerator PrepareShoot(float randTime)
    {
        yield return new WaitForSeconds(randTime);
        Shoot();
        StartCoroutine("PrepareShoot", 3f);
    }

    /// <summary>
    /// Only plays the sound and the animations; BulletShoot spawns the bullets.
    /// </summary>
    private void Shoot()
    {
        if (!dead)
            if (canShoot)
            {
                SoundManager.PlaySFX("ToxicDroidShot");
                anim.Play("ToxicDroid_Shoot");
                anim.Play("ToxicDroid_Shoot_Hit");
            }
    }

    /// <summary>
    /// Spawns one pooled bullet per bulletPos entry, copying each entry's position and rotation. It
    /// checks canShoot but not dead.
    /// </summary>
    public void BulletShoot()
    {
        if (canShoot)
            for (int i = 0; i < bulletPos.Length; i++)
            {
                GameObject bullet = ObjectPool.current.GetObject(bulletPrefab);
                bullet.transform.position = bulletPos[i].position;
                bullet.transform.rotation = bulletPos[i].rotation;
                bullet.SetActive(true);
            }

    }

    private void GiveCharts()
    {
        // Integer Random.Range excludes 4, so selector is 0 to 3. Zero (one chance in four) drops
        // nothing, and 1 to 3 pick the matching charts entry.
        int selector = Random.Range(0, 4);
        switch (selector)
        {
            case 0:
                break;

            case 1:
                GameObject chart1 = ObjectPool.current.GetObject(charts[selector]);
                chart1.transform.position = gameObject.transform.position;
                chart1.SetActive(true);
                Rigidbody2D rigid1 = chart1.GetComponent<Rigidbody2D>();
                // (0.5, 1) * 4 gives an impulse of (2, 4).
                rigid1.AddForce(new Vector2(0.5f, 1) * 4, ForceMode2D.Impulse);
                break;

            case 2:
                GameObject chart2 = ObjectPool.current.GetObject(charts[selector]);
                chart2.transform.position = gameObject.transform.position;
                chart2.SetActive(true);
                Rigidbody2D rigid2 = chart2.GetComponent<Rigidbody2D>();
                rigid2.AddForce(new Vector2(0.5f, 1f) * 4, ForceMode2D.Impulse);
                break;

            case 3:
                GameObject chart3 = ObjectPool.current.GetObject(charts[selector]);
                chart3.transform.position = gameObject.transform.position;
                chart3.SetActive(true);
                Rigidbody2D rigid3 = chart3.GetComponent<Rigidbody2D>();
                rigid3.AddForce(new Vector2(0.5f, 1) * 4, ForceMode2D.Impulse);
                break;
        }
    }

    IEnumerator HitReset()
    {
        yield return new WaitForSeconds(.1f);
        anim.SetLayerWeight(1, 0);
    }

    #endregion COROUTINES
}
