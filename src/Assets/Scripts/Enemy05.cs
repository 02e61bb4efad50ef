/*
 * Drives one large pooled-effect enemy that does nothing until an "activator" trigger sets
 * `start`. Activation starts the parent `EnemyBaseMove`, a repeating shot timer and a speed script
 * that ramps up, cruises for 8 s and ends at a negative speed. `BulletShoot` flips the vertical
 * target that `Update` eases toward, so the enemy bobs between `pos1` and `pos2` once per volley.
 * Hits from tagged colliders lower `enemy.life`. The first `Update` that finds life below 1 runs
 * the death path once, guarded by `dead`. The donut drop depends on `giveDonut`, which the two
 * subscribed static events keep current.
 */
using System;
using System.Collections;
using UnityEngine;

public class Enemy05 : MonoBehaviour
{
	public GameObject moveBase;

	public EnemyProperties enemy;

	private GameObject parent;

	private bool start;

	private Animator anim;

	private Transform playerPos;

	private bool dead;

	private Collider2D col_obj;

	private Rigidbody2D rig;

	public GameObject[] charts;

	public GameObject bullet;

	public GameObject[] bulletPos;

	public GameObject explosion;

	public GameObject shread;

	public Transform pos1;

	public Transform pos2;

	private bool up;

	private EnemyBaseMove enemyBase;

	public GameObject donut;

	private bool down = true;

	private bool giveDonut = true;

	public delegate void OnScore(int score);

