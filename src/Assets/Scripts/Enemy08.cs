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
		enemy = new EnemyProperties(0, 4, 0f, 0f, 30);
		anim = base.gameObject.GetComponent<Animator>();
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
		if (enemy.life < 1 && !dead)
		{
			onScore(enemy.points);
			GiveCharts();
			base.gameObject.layer = 11;
			DifferentDeath(UnityEngine.Random.Range(0, 2));
			StopCoroutine("ShootLoad");
			SoundManage.PlayExplosion();
			if (!giveDonut && donut != null)
			{
				GameObject gameObject = ObjectPool.current.GetObject(donut);
				gameObject.transform.position = base.gameObject.transform.position;
				Rigidbody2D component = gameObject.GetComponent<Rigidbody2D>();
				gameObject.SetActive(true);
				component.AddForce(new Vector2(3f, 4.7f), ForceMode2D.Impulse);
			}
			dead = true;
		}
		if (enemy.life < 1)
		{
			anim.Play("Sprinkler_death");
		}
	}

	private IEnumerator ShootLoad()
	{
		yield return new WaitForSeconds(1f);
		anim.Play("Sprinkler_Load");
	}

	public void Shoot()
	{
		if (!dead)
		{
			SoundManager.PlaySFX("SprinklerShot", false, 0f, float.MaxValue, float.MaxValue);
			for (int i = 0; i < bulletPos.Length; i++)
			{
				GameObject gameObject = ObjectPool.current.GetObject(bullet);
				gameObject.transform.position = bulletPos[i].transform.position;
				gameObject.transform.rotation = bulletPos[i].transform.rotation;
				gameObject.SetActive(true);
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "bullet" && enemy.life > 0 && start)
		{
			SoundManage.PlayEnemyHit();
			enemy.life--;
			anim.SetLayerWeight(1, 1f);
			StartCoroutine("HitReset");
			Bullet component = col.GetComponent<Bullet>();
			component.Impact();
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
			ShotgunProjectile component = col.gameObject.GetComponent<ShotgunProjectile>();
			component.Explode();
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

	private void DifferentDeath(int option)
	{
		GameObject gameObject = ObjectPool.current.GetObject(explosion);
		gameObject.transform.position = base.gameObject.transform.position;
		gameObject.SetActive(true);
		anim.Play("Sprinkler_death");
		GameObject gameObject2 = ObjectPool.current.GetObject(shread);
		gameObject2.transform.position = base.gameObject.transform.position;
		gameObject2.SetActive(true);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void GiveCharts()
	{
		int num = UnityEngine.Random.Range(0, 4);
		switch (num)
		{
		case 1:
		{
			GameObject gameObject = ObjectPool.current.GetObject(charts[num]);
			gameObject.transform.position = base.gameObject.transform.position;
			gameObject.SetActive(true);
			Rigidbody2D component = gameObject.GetComponent<Rigidbody2D>();
			component.AddForce(new Vector2(0.5f, 1f) * 4f, ForceMode2D.Impulse);
			break;
		}
		case 2:
		{
			GameObject gameObject = ObjectPool.current.GetObject(charts[num]);
			gameObject.transform.position = base.gameObject.transform.position;
			gameObject.SetActive(true);
			Rigidbody2D component = gameObject.GetComponent<Rigidbody2D>();
			component.AddForce(new Vector2(0.5f, 1f) * 4f, ForceMode2D.Impulse);
			break;
		}
		case 3:
		{
			GameObject gameObject = ObjectPool.current.GetObject(charts[num]);
			gameObject.transform.position = base.gameObject.transform.position;
			gameObject.SetActive(true);
			Rigidbody2D component = gameObject.GetComponent<Rigidbody2D>();
			component.AddForce(new Vector2(0.5f, 1f) * 4f, ForceMode2D.Impulse);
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
