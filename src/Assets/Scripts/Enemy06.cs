/*
 * Controls a shooting enemy that follows a parent `NormalPathMove`. An "activator" trigger starts
 * the path, a repeating shot timer and a speed ramp. `start` is only set when the ramp ends, so
 * hits and bobbing begin about 0.9 s after activation. Once `start` is set, `ChangeDirection`
 * flips the bob target every 2 s. `Moveout` later sets `goStreat` and clears `canShoot`, which
 * halts both bobbing and firing before the final speed change. Death runs once, scores, may drop a
 * chart or donut, and destroys this object.
 */
using System;
using System.Collections;
using UnityEngine;

public class Enemy06 : MonoBehaviour
{
	public EnemyProperties enemy;

	private bool start;

	private Animator anim;

	private Transform playerPos;

	private bool dead;

	private Collider2D col_obj;

	private Rigidbody2D rig;

	public GameObject[] charts;

	public GameObject bulletPrefab;

	public Transform bulletPos;

	public GameObject explosion;

	public GameObject shread;

	private bool startMoving;

	public NormalPathMove normalPath;

	public Transform pos1;

	public Transform pos2;

	public bool up;

	public bool down;

	private bool goStreat;

	public GameObject donut;

	/// <summary>
	/// Cleared in `Moveout`. It gates both the shot animation and the bullet spawn.
	/// </summary>
	private bool canShoot = true;

	/// <summary>
	/// A donut drops on death only while this is false and `donut` is set; the donut events below
	/// update it.
	/// </summary>
	private bool giveDonut = true;

	public delegate void OnScore(int score);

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

	private void Start()
	{
		col_obj = gameObject.GetComponent<Collider2D>();
		rig = gameObject.GetComponent<Rigidbody2D>();
		// Replaces any inspector-assigned `enemy` with fixed stats for this enemy type.
		enemy = new EnemyProperties(0, 5, 0.5f, 0f, 20);
		anim = gameObject.GetComponent<Animator>();
		// The parent object must carry `NormalPathMove`, which receives path start and speed
		// changes.
		normalPath = gameObject.transform.parent.gameObject.GetComponent<NormalPathMove>();
		// Gives a 10% chance of the scaled shred variant. Both pooled objects act as templates for
		// the death effects.
		if (UnityEngine.Random.Range(0f, 1f) < 0.1f)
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

	private void Update()
	{
		// `goStreat` freezes the bob once the exit begins. Movement is capped at 0.05 units per
		// frame toward `pos2` (down) or `pos1` (up).
		if (start && !goStreat)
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
		// The `dead` flag makes this block run once. Life can drop below 0 here because projectile
		// hits subtract 2.
		if (enemy.life < 1 && !dead)
		{
			onScore(enemy.points);
			GiveCharts();
			gameObject.layer = 11;
			DifferentDeath(UnityEngine.Random.Range(0, 2));
			StopCoroutine("PrepareShoot");
			SoundManage.PlayExplosion();
			if (!giveDonut && donut != null)
			{
				GameObject donutObj = ObjectPool.current.GetObject(donut);
				donutObj.transform.position = gameObject.transform.position;
				Rigidbody2D donutRB = donutObj.GetComponent<Rigidbody2D>();
				donutObj.SetActive(true);
				donutRB.AddForce(new Vector2(3f, 4.7f), ForceMode2D.Impulse);
			}
			dead = true;
		}
		// Runs on every frame while life is below 1, after the one-time block above.
		if (enemy.life < 1)
		{
			anim.Play("ShootingDroid_Die");
		}
	}

	/// <summary>
	/// Damage is ignored until `MoveIn` sets `start`. Projectiles cost 2 life; every other damage
	/// tag costs 1.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "bullet" && enemy.life > 0 && start)
		{
			SoundManage.PlayEnemyHit();
			enemy.life--;
			anim.SetLayerWeight(1, 1f);
			StartCoroutine("HitReset");
			col.GetComponent<Bullet>().Impact();
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
		}
		if (col.tag == "projectile" && enemy.life > 0 && start)
		{
			enemy.life -= 2;
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
			anim.SetLayerWeight(1, 1f);
			StartCoroutine("HitReset");
		}
		if (col.tag == "lazer" && enemy.life > 0 && start)
		{
			SoundManage.PlayEnemyHit();
			enemy.life--;
			anim.SetLayerWeight(1, 1f);
			StartCoroutine("HitReset");
		}
		if (col.tag == "shotGunProj" && enemy.life > 0 && start)
		{
			enemy.life--;
			anim.SetLayerWeight(1, 1f);
			col.gameObject.GetComponent<ShotgunProjectile>().Explode();
			StartCoroutine("HitReset");
		}
		if (col.tag == "lazerProj" && enemy.life > 0 && start)
		{
			enemy.life--;
			anim.SetLayerWeight(1, 1f);
			StartCoroutine("HitReset");
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
		}
		if (col.tag == "activator")
		{
			normalPath.Move();
			// The first shot waits a random 0.4 to 2.5 s, which spreads out fire from enemies that
			// are activated together.
			StartCoroutine(PrepareShoot(UnityEngine.Random.Range(0.4f, 2.5f)));
			StartCoroutine("MoveIn");
		}
	}