	/// <summary>
	/// Subscribes in Awake and unsubscribes in OnDisable, so a disabled enemy stops tracking donut
	/// state until it is subscribed again.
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
		SoundManager.StopSFX("BigBlueGuy");
	}

	private void OnDestroy()
	{
		SoundManager.StopSFX("BigBlueGuy");
	}

	/// <summary>
	/// A donut is dropped on death only while this flag is false and a `donut` prefab is set.
	/// </summary>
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
		parent = gameObject.transform.parent.gameObject;
		col_obj = gameObject.GetComponent<Collider2D>();
		rig = gameObject.GetComponent<Rigidbody2D>();
		// Overwrites any inspector value of `enemy` with fixed stats for this enemy type.
		enemy = new EnemyProperties(0, 7, 0.5f, 0f, 50);
		anim = gameObject.GetComponent<Animator>();
		// Gives a 10% chance of the scaled shred variant. The pooled objects fetched here are
		// later passed back to `GetObject` as templates in `DifferentDeath`.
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
		explosion = ObjectPool.current.GetObject("BigRedExplosion");
		explosion.name = "BigRedExplosion";
		// Requires a parent object; `EnemyBaseMove` is read from it for stopping and speed
		// changes.
		enemyBase = parent.GetComponent<EnemyBaseMove>();
	}

	private void Update()
	{
		// Bobbing only happens after activation. It moves at most 0.05 units per frame toward the
		// active target, so speed depends on frame rate.
		if (start)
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
		// The `dead` flag limits this block to one run. Setting layer 11 and stopping the base
		// happens before `dead` is set.
		if (enemy.life < 1 && !dead)
		{
			onScore(enemy.points);
			GiveCharts();
			gameObject.layer = 11;
			DifferentDeath(UnityEngine.Random.Range(0, 2));
			enemyBase.StopMove();
			StopCoroutine("PrepareShoot");
			SoundManage.PlayExplosion();
			SoundManager.StopSFX("BigBlueGuy");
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
		// This runs on every frame while life is below 1, after the one-time block above, so the
		// death animation keeps restarting.
		if (enemy.life < 1)
		{
			anim.Play("Enemy05_dead");
		}
	}

	/// <summary>
	/// Loops by restarting itself by name: the first wait is random, and each later shot comes 3.5
	/// s after the previous one.
	/// </summary>
	private IEnumerator PrepareShoot(float randTime)
	{
		yield return new WaitForSeconds(randTime);
		Shoot();
		StartCoroutine("PrepareShoot", 3.5f);
	}

	private void Shoot()
	{
		if (!dead)
		{
			SoundManager.PlaySFX("RoundBigBlueShot", false, 0f, float.MaxValue, float.MaxValue);
			anim.Play("Enemy05_Shoot");
			anim.Play("Enemy05_shoot Hit");
		}
	}

	/// <summary>
	/// Each volley toggles the bob direction; `down` starts true, so the first volley sends the
	/// enemy toward `pos1`. It then spawns one pooled bullet per `bulletPos` entry, copying that
	/// point's position and rotation.
	/// </summary>
	public void BulletShoot()
	{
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
		for (int i = 0; i < bulletPos.Length; i++)
		{
			GameObject tmpBullet = ObjectPool.current.GetObject(bullet);
			tmpBullet.transform.position = bulletPos[i].transform.position;
			tmpBullet.transform.rotation = bulletPos[i].transform.rotation;
			tmpBullet.SetActive(true);
		}
	}

	/// <summary>
	/// Every damage tag costs exactly one life, and only after activation and while life is above
	/// 0. The hit layer weight is set to 1 and `HitReset` clears it 0.1 s later.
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
			enemy.life--;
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
			start = true;
			parent.GetComponent<EnemyBaseMove>().OnMove();
			// The first shot waits a random 0 to 1.5 s, so that grouped enemies do not fire in
			// unison.
			StartCoroutine(PrepareShoot(UnityEngine.Random.Range(0f, 1.5f)));
			StartCoroutine("MoveIn");
			SoundManager.PlaySFX("BigBlueGuy", true, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
	}

	/// <summary>
	/// After 0.5 s, adds 0.3 to the speed four times at 0.1 s steps (1.2 in total), then pins it at
	/// 3 and hands over to `Moveout`.
	/// </summary>
	private IEnumerator MoveIn()
	{
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < 4; i++)
		{
			enemy.speed += 0.3f;
			enemyBase.ChangeSpeed(enemy.speed);
			yield return new WaitForSeconds(0.1f);
		}
		enemy.speed = 3f;
		enemyBase.ChangeSpeed(enemy.speed);
		StartCoroutine("Moveout");
	}

	/// <summary>
	/// After 8 s of cruising, jumps to 4, then steps down by 0.35 four times (4 → 2.6). It then
	/// resets to 3 and, a frame later, sets -3.7.
	/// </summary>
	private IEnumerator Moveout()
	{
		yield return new WaitForSeconds(8f);
		enemy.speed = 4f;
		enemyBase.ChangeSpeed(enemy.speed);
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < 4; i++)
		{
			enemy.speed -= 0.35f;
			enemyBase.ChangeSpeed(enemy.speed);
			yield return new WaitForSeconds(0.1f);
		}
		SoundManager.PlaySFX("DroidFlyBy2", false, 0f, float.MaxValue, float.MaxValue);
		enemy.speed = 3f;
		enemyBase.ChangeSpeed(enemy.speed);
		StopCoroutine("PrepareShoot");
		yield return new WaitForSeconds(0f);
		enemy.speed = -3.7f;
		enemyBase.ChangeSpeed(enemy.speed);
	}

	/// <summary>
	/// Spawns the explosion and shreds at the current position. It destroys `moveBase`, not this
	/// object itself.
	/// </summary>
	private void DifferentDeath(int option)
	{
		GameObject explosionClone = ObjectPool.current.GetObject(explosion);
		explosionClone.transform.position = gameObject.transform.position;
		explosionClone.SetActive(true);
		anim.Play("Enemy05_dead");
		GameObject shreadClone = ObjectPool.current.GetObject(shread);
		shreadClone.transform.position = gameObject.transform.position;
		shreadClone.SetActive(true);
		Destroy(moveBase);
	}

	/// <summary>
	/// `Random.Range(0, 4)` yields 0–3: 0 drops nothing, and 1–3 launch `charts[rand]` with an
	/// impulse of (2, 4). `charts` therefore needs at least four entries.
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
