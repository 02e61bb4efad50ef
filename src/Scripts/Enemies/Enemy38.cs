/*
 * Controls a pooled enemy that follows a spline on its parent while a NormalPathMove handles
 * speed. Touching an "activator" trigger enables damage and starts both movers plus MoveIn, which
 * ramps speed and then runs Moveout to slow down, reverse and stop shooting after six seconds.
 * Firing is split into Shoot, which only plays the Larva shoot animations, and BulletShoot, which
 * spawns a pooled bullet; both are public. Update turns life below 1 into one death pass with
 * score, pickups, explosion, shreds and an optional donut.
 */
using UnityEngine;
using System.Collections;
using SWS;

public class Enemy38 : MonoBehaviour {
    public EnemyProperties enemy;
    bool start = false;
    bool move = false;
    Animator anim;
    Transform playerPos;
    bool dead = false;
    Rigidbody2D rig;
    public GameObject[] charts;
    public GameObject bulletPrefab;
    public Transform bulletPos;
    public GameObject explosion;
    public GameObject shread;
    bool startMoving = false;
    /// <summary>
    /// Not looked up in Start, so it must be assigned in the Inspector before the activator hit
    /// calls Move on it.
    /// </summary>
    public NormalPathMove normalPath;
    /// <summary>
    /// Read from the parent in Start; StartMove runs when the activator is hit.
    /// </summary>
    splineMove Spline;
    bool canShoot = true;
	public GameObject donut;
	/// <summary>
	/// Starts true; a donut drops only after Medals.onDonutInit reports false, and
	/// Player.onDonutGet sets it back to true.
	/// </summary>
	bool giveDonut = true;
	
    public delegate void OnScore(int score);
    public static event OnScore onScore;
	
	void Awake()
	{
		Medals.onDonutInit += HandleonDonutInit;
		Player.onDonutGet += HandleonDonutGet;
	}
	
	void OnDisable()
	{
		// Destroy also triggers OnDisable, so the static events drop these handlers before the
		// object is gone.
		Medals.onDonutInit -= HandleonDonutInit;
		Player.onDonutGet -= HandleonDonutGet;
	}
	
	void HandleonDonutInit(bool hasDonut){
		giveDonut = hasDonut;
	}

	void HandleonDonutGet(){
		giveDonut = true;
	}
	
    // Use this for initialization
    void Start() {
        rig = gameObject.GetComponent<Rigidbody2D>();
        // Rebuilt here, overwriting Inspector values; MoveIn and Moveout change speed and hits
        // lower life.
        enemy = new EnemyProperties(0, 6, 0.5f, 0.0f, 20);
        anim = gameObject.GetComponent<Animator>();
        Spline = gameObject.transform.parent.gameObject.GetComponent<splineMove>();
		// About one death in ten uses the scaled shreds variant.
		if (Random.Range(0.0f, 1.0f) < 0.1f) {
			shread = ObjectPool.current.GetObject("ShreadsScale");
			shread.name = "ShreadsScale";
		} else {
			shread = ObjectPool.current.GetObject("Shreads");
			shread.name = "Shreads";
		}
		explosion = ObjectPool.current.GetObject("BigRedExplosion");
		explosion.name = "BigRedExplosion";
    }

    // Update is called once per frame
    void Update() {
        // The dead flag limits this block to one run; life below 1 covers overkill from two-point
        // projectile hits.
        if (enemy.life < 1 && dead == false)
        {
            onScore(enemy.points);
            GiveCharts();
            gameObject.layer = 11;
            // Destroy inside is deferred to the end of the frame, so the sound, donut and dead
            // flag below still run.
            DifferentDeath(Random.Range(0, 2));
			SoundManage.PlayExplosion();
			if(giveDonut == false && donut != null){
				GameObject spawnedDonut = ObjectPool.current.GetObject(donut);
				spawnedDonut.transform.position = gameObject.transform.position;
				Rigidbody2D rb = spawnedDonut.GetComponent<Rigidbody2D>();
				spawnedDonut.SetActive(true);
				rb.AddForce(new Vector2(3, 4.7f), ForceMode2D.Impulse);
			}			
			
			dead = true;
        }

        // Runs every frame life is below 1, including the frame of death, since the Destroy is
        // deferred.
        if(enemy.life < 1)
        {
            anim.Play("Larva_Dead");
        }
    }

    /// <summary>
    /// Damage counts only after activation and while life is above zero: one for bullet, lazer,
    /// shotgun and lazer projectile, two for projectile. Each hit sets animator layer 1 to full
    /// weight until HitReset clears it 0.1 s later.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "bullet" && enemy.life > 0 && start == true)
        {
			SoundManage.PlayEnemyHit();
            enemy.life--;
            anim.SetLayerWeight(1, 1.0f);
            StartCoroutine("HitReset");
            Bullet bullt = col.gameObject.GetComponent<Bullet>();
            bullt.Impact();
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }

