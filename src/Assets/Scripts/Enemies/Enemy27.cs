/*
 * Drives an enemy that waits for a trigger tagged activator, then flies along its own local right
 * axis at enemy.speed, and the MoveIn and Moveout coroutines speed it in, let it cruise, brake it
 * and finally reverse it. Shoot fires a spread from several muzzle points, leaving out one muzzle
 * on each of its two alternating passes. Hits count only after activation. Update runs the
 * one-time death sequence when life falls below 1, with the donut drop governed by the giveDonut
 * flag that the Medals and Player events set.
 */
using UnityEngine;
using System.Collections;

public class Enemy27 : MonoBehaviour
{
    public delegate void OnScore(int score);
    public static event OnScore onScore;
    public EnemyProperties enemy;
    /// <summary>
    /// Set only by the activator trigger; it enables movement in Update and makes hits count.
    /// </summary>
    bool start;
    Animator anim;
    Transform playerPos;
    bool dead;
    Collider2D col_obj;
    Rigidbody2D rig;
    public GameObject[] charts;
    public GameObject bullet;
    /// <summary>
    /// Muzzle points; Shoot skips index 0 on the first pass of each cycle and index 4 on the
    /// second.
    /// </summary>
    public GameObject[] bulletPos;
    public GameObject explosion;
    public GameObject shread;
    public GameObject donut;
    /// <summary>
    /// Counts Shoot calls within a two-call cycle: 1, then 2, then reset to 0.
    /// </summary>
    int timesPass;
    /// <summary>
    /// While true no donut drops on death; Medals.onDonutInit can clear it and Player.onDonutGet
    /// sets it again.
    /// </summary>
    bool giveDonut = true;


    void Awake()
    {
        // Subscribed here and removed in OnDisable, so the static events stop reaching a disabled
        // or destroyed enemy.
        Medals.onDonutInit +=  HandleonDonutInit;
        Player.onDonutGet += HandleonDonutGet;
    }


    void OnDisable()
    {
        Medals.onDonutInit -=  HandleonDonutInit;
        Player.onDonutGet -= HandleonDonutGet;
    }

    void HandleonDonutInit (bool hasDonut)
    {
        giveDonut = hasDonut;
    }


    void HandleonDonutGet ()
    {
        giveDonut = true;
    }

    void Start()
    {
        col_obj = this.gameObject.GetComponent<Collider2D>();
        rig = this.gameObject.GetComponent<Rigidbody2D>();
        enemy = new EnemyProperties(0, 3, .5f, 0, 20);
        anim = this.gameObject.GetComponent<Animator>();

        // About one enemy in ten uses ShreadsScale debris instead of Shreads; the fetched object
        // becomes the template DifferentDeath spawns from.
        if(Random.Range( 0f, 1f ) < 0.1f)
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
        if (start && !dead)
        {
            // Translate works in local space by default, so the enemy follows its own rotated
            // right axis, and a negative speed moves it the opposite way.
            this.gameObject.transform.Translate(Vector3.right * enemy.speed * Time.deltaTime);
        }

        // Runs a single time thanks to the dead flag; Destroy in DifferentDeath is deferred past
        // this frame, so the later steps still run.
        if (enemy.life < 1 && !dead)
        {
            onScore(enemy.points);
            GiveCharts();
            this.gameObject.layer = 11;
            DifferentDeath(Random.Range(0, 2));
            dead = true;
            // Works by name because PrepareShoot is always started through the string overload.
            StopCoroutine("PrepareShoot");
            SoundManage.PlayExplosion();

            // A donut is thrown only when giveDonut is false and a donut prefab is assigned.
            if( ! giveDonut && donut != null )
            {
                GameObject tmpDonut = ObjectPool.current.GetObject(donut);
                tmpDonut.transform.position = this.gameObject.transform.position;
                Rigidbody2D tmpRig = tmpDonut.GetComponent<Rigidbody2D>();
                tmpDonut.SetActive(true);
                tmpRig.AddForce( new Vector2(3, 4.7f), ForceMode2D.Impulse );
            }
        }

        if (enemy.life < 1)
        {
            anim.Play("ShootingDroidBlue_Dead");
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Every tagged hit needs start and life above 0 and costs one life with a 0.1 s flash on
        // layer 1; bullets, projectiles and laser projectiles are also returned to the pool.
        if (col.tag == "bullet" && enemy.life > 0 && start)
        {
            SoundManage.PlayEnemyHit();
            enemy.life -= 1;
            anim.SetLayerWeight(1, 1f);
            StartCoroutine("HitReset");
            Bullet tmpBullet = col.gameObject.GetComponent<Bullet>();
            tmpBullet.Impact();
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }

        if (col.tag == "projectile" && enemy.life > 0 && start)
        {
            enemy.life -= 1;
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1f);
            StartCoroutine("HitReset");
        }

        if (col.tag == "lazer" && enemy.life > 0 && start)
        {
            SoundManage.PlayEnemyHit();
            enemy.life -= 1;
            anim.SetLayerWeight(1, 1f);
            StartCoroutine("HitReset");
        }

        if (col.tag == "shotGunProj" && enemy.life > 0 && start)
        {
            enemy.life -= 1;
            anim.SetLayerWeight(1, 1f);
            ShotgunProjectile tmpBullet = col.gameObject.GetComponent<ShotgunProjectile>();
            tmpBullet.Explode();
            StartCoroutine("HitReset");
        }

        if (col.tag == "lazerProj" && enemy.life > 0 && start)
        {
            enemy.life -= 1;
            anim.SetLayerWeight(1, 1f);
            StartCoroutine("HitReset");
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }

        // The activator contact is the only place start turns true; it enables the animator and
        // begins both the shoot timer and the movement sequence.
        if (col.tag == "activator")
        {
            start = true;
            anim.enabled = true;
            StartCoroutine("PrepareShoot", 2f );
            
            StartCoroutine("MoveIn");
        }
    }

