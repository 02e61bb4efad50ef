/*
 * Runs a droid that is carried by a NormalPathMove on its parent and starts when it touches an
 * activator. MoveIn and Moveout ramp enemy.speed and pass each new value to the path, while Update
 * bobs the droid between pos1 and pos2. PrepareShoot fires every 2 s: each time it starts Pause,
 * which holds the bob still for 1.7 s, and calls Shoot to play the fire animations. BulletShoot
 * sends one pooled bullet from each muzzle transform, gated by canShoot. On death it scores, drops
 * pickups, plays the dead state, spawns a small explosion and shreds, and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy42 : MonoBehaviour
{
    public delegate void OnScore(int score);
    public static event OnScore onScore;

    public EnemyProperties enemy;
    bool start;
    bool move;   
    Animator anim;
    Transform playerPos;
    bool dead;
    /// <summary>
    /// Cleared by Moveout, which stops both the fire animation and bullet spawning while the droid
    /// leaves.
    /// </summary>
    bool canShoot = true;
    Collider2D col_obj;
    private Rigidbody2D rig;
    public GameObject[] charts;
    public GameObject bulletPrefab;
    public Transform[] bulletPos;
    public GameObject explosion;
    public GameObject shread;

    bool startMoving;
    /// <summary>
    /// Replaced in Start by the parent's NormalPathMove, so the parent must have one; every speed
    /// change is passed to it.
    /// </summary>
    public NormalPathMove normalPath;
    public Transform pos1;
    public Transform pos2;

    /// <summary>
    /// Both start false unless set in the inspector. If both stay false, ChangeDirection swaps
    /// nothing and Update never bobs.
    /// </summary>
    public bool up;
    public bool down;
    /// <summary>
    /// Set by Moveout so that Update stops bobbing while the droid leaves.
    /// </summary>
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

    void Start()
    {
        col_obj = gameObject.GetComponent<Collider2D>();
        rig = gameObject.GetComponent<Rigidbody2D>();
        enemy = new EnemyProperties(0, 3, 0.5f, 0, 20);
        anim = gameObject.GetComponent<Animator>();
        // Start needs a parent transform; the path on that parent does the actual travel, not this
        // script.
        normalPath = gameObject.transform.parent.gameObject.GetComponent<NormalPathMove>();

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
        
        // Uses the small red explosion, where the other enemies use the big one.
        explosion = ObjectPool.current.GetObject("SmallRedExplosion");
        explosion.name = "SmallRedExplosion";
    }

    void Update()
    {
        // Bobs only while move is true, which is false during each Pause, and until Moveout sets
        // goStreat. The step is a fixed 0.05 units per frame, so at 60 frames per second it covers
        // 3 units per second.
        if(move && !goStreat)
        {
            if (down && !dead)
            {
                transform.position = Vector2.MoveTowards(transform.position, pos2.position, 0.05f);
            }
            else if (up && !dead)
            {
                transform.position = Vector2.MoveTowards(transform.position, pos1.position, 0.05f);
            }
        }

        if (enemy.life < 1 && !dead)
        {
            // Runs once, because dead is set at the end of this block.
            onScore(enemy.points);
            GiveCharts();
            gameObject.layer = 11;
            DifferentDeath(Random.Range(0, 2));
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

        if(enemy.life < 1)
        {
            // Plays the dead state again every frame while life is below 1, until the deferred
            // Destroy removes the object.
            anim.Play("FireDroid_Dead");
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
            // A projectile costs two life here. At life 1 this leaves -1, which the < 1 check in
            // Update still catches.
            enemy.life -= 2;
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

        // Sets start so hits count, starts the path, fires the first shot after 1 s and begins
        // MoveIn.
        if (col.tag == "activator")
        {
            start = true;
            normalPath.Move();
            StartCoroutine("PrepareShoot", 1f);
            StartCoroutine("MoveIn");
        }
    }
    private void DifferentDeath(int option)
    {
        var temp = ObjectPool.current.GetObject(explosion);
        temp.transform.position = gameObject.transform.position;
        temp.SetActive(true);
        // Plays the dead state before the shreds spawn; the Destroy below only takes effect at the
        // end of the frame.
        anim.Play("FireDroid_Dead");
        var temp1 = ObjectPool.current.GetObject(shread);
        temp1.transform.position = gameObject.transform.position;
        temp1.SetActive(true);

        Destroy(gameObject);
    }

    //--Stuff on the path
    IEnumerator ChangeDirection(float time)
    {
        // After the wait, swaps down and up, then reschedules itself with 2 s whatever delay it
        // was given.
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

        StartCoroutine("ChangeDirection", 2f);
    }
    
    /// <summary>
    /// Holds the droid still and stops the direction loop. After the wait it resumes bobbing with a
    /// first swap 1.5 s later, so each shot restarts the bob rhythm.
    /// </summary>
    IEnumerator Pause(float time)
    {
        move = false;
        StopCoroutine("ChangeDirection");
        yield return new WaitForSeconds(time);
        move = true;
        StartCoroutine("ChangeDirection", 1.5f);
    }

    IEnumerator MoveIn()//move in the path
    {
        // Counted from activation: 0.5 s, then four +0.3 steps 0.1 s apart, each passed to the
        // path, so bobbing starts about 0.9 s in, at speed 3.
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 4; i++)
        {
            enemy.speed += 0.3f;
            normalPath.ChangeSpeed(enemy.speed);
            yield return new WaitForSeconds(0.1f);
        }

        enemy.speed = 3f;
        normalPath.ChangeSpeed(enemy.speed);

        move = true;
        StartCoroutine("ChangeDirection", 2f);
        StartCoroutine("Moveout");
    }

    /// <summary>
    /// Starts about 0.9 s after activation. After 7 s, shooting is disabled, bobbing stops, and
    /// speed jumps to 4. After 0.5 s it eases down by 0.35 four times to 2.6, is set to 3, stops
    /// PrepareShoot, and a frame later sets -3.7, which sends the path backwards.
    /// </summary>
    IEnumerator Moveout()//move out
    {
        yield return new WaitForSeconds(7);
        canShoot = false;
        goStreat = true;
        enemy.speed = 4f;
        normalPath.ChangeSpeed(enemy.speed);
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 4; i++)
        {
            enemy.speed -= 0.35f;
            normalPath.ChangeSpeed(enemy.speed);
            yield return new WaitForSeconds(0.1f);
        }

        SoundManager.PlaySFX("DroidFlyBy2", false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0, 1);
        enemy.speed = 3f;
        normalPath.ChangeSpeed(enemy.speed);

        StopCoroutine("PrepareShoot");

        yield return new WaitForSeconds(0);

        enemy.speed = -3.7f;
        normalPath.ChangeSpeed(enemy.speed);
    }

    IEnumerator PrepareShoot(float randTime)
    {
        // First shot at 1 s, then every 2 s. Each Pause of 1.7 s leaves about 0.3 s of bobbing per
        // cycle.
        yield return new WaitForSeconds(randTime);
        StartCoroutine("Pause", 1.7f);
        Shoot();
        StartCoroutine("PrepareShoot", 2f);
    }

    private void Shoot()//animation that ends with a call to shoot bullets
    {
        if (!dead && canShoot)
        {
            anim.Play("FireDroid_Shoot");
            anim.Play("FireDroid_Shoot_Hit");
        }
    }

    /// <summary>
    /// Spawns one pooled bullet per bulletPos entry, copying that entry's position and rotation;
    /// with an empty array only the sound plays.
    /// </summary>
    public void BulletShoot()
    {
        if (canShoot)
        {
            SoundManager.PlaySFX("FireDroid", false, 0, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0, 1);
            for (int i = 0; i < bulletPos.Length; i++)
            {
                var temp = ObjectPool.current.GetObject(bulletPrefab);
                temp.transform.position = bulletPos[i].position;
                temp.transform.rotation = bulletPos[i].rotation;
                temp.SetActive(true);
            }
        }
    }

    private void GiveCharts()
    {
        // Result 0 drops nothing, one chance in four. Results 1 to 3 spawn charts[random],
        // launched by an impulse of (2, 4).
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

    IEnumerator HitReset()
    {
        // Returns animator layer 1 to weight 0 a tenth of a second after a hit raised it.
        yield return new WaitForSeconds(0.1f);
        anim.SetLayerWeight(1, 0);
    }
}