        if (col.tag == "projectile" && enemy.life > 0 && start == true)
        {
            enemy.life -= 2;
            col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1.0f);
            StartCoroutine("HitReset");
        }
        if (col.tag == "lazer" && enemy.life > 0 && start == true)
        {
			SoundManage.PlayEnemyHit();
            enemy.life--;
            anim.SetLayerWeight(1, 1.0f);
            StartCoroutine("HitReset");
        }

        if (col.tag == "shotGunProj" && enemy.life > 0 && start == true)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1.0f);
            ShotgunProjectile pr = col.gameObject.GetComponent<ShotgunProjectile>();
            pr.Explode();
            StartCoroutine("HitReset");

        }

        if (col.tag == "lazerProj" && enemy.life > 0 && start == true)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1.0f);
            StartCoroutine("HitReset");
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }

        // Sets start, which gates all damage above, and starts the path, the spline and MoveIn.
        if (col.tag == "activator")
        {
         start = true;
         normalPath.Move();
         Spline.StartMove();
         StartCoroutine("MoveIn");
        }
    }

	/// <summary>
	/// Waits 2 s, then starts the spline mover.
	/// </summary>
	IEnumerator StartShoot(){
		yield return new WaitForSeconds(2.0f);
		Spline.StartMove();
	}

    /// <summary>
    /// Plays Larva_Dead and spawns the pooled explosion and shreds at the current position before
    /// queuing the destroy.
    /// </summary>
    void DifferentDeath(int option)
    {
        GameObject explosionClone = ObjectPool.current.GetObject(explosion);
        explosionClone.transform.position = gameObject.transform.position;
        explosionClone.SetActive(true);
        anim.Play("Larva_Dead");
        GameObject shreadClone = ObjectPool.current.GetObject(shread);
        shreadClone.transform.position = gameObject.transform.position;
        shreadClone.SetActive(true);

        Destroy(gameObject);


       }


    /// <summary>
    /// Waits 0.5 s, adds 0.3 four times at 0.1 s steps, then fixes the path speed at 3.0 and starts
    /// Moveout.
    /// </summary>
    IEnumerator MoveIn()
    {  
      
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 4; i++)
        {
            enemy.speed += 0.3f;
            normalPath.ChangeSpeed(enemy.speed);
            yield return new WaitForSeconds(0.1f);
        }
        enemy.speed = 3.0f;
        normalPath.ChangeSpeed(enemy.speed);
        move = true;
        StartCoroutine("Moveout");
    }

    /// <summary>
    /// Six seconds after MoveIn ends, stops shooting; speed is set to 4.0 and reaches the path
    /// after 0.5 s in steps of -0.35: 3.65, 3.3, 2.95, 2.6. Then 3.0, and after a zero wait -3.7.
    /// </summary>
    IEnumerator Moveout()
    {
        yield return new WaitForSeconds(6);
        canShoot = false;
        enemy.speed = 4.0f;
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 4; i++)
        {
            enemy.speed -= 0.35f;
            normalPath.ChangeSpeed(enemy.speed);
            yield return new WaitForSeconds(0.1f);
        }
        SoundManager.PlaySFX("DroidFlyBy2");
        enemy.speed = 3.0f;
        normalPath.ChangeSpeed(enemy.speed);
        yield return new WaitForSeconds(0.0f);
        enemy.speed = -3.7f;
        normalPath.ChangeSpeed(enemy.speed);
    }



    /// <summary>
    /// Plays the two shoot states only while alive and before Moveout clears canShoot; spawning the
    /// bullet is left to BulletShoot.
    /// </summary>
    public void Shoot()
    {
        if (dead == false && canShoot == true)
        {
            anim.Play("Larva_Shoot");
            anim.Play("Larva_Shoot_Hit");
        }
    }

    /// <summary>
    /// Checks canShoot itself, so a call after Moveout spawns nothing; places one pooled bullet at
    /// bulletPos.
    /// </summary>
    public void BulletShoot()
    {
		if(canShoot == true){
		SoundManager.PlaySFX("SprinklerShot");
        GameObject clone = ObjectPool.current.GetObject(bulletPrefab);
        clone.transform.position = bulletPos.position;
        clone.transform.rotation = bulletPos.rotation;
        clone.SetActive(true);
		}
    }

    /// <summary>
    /// Int Random.Range excludes 4: rand 0 drops nothing, 1 to 3 spawn charts[rand] with an impulse
    /// of (2, 4), so charts needs four entries.
    /// </summary>
    void GiveCharts()
    {
        int rand = Random.Range(0, 4);
        switch (rand)
        {
            case 0:
                break;
            case 1:
                GameObject clone = ObjectPool.current.GetObject(charts[rand]);
                clone.transform.position = gameObject.transform.position;
                clone.SetActive(true);
                Rigidbody2D rb = clone.GetComponent<Rigidbody2D>();
                rb.AddForce(new UnityEngine.Vector2(0.5f, 1.0f) * 4.0f, ForceMode2D.Impulse);
                break;
            case 2:
                GameObject clone2 = ObjectPool.current.GetObject(charts[rand]);
                clone2.transform.position = gameObject.transform.position;
                clone2.SetActive(true);
                Rigidbody2D rb2 = clone2.GetComponent<Rigidbody2D>();
                rb2.AddForce(new UnityEngine.Vector2(0.5f, 1.0f) * 4.0f, ForceMode2D.Impulse);
                break;
            case 3:
                GameObject clone3 = ObjectPool.current.GetObject(charts[rand]);
                clone3.transform.position = gameObject.transform.position;
                clone3.SetActive(true);
                Rigidbody2D rb3 = clone3.GetComponent<Rigidbody2D>();
                rb3.AddForce(new UnityEngine.Vector2(0.5f, 1.0f) * 4.0f, ForceMode2D.Impulse);
                break;
        }
    }

    /// <summary>
    /// Clears the hit layer 0.1 s after each hit.
    /// </summary>
    IEnumerator HitReset()
    {
        yield return new WaitForSeconds(0.1f);
        anim.SetLayerWeight(1, 0.0f);
    }
}