    void DifferentDeath(int option)
    {
        GameObject tmpExplosion = ObjectPool.current.GetObject(explosion);
        tmpExplosion.transform.position = this.gameObject.transform.position;
        tmpExplosion.SetActive(true);

        anim.Play("ShootingDroidBlue_Dead");
        GameObject tmpObject = ObjectPool.current.GetObject(shread);
        tmpObject.transform.position = this.gameObject.transform.position;
        tmpObject.SetActive(true);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// After 0.5 s, adds 0.3 to speed four times at 0.1 s intervals (1.2 in all), sets a cruise
    /// speed of 3 and hands over to Moveout. Counting from activation, cruise begins at about 0.9
    /// s.
    /// </summary>
    IEnumerator MoveIn()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 4; i++)
        {
            enemy.speed += 0.3f;
            yield return new WaitForSeconds(0.1f);
        }
        enemy.speed = 3;

        StartCoroutine("Moveout");
    }

    /// <summary>
    /// At about 5.4 s after activation the speed jumps to 4 for 0.5 s, then falls by 0.35 four
    /// times (4 - 1.4 = 2.6). Near 6.3 s the fly-by sound plays, PrepareShoot is stopped and, after
    /// one yield, speed becomes -3.7 so Update carries the enemy back the way it came.
    /// </summary>
    IEnumerator Moveout()
    {
        yield return new WaitForSeconds(4.5f);
        enemy.speed = 4;
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 4; i++)
        {
            enemy.speed -= 0.35f;
            yield return new WaitForSeconds(0.1f);
        }

        SoundManager.PlaySFX("DroidFlyBy2");
        
        enemy.speed = 3;
        StopCoroutine("PrepareShoot");
         yield return new WaitForSeconds(0f);

        enemy.speed = -3.7f;
    }

    IEnumerator PrepareShoot(float time)
    {
        yield return new WaitForSeconds(time);
        StartCoroutine("PrepareShoot", 2.2f);
    }

    /// <summary>
    /// With five muzzles, the first call fires from indices 1 to 4 and the second from 0 to 3, then
    /// timesPass returns to 0 and the cycle repeats. With four or fewer muzzles index 4 never
    /// occurs, so every second call fires from all of them. Nothing fires once dead is set.
    /// </summary>
    public void Shoot()
    {
        if( ! dead )
        {
            SoundManager.PlaySFX("rounddroid_shoot");

            timesPass++;

            for (int i = 0; i < bulletPos.Length; i++)
            {
                if (i == 0 && timesPass == 1)
                {
                }
                else
                {
                    if (!(i == 4 && timesPass == 2))
                    {
                        GameObject tmpBullet = ObjectPool.current.GetObject(bullet);
                        tmpBullet.transform.position = bulletPos[i].transform.position;
                        tmpBullet.transform.rotation = bulletPos[i].transform.rotation;
                        tmpBullet.SetActive(true);
                    }
                }
            }
            if (timesPass == 2) timesPass = 0;
        }
    }

    /// <summary>
    /// Random.Range(0, 4) yields 0 to 3: 0 drops nothing, and 1 to 3 spawn charts at that index
    /// with an impulse of (2, 4), so charts needs at least four entries.
    /// </summary>
    void GiveCharts()
    {
        // With choose a random number to get the different diamants
        int tmpRandom = Random.Range(0, 4);

        switch (tmpRandom)
        {
            case 0:
                break;
            case 1:
                GameObject tmpObject1 = ObjectPool.current.GetObject(charts[tmpRandom]);
                tmpObject1.transform.position = this.gameObject.transform.position;
                tmpObject1.SetActive(true);
                Rigidbody2D tmpRig1 = tmpObject1.GetComponent<Rigidbody2D>();
                tmpRig1.AddForce(new Vector2(.5f, 1) * 4, ForceMode2D.Impulse);
                break;
            case 2:
                GameObject tmpObject2 = ObjectPool.current.GetObject(charts[tmpRandom]);
                tmpObject2.transform.position = this.gameObject.transform.position;
                tmpObject2.SetActive(true);
                Rigidbody2D tmpRig2 = tmpObject2.GetComponent<Rigidbody2D>();
                tmpRig2.AddForce(new Vector2(.5f, 1) * 4, ForceMode2D.Impulse);
                break;
            case 3:
                GameObject tmpObject3 = ObjectPool.current.GetObject(charts[tmpRandom]);
                tmpObject3.transform.position = this.gameObject.transform.position;
                tmpObject3.SetActive(true);
                Rigidbody2D tmpRig3 = tmpObject3.GetComponent<Rigidbody2D>();
                tmpRig3.AddForce(new Vector2(.5f, 1) * 4, ForceMode2D.Impulse);
                break;
        }
    }

    /// <summary>
    /// Clears the hit flash 0.1 s after a hit by dropping layer 1's weight to 0.
    /// </summary>
    IEnumerator HitReset()
    {
        yield return new WaitForSeconds(0.1f);
        anim.SetLayerWeight(1, 0f);
    }
}