	/// <summary>
	/// Spawns the pooled explosion and shreds here, then destroys this enemy's own object.
	/// </summary>
	private void DifferentDeath(int option)
	{
		GameObject explosionClone = ObjectPool.current.GetObject(explosion);
		explosionClone.transform.position = gameObject.transform.position;
		explosionClone.SetActive(true);
		anim.Play("ShootingDroid_Die");
		GameObject shreadClone = ObjectPool.current.GetObject(shread);
		shreadClone.transform.position = gameObject.transform.position;
		shreadClone.SetActive(true);
		Destroy(gameObject);
	}

	/// <summary>
	/// Flips between up and down and reschedules itself every 2 s. If neither flag is set, nothing
	/// flips and no bob happens.
	/// </summary>
	private IEnumerator ChangeDirection(float time)
	{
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
	/// After 0.5 s, adds 0.3 four times at 0.1 s steps, then pins the speed at 3. Only then does it
	/// enable hits and bobbing and start `ChangeDirection` and `Moveout`.
	/// </summary>
	private IEnumerator MoveIn()
	{
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < 4; i++)
		{
			enemy.speed += 0.3f;
			normalPath.ChangeSpeed(enemy.speed);
			yield return new WaitForSeconds(0.1f);
		}
		enemy.speed = 3f;
		normalPath.ChangeSpeed(enemy.speed);
		start = true;
		StartCoroutine("ChangeDirection", 2f);
		StartCoroutine("Moveout");
	}

	/// <summary>
	/// After 6 s, stops shooting and bobbing and jumps to speed 4. It then steps down by 0.35 four
	/// times (4 → 2.6), resets to 3 and, a frame later, sets -3.7.
	/// </summary>
	private IEnumerator Moveout()
	{
		yield return new WaitForSeconds(6f);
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
		SoundManager.PlaySFX("DroidFlyBy2", false, 0f, float.MaxValue, float.MaxValue);
		enemy.speed = 3f;
		normalPath.ChangeSpeed(enemy.speed);
		StopCoroutine("PrepareShoot");
		yield return new WaitForSeconds(0f);
		enemy.speed = -3.7f;
		normalPath.ChangeSpeed(enemy.speed);
	}

	/// <summary>
	/// Reschedules itself by name, so shots follow every 3 s after the random first delay.
	/// </summary>
	private IEnumerator PrepareShoot(float randTime)
	{
		yield return new WaitForSeconds(randTime);
		Shoot();
		StartCoroutine("PrepareShoot", 3f);
	}

	private void Shoot()
	{
		if (!dead && canShoot)
		{
			SoundManager.PlaySFX("WhiteShootingDroid_Shot", false, 0f, float.MaxValue, float.MaxValue);
			anim.Play("ShootingDroid_Shoot");
			anim.Play("ShootingDroid_Shoot Hit");
		}
	}

	public void BulletShoot()
	{
		if (canShoot)
		{
			GameObject tmpBullet = ObjectPool.current.GetObject(bulletPrefab);
			tmpBullet.transform.position = bulletPos.position;
			tmpBullet.transform.rotation = bulletPos.rotation;
			tmpBullet.SetActive(true);
		}
	}

	/// <summary>
	/// An index from 0 to 3 is chosen: 0 drops nothing, and 1–3 launch `charts[rand]` with an
	/// impulse of (2, 4). This requires at least four entries in `charts`.
	/// </summary>
	private void GiveCharts()
	{
		int rand = UnityEngine.Random.Range(0, 4);
		switch (rand)
		{
		case 1:
		{
			GameObject chart = ObjectPool.current.GetObject(charts[rand]);
			chart.transform.position = gameObject.transform.position;
			chart.SetActive(true);
			chart.GetComponent<Rigidbody2D>().AddForce(new Vector2(0.5f, 1f) * 4f, ForceMode2D.Impulse);
			break;
		}
		case 2:
		{
			GameObject chart = ObjectPool.current.GetObject(charts[rand]);
			chart.transform.position = gameObject.transform.position;
			chart.SetActive(true);
			chart.GetComponent<Rigidbody2D>().AddForce(new Vector2(0.5f, 1f) * 4f, ForceMode2D.Impulse);
			break;
		}
		case 3:
		{
			GameObject chart = ObjectPool.current.GetObject(charts[rand]);
			chart.transform.position = gameObject.transform.position;
			chart.SetActive(true);
			chart.GetComponent<Rigidbody2D>().AddForce(new Vector2(0.5f, 1f) * 4f, ForceMode2D.Impulse);
			break;
		}
		case 0:
			break;
		}
	}

	private IEnumerator HitReset()
	{
		yield return new WaitForSeconds(0.1f);
		anim.SetLayerWeight(1, 0f);
	}

	/// <summary>
	/// Raised once per death with `enemy.points`.
	/// </summary>
	public static event OnScore onScore;
}
