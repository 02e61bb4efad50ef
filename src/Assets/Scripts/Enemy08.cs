/*
 * Controls a stationary enemy that becomes vulnerable after an "activator" trigger sets `start`.
 * One second after activation, it plays a load animation. Its public `Shoot` spawns a bullet at
 * every `bulletPos` point. The death path runs once, guarded by `dead`: it raises `onScore`, may
 * drop a chart and a donut, spawns pooled explosion and shred effects, and destroys the object.
 * Donut eligibility follows two static events that are subscribed in Awake and removed in
 * OnDisable.
 */
using System;
using System.Collections;
using UnityEngine;

public class Enemy08 : MonoBehaviour
{
	public EnemyProperties enemy;

	private bool start;

	private Animator anim;

	private Transform playerPos;

	private bool dead;

	private Collider2D col_obj;

	private Rigidbody2D rig;

	public GameObject[] charts;

	public GameObject[] bulletPos;

	public GameObject bullet;

	public GameObject explosion;

	public GameObject shread;

	public GameObject donut;

	/// <summary>
	/// A donut is dropped only while this is false and `donut` is assigned.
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
		// Overwrites any inspector value of `enemy` with fixed stats for this enemy type.
		enemy = new EnemyProperties(0, 4, 0f, 0f, 30);
		anim = gameObject.GetComponent<Animator>();
		// Picks the scaled shred variant 10% of the time. The fetched pooled objects serve as
		// templates for the death effects.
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
		// Runs once because `dead` is set at the end. Layer 11 is applied before the object is
		// destroyed.
		if (enemy.life < 1 && !dead)
		{
			onScore(enemy.points);
			GiveCharts();
			gameObject.layer = 11;
			DifferentDeath(UnityEngine.Random.Range(0, 2));
			StopCoroutine("ShootLoad");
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
		// Repeats the death animation on every frame while life stays below 1.
		if (enemy.life < 1)
		{
			anim.Play("Sprinkler_death");
		}
	}

	/// <summary>
	/// Plays the load animation once, 1 s after activation. It does not loop.
	/// </summary>
	private IEnumerator ShootLoad()
	{
		yield return new WaitForSeconds(1f);
		anim.Play("Sprinkler_Load");
	}

	/// <summary>
	/// Does nothing after death. Otherwise it spawns one pooled bullet per `bulletPos` entry, using
	/// that point's position and rotation.
	/// </summary>
	public void Shoot()
	{
		if (!dead)
		{
			SoundManager.PlaySFX("SprinklerShot", false, 0f, float.MaxValue, float.MaxValue);
			for (int i = 0; i < bulletPos.Length; i++)
			{
				GameObject tmpBullet = ObjectPool.current.GetObject(bullet);
				tmpBullet.transform.position = bulletPos[i].transform.position;
				tmpBullet.transform.rotation = bulletPos[i].transform.rotation;
				tmpBullet.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Each damage tag costs one life, and only after activation and while life is above 0. The hit
	/// layer is shown for 0.1 s through `HitReset`.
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
		if (col.tag == "lazer" && enemy.life > 0 && start)
		{
			SoundManage.PlayEnemyHit();
			enemy.life--;
			anim.SetLayerWeight(1, 1f);
			StartCoroutine("HitReset");
		}
		if (col.tag == "projectile" && enemy.life > 0 && start)
		{
			enemy.life--;
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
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
			start = true;
			StartCoroutine("ShootLoad");
		}
	}

	/// <summary>
	/// Spawns the explosion and shreds at the current position, then destroys this object.
	/// </summary>
	private void DifferentDeath(int option)
	{
		GameObject explosionClone = ObjectPool.current.GetObject(explosion);
		explosionClone.transform.position = gameObject.transform.position;
		explosionClone.SetActive(true);
		anim.Play("Sprinkler_death");
		GameObject shreadClone = ObjectPool.current.GetObject(shread);
		shreadClone.transform.position = gameObject.transform.position;
		shreadClone.SetActive(true);
		Destroy(gameObject);
	}

	/// <summary>
	/// `Random.Range(0, 4)` gives 0–3: 0 drops nothing, and 1–3 launch `charts[rand]` with an
	/// impulse of (2, 4). `charts` needs at least four entries.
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

	public static event OnScore onScore;
}
