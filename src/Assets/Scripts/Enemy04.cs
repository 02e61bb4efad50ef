/*
 * Runs an enemy that stays idle until an activator trigger arrives, then moves along its local
 * right axis at its speed each frame. Each qualifying hit removes one life. When life drops below
 * one, Update raises onScore once, may throw a chart and a donut, spawns pooled explosion and
 * shard effects, and destroys the object. giveDonut follows the static Medals and Player events
 * while subscribed between Awake and OnDisable.
 */
using UnityEngine;
using System.Collections;

public class Enemy04 : MonoBehaviour {

	public EnemyProperties enemy;
	private bool start = false;
	private Animator anim;
	private Transform playerPos;
	private bool dead = false;
	private Collider2D col_obj;
	private Rigidbody2D rig;
	public GameObject[] charts;
	public GameObject shread,explosion, donut;
	/// <summary>
	/// Starts true. A donut drops only after Medals reports false and before a donut pickup resets
	/// it.
	/// </summary>
	bool giveDonut = true;

	public static event OnScore onScore;
    public delegate void OnScore(int score);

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

	 void HandleonDonutInit (bool hasDonut)
	{
		giveDonut = hasDonut;
	}

	void HandleonDonutGet()
	{
		giveDonut = true;
	}
	
	void Start () {
		col_obj = this.gameObject.GetComponent<Collider2D>();
		rig = this.gameObject.GetComponent<Rigidbody2D>();
		enemy = new EnemyProperties(0, 2, -0.4f, 0, 10);
		anim = this.gameObject.GetComponent<Animator>();

		// About one enemy in ten takes the ShreadsScale pool entry for its death shards.
		if(Random.Range(0.0f, 1.0f) < 0.1f)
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
	
	void Update () {
		if(start && !dead)
		{
			// Local-space move: the sign and size of enemy.speed set direction and rate, scaled by
			// frame time.
			this.gameObject.transform.Translate(Vector3.right*enemy.speed*Time.deltaTime);
		}

		// Destroy is deferred to the end of the frame, so position reads after DifferentDeath
		// still work.
		if(enemy.life < 1 && dead == false)
		{
			onScore(enemy.points);
			GiveCharts();
			this.gameObject.layer = 11;
			DifferentDeath(Random.Range(0, 2));
			SoundManage.PlayExplosion();
				
			if(!giveDonut && donut != null)
			{
				var g = ObjectPool.current.GetObject(donut);
				g.transform.position = this.gameObject.transform.position;
				var gr = g.GetComponent<Rigidbody2D>();
				g.SetActive(true);
				// An impulse of (3, 4.7) throws the donut up and to the right.
				gr.AddForce(new Vector2(3.0f,4.7f), ForceMode2D.Impulse);
			}
			dead = true;
		}

		// This runs in the same frame as the death block and restarts the death animation. The
		// object is gone after that frame, so the call does not repeat.
		if(enemy.life < 1)
		{
			anim.Play("enemy_04_death");
		}
	}

	/// <summary>
	/// One tag per collider means one damage branch per contact, each gated on start and remaining
	/// life.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag == "bullet" && enemy.life > 0 && start)
		{
			SoundManage.PlayEnemyHit();
			enemy.life--;
			anim.SetLayerWeight(1, 1);
			StartCoroutine("HitReset");
			Bullet bullt = col.gameObject.GetComponent<Bullet>();
			bullt.Impact();
			col.gameObject.SetActive(false);
			// Bullets are returned to the pool. Lazer hits leave the beam collider alone.
			ObjectPool.current.PoolObject(col.gameObject);
		}

		if (col.tag == "projectile" && enemy.life > 0 && start)
        {

			enemy.life--;
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1);
			StartCoroutine("HitReset");
		}

		if (col.tag == "lazer" && enemy.life > 0 && start)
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
			ShotgunProjectile shotProj = col.gameObject.GetComponent<ShotgunProjectile>();
			shotProj.Explode();
			StartCoroutine("HitReset");
		}

		if (col.tag == "lazerProj" && enemy.life > 0 && start)
        {
			enemy.life--;
            anim.SetLayerWeight(1, 1);
			StartCoroutine("HitReset");
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
		}

		if(col.tag == "activator")
		{
			start = true;
		}
	}

	void DifferentDeath(int option)
	{
		var g = ObjectPool.current.GetObject(explosion);
		g.transform.position = this.gameObject.transform.position;
		g.SetActive(true);

		anim.Play("enemy_04_death");
		var shreadClone = ObjectPool.current.GetObject(shread);
		shreadClone.transform.position = this.gameObject.transform.position;
		shreadClone.SetActive(true);
		Destroy(this.gameObject);
	}

	void GiveCharts()
	{
		// Integer range 0 to 3: a 0 (one in four) drops nothing, and 1 to 3 index charts, which
		// needs four entries.
		int rand = Random.Range(0, 4);

		switch(rand)
		{
			case 0: break;
			case 1: 
			GameObject chart1 = ObjectPool.current.GetObject(charts[rand]);
			chart1.transform.position = this.gameObject.transform.position;
			chart1.SetActive(true);
			var rigs1 = chart1.GetComponent<Rigidbody2D>();
			// (0.5, 1) × 4 gives an impulse of (2, 4).
			rigs1.AddForce(new Vector2(0.5f,1.0f)*4.0f,ForceMode2D.Impulse);
			break;
			case 2: 
			GameObject chart2 = ObjectPool.current.GetObject(charts[rand]);
			chart2.transform.position = this.gameObject.transform.position;
			chart2.SetActive(true);
			var rigs2 = chart2.GetComponent<Rigidbody2D>();
			rigs2.AddForce(new Vector2(0.5f,1.0f)*4.0f,ForceMode2D.Impulse);
			break;
			case 3: 
			GameObject chart3 = ObjectPool.current.GetObject(charts[rand]);
			chart3.transform.position = this.gameObject.transform.position;
			chart3.SetActive(true);
			var rigs3 = chart3.GetComponent<Rigidbody2D>();
			rigs3.AddForce(new Vector2(0.5f,1.0f)*4.0f,ForceMode2D.Impulse);
			break;
		}
	}

	IEnumerator HitReset()
	{
		// Clears the hit layer 0.1 s after the hit that started this coroutine.
		yield return new WaitForSeconds(0.1f);
		anim.SetLayerWeight(1, 0);
	}
}
